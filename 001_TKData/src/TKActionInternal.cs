/// <summary>
/// Static helper that marks the BattleAtkRPGControl UI dirty for refresh.
/// </summary>
public class TKActionInternal {

	public static void RefreshBattleAtkUI()
	{
		Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetDirty();	//技能UI刷新
	}
}
