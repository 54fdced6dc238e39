/*
 * Spawns a tank from m_tCode, or from tankUrl when that is non-empty, then names it and sets its
 * unit type and AI strategy. Followers are linked to the first player as leader, and each side
 * targets the opposing unit type before AI is enabled.
 */
using UnityEngine;

public class SpawnPointRPG : MonoBehaviour
{
	//	------------------------------新副本模块-----------------------------
	public UnitType m_uType;
	public TankCode m_tCode;
	public AIStrategy m_AIStrategy;

	public GameObject SpawnTank( string tankUrl = null )
	{
		//	初始化怪物
		GameObject tank = string.IsNullOrEmpty( tankUrl ) ? Singleton<Arsenal>.Instance.ProduceTank( m_tCode ) : Singleton<Arsenal>.Instance.ProduceTank( tankUrl );
		// A tank named "Tank" under parent "Area1" at point "P3" becomes "Tank_Area1_P3".
		tank.name = tank.name + "_" + transform.parent.name + "_" + name;
		EasyUnitRPG unit = tank.GetComponent<EasyUnitRPG>();
		unit.m_unitType = m_uType;
		unit.AIStrategy = m_AIStrategy;
		if( m_AIStrategy == AIStrategy.FollowLeader )	//	如果怪物跟随玩家, 加载队友关系
		{
			// Needs at least one Player entity; an empty list throws.
			unit.m_leader = Singleton<EntityManagerRPG>.Instance.GetEntityListByType( UnitType.Player )[0];
			unit.m_leader.m_teamMembers.Add( unit );
			QuickTool.AttachParent( MonoSingleton<GameCameraManager>.Instance.m_formation, unit.m_leader.transform );
		}
		
		//	AI 策略, 先简单设置下敌方只攻击玩家, 玩家只攻击敌方, 有需要再改需求
		if( m_uType == UnitType.Player )
		{
			unit.m_targetUnitType = UnitType.Enemy;
		}
		else if( m_uType == UnitType.Enemy )
		{
			// Any other unit type keeps the m_targetUnitType the prefab already had.
			unit.m_targetUnitType = UnitType.Player;
		}
		unit.EnableAI = true;
		return tank;
	}
}
