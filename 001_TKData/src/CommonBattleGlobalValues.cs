/// <summary>
/// Values shared by the battle scripts.
/// </summary>
public class CommonBattleGlobalValues
{
    public enum E_LAYER
    {
        TriggerZone = GameContants.LayerMask_Trigger,
    }
}
