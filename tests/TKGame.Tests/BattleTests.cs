using System.IO;
using GameServer;
using LitJson;
using TKData;
using UnityEngine;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// The battle unit's rules on a battlefield built in code: tanks from Arsenal on the engine
    /// stand-in, shells from BattleCannonballMgr.
    /// </summary>
    public class BattleTests
    {
        static void StartBattle()
        {
            TestGame.Start();
            Singleton<EntityManagerRPG>.Instance.Clear();
            Singleton<BattleCannonballMgr>.Instance.LeaveBattle();
            Singleton<BattleCannonballMgr>.Instance.EnterBattle();
        }

        /// <summary>A stat of a part in the tables, in the unit that the server sends it.</summary>
        static int PartStat(int equipId, string key)
        {
            JsonData parts = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Server.FindDataDir(), "static_en.json")))["data"]["tankequipCfg"];
            for (int i = 0; i < parts.Count; i++)
                if ((int)parts[i]["tankequipid"] == equipId) return (int)parts[i][key];
            return 0;
        }

        /// <summary>
        /// A T-26 with 100 damage and penetration, 2.5 s reload, and the ricochet angle of its Armour
        /// Mk1 (30°) and the critical of its Gun Mk1 (1.5x) as the tables give them.
        /// </summary>
        static EasyUnitRPG Tank(UnitType type, Vector3 position, int armor)
        {
            GameObject go = Singleton<Arsenal>.Instance.ProduceTank(TankCode.T26);
            go.transform.position = position;
            EasyUnitRPG unit = go.GetComponent<EasyUnitRPG>();
            unit.m_unitType = type;
            unit.m_targetUnitType = type == UnitType.Player ? UnitType.Enemy : UnitType.Player;
            unit.ParseTankData(new SCBattleTank
            {
                hp = 1000, damage = 100, penetration = 100, armor = armor, ricochet = PartStat(3011, "ricochet"), critical = PartStat(1011, "critical"),
                reloadcd = 250, viewrange = 100, turrettraversespeed = 90, traversespeed = 30, speed = 5,
            });
            unit.Init();
            return unit;
        }

        /// <summary>
        /// Turns the shooter to where the aim assist aims, 1 m below the target's turret, fires and
        /// lets the shell fly.
        /// </summary>
        static void Shoot(EasyUnitRPG shooter, EasyUnitRPG target, FireTypeRPG type = FireTypeRPG.Normal)
        {
            shooter.transform.rotation = Quaternion.LookRotation(target.m_turret.transform.position + new Vector3(0, -1, 0) - shooter.transform.position);
            shooter.Fire(type);
            StandInDriver.Frames(3);
        }

        [Fact]
        public void ShellsHitByPenetrationAgainstArmorRicochetAndCriticalFromBehind()
        {
            StartBattle();
            EasyUnitRPG target = Tank(UnitType.Enemy, new Vector3(0, 0, 0), 50);
            EasyUnitRPG shooter = Tank(UnitType.Player, new Vector3(0, 0, 20), 50);
            shooter.m_tankParameters.reloadcd = 0;

            // Head-on, penetration 100 beats armor 50: the full 100.
            Shoot(shooter, target);
            Assert.Equal(900, target.CurrentHP);

            // Armor 200 head-on: penetration gets through half, so half the damage.
            target.m_tankParameters.armor = 200;
            Shoot(shooter, target);
            Assert.Equal(850, target.CurrentHP);

            // 40° off the front, past the 30° ricochet angle: the shell glances off.
            shooter.transform.position = new Vector3(20 * Mathf.Sin(40 * Mathf.Deg2Rad), 0, 20 * Mathf.Cos(40 * Mathf.Deg2Rad));
            Shoot(shooter, target);
            Assert.Equal(850, target.CurrentHP);

            // From behind against armor 50 the hit is critical: 100 x 1.5.
            target.m_tankParameters.armor = 50;
            shooter.transform.position = new Vector3(0, 0, -20);
            Shoot(shooter, target);
            Assert.Equal(700, target.CurrentHP);
            Assert.Equal(0.7f, target.GetNormalizedHP(), 3);

            // An AP shell ignores the ricochet angle and uses up one AP round.
            shooter.AmmoAPNumRemain = 1;
            shooter.transform.position = new Vector3(20 * Mathf.Sin(40 * Mathf.Deg2Rad), 0, 20 * Mathf.Cos(40 * Mathf.Deg2Rad));
            Shoot(shooter, target, FireTypeRPG.AP);
            Assert.Equal(600, target.CurrentHP);
            Assert.Equal(0, shooter.AmmoAPNumRemain);
            Assert.False(shooter.HasSkillPoint(BattleSpecialSkill.FireAP));

            // A burning shell hits, then burns 2% of max HP a second until 5 s are up.
            target.enabled = true;
            shooter.AmmoBurningNumRemain = 1;
            shooter.transform.position = new Vector3(0, 0, 20);
            Shoot(shooter, target, FireTypeRPG.Burning);
            Assert.Equal(500, target.CurrentHP);
            StandInDriver.Frames(180);
            Assert.Equal(420, target.CurrentHP);
        }

        [Fact]
        public void FireIsRefusedUntilReloadedAndZeroHPDestroysTheTank()
        {
            StartBattle();
            EasyUnitRPG target = Tank(UnitType.Enemy, new Vector3(0, 0, 0), 50);
            EasyUnitRPG shooter = Tank(UnitType.Player, new Vector3(0, 0, 20), 50);
            target.CurrentHP = 150;

            Shoot(shooter, target);
            Assert.Equal(50, target.CurrentHP);
            Assert.True(shooter.GetNormalizedFireTime() < 0.99f);

            // Not loaded yet: no shell leaves the gun.
            Shoot(shooter, target);
            Assert.Equal(50, target.CurrentHP);

            Assert.True(StandInDriver.RunUntil(() => shooter.GetNormalizedFireTime() >= 1f, 100));
            Shoot(shooter, target);
            Assert.Equal(0, target.CurrentHP);
            Assert.Equal(UnitRPGAIState.Slience, target.AIState);
            Assert.False(target.gameObject.activeSelf);
        }

        [Fact]
        public void ZeroHPDestroysTheTankAndItsFrontRespawnsIt()
        {
            StartBattle();
            Singleton<TKActionManager>.Instance.Clear();
            GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.TimeTrial;
            EasyUnitRPG tank = Tank(UnitType.Enemy, new Vector3(30, 0, 30), 50);
            GameObject lane = new GameObject("Lane");
            lane.SetActive(false);
            FrontlineRPG front = lane.AddComponent<FrontlineRPG>();
            front.m_start = new GameObject("Start").transform;
            front.m_start.position = new Vector3(0, 0, -50);
            front.m_station = front.m_start;
            front.m_positions = new[] { front.m_start };
            lane.SetActive(true);
            front.PrepareBattle(null, tank.gameObject);
            Singleton<EntityManagerRPG>.Instance.AddEntity(tank);

            // A time trial's enemy front has 99 respawns; the tank at 0 HP leaves the battle.
            tank.ProcessMsg(3, null);
            Assert.False(tank.gameObject.activeSelf);
            Assert.Equal(98, front.m_curRechargePoint);
            Assert.Empty(Singleton<EntityManagerRPG>.Instance.GetEntityListByType(UnitType.Enemy));

            // It comes back at the front's start with full HP, ticked as the bootstrap ticks.
            Assert.True(StandInDriver.RunUntil(() =>
            {
                Singleton<UpdateDelegateManager>.Instance.Update();
                return tank.gameObject.activeSelf;
            }, 300));
            Assert.Equal(new Vector3(0, 0, -50), tank.transform.position);
            Assert.Equal(1000, tank.CurrentHP);
            Assert.Contains(tank, Singleton<EntityManagerRPG>.Instance.GetEntityListByType(UnitType.Enemy));
        }

        [Fact]
        public void ServerDamageMedicalKitEndlessHPAndAirAttackGoThroughProcessMsg()
        {
            StartBattle();
            EasyUnitRPG tank = Tank(UnitType.Enemy, Vector3.zero, 50);

            // PVP under-fire carries the server's damage.
            tank.ProcessMsg(5, new object[] { 600 });
            Assert.Equal(400, tank.CurrentHP);

            // A medical kit gives a third of max HP back, and only while one is left.
            tank.MedicalKitNumRemain = 1;
            tank.ProcessMsg(2, null);
            tank.ProcessMsg(2, null);
            Assert.Equal(733, tank.CurrentHP);
            Assert.Equal(0, tank.MedicalKitNumRemain);

            // Endless mode raises max HP by a percent.
            tank.ProcessMsg(EntityMessageType.Hp, 10);
            Assert.Equal(1100, tank.m_maxHP);

            // An air strike destroys the tank.
            tank.ProcessMsg(3, null);
            Assert.Equal(0, tank.CurrentHP);
            Assert.Equal(UnitRPGAIState.Slience, tank.AIState);
        }

        [Fact]
        public void AIPicksTheFirstTargetInSightAndFiresAtIt()
        {
            StartBattle();
            EasyUnitRPG ai = Tank(UnitType.Enemy, new Vector3(0, 0, 0), 50);
            EasyUnitRPG far = Tank(UnitType.Player, new Vector3(0, 0, 150), 50);
            EasyUnitRPG near = Tank(UnitType.Player, new Vector3(30, 0, 0), 50);
            Singleton<EntityManagerRPG>.Instance.AddEntity(far);
            Singleton<EntityManagerRPG>.Instance.AddEntity(near);
            GameObject wall = new GameObject("Wall");
            wall.AddComponent<SphereCollider>().radius = 2f;
            wall.layer = GameContants.LayerMask_StaticObj;
            wall.transform.position = new Vector3(15, 0, 0);
            ai.enabled = true;
            ai.EnableAI = true;

            // One tank is beyond view range, the other behind the wall.
            StandInDriver.Frames(10);
            Assert.Null(ai.m_targetUnit);
            Assert.Equal(UnitRPGAIState.FindTarget, ai.AIState);

            Object.Destroy(wall);
            Assert.True(StandInDriver.RunUntil(() => ai.m_targetUnit != null, 30));
            Assert.Same(near, ai.m_targetUnit);
            Assert.Equal(UnitRPGAIState.Fire, ai.AIState);

            // The turret turns onto it and the AI fires.
            Assert.True(StandInDriver.RunUntil(() => near.CurrentHP < 1000, 200));
        }

        [Fact]
        public void ATurretWithNoTargetTurnsItsSideGunOntoThePointAhead()
        {
            TestGame.Start();
            GameObject tank = new GameObject("Tank");
            GameObject turret = TestGame.Node(tank, "Turret", Vector3.zero);
            GameObject gun = TestGame.Node(turret, "Cannon", new Vector3(0.5f, 1, 0));
            TurretSystemBhv bhv = tank.AddComponent<TurretSystemBhv>();
            bhv.Init(turret.transform, gun.transform, TestGame.Node(gun, "DummyFire", new Vector3(0, 0, 3)).transform, 90);

            // Turned 20° left, the point 5 m ahead of the tank lies to the right: the turret turns
            // right until the gun, 0.5 m right of its axis, points at it, and stops.
            turret.transform.localEulerAngles = new Vector3(0, -20, 0);
            StandInDriver.Frame();
            TestGame.Until(() => bhv.State == TurretState.Stop, 100);
            Assert.Equal(0, gun.transform.InverseTransformPoint(new Vector3(0, 0, 5)).x, 2);
        }

        [Fact]
        public void SoldierFiringAtATankThatLeavesTheBattleStopsFiring()
        {
            StartBattle();
            EasyUnitRPG tank = Tank(UnitType.Player, new Vector3(0, 0, 20), 50);
            GameObject go = new GameObject("Soldier");
            go.AddComponent<Animator>();
            SoldierAI soldier = go.AddComponent<SoldierAI>();
            soldier.m_viewTrans = go.transform;
            soldier.m_fireRange = 50;
            soldier.m_state = E_SoldierState.Fire;
            soldier.m_targetTrans = tank.transform;
            StandInDriver.Frames(3);
            Assert.Equal(E_SoldierState.Fire, soldier.m_state);

            tank.gameObject.SetActive(false);
            StandInDriver.Frames(3);
            Assert.Equal(E_SoldierState.Idle, soldier.m_state);
        }

        [Fact]
        public void ModifyTankPutsOnTheTurretAndCannonModels()
        {
            StartBattle();
            GameObject go = Singleton<Arsenal>.Instance.ProduceTank(TankCode.T26);
            EasyUnitRPG tank = go.GetComponent<EasyUnitRPG>();

            // The server's turretid and cannonid pick the parts at Init.
            tank.ParseTankData(new SCBattleTank { hp = 100, turretid = 3, cannonid = 7 });
            tank.Init();
            StandInDriver.Frame();
            Assert.Null(tank.m_turret.transform.Find("TurretModel"));
            Assert.NotNull(tank.m_turret.transform.Find("Turret_3(Clone)"));
            Assert.Null(tank.m_cannon.transform.Find("CannonModel"));
            Assert.NotNull(tank.m_cannon.transform.Find("Cannon_7(Clone)"));

            // null keeps a part, and so does a part with no model.
            tank.ModifyTank(null, "99");
            StandInDriver.Frame();
            Assert.NotNull(tank.m_turret.transform.Find("Turret_3(Clone)"));
            Assert.NotNull(tank.m_cannon.transform.Find("Cannon_7(Clone)"));
        }
    }
}
