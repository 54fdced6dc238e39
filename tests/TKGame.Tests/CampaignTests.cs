using System;
using System.Linq;
using GameServer;
using TKData;
using TKMsg;
using UnityEngine;
using Xunit;
using static TKGame.Tests.TestGame;

namespace TKGame.Tests
{
    /// <summary>
    /// The campaign jobs (issue 15) as a user runs them: the stand-in server in process, the program
    /// started on GameStartMenu. Battle levels are not written, so once the Loading scene finds no map
    /// the test builds the battlefield in code: fronts of lanes, a GameFlowConfig with its rounds, and
    /// the GameFlowManager that starts it.
    /// </summary>
    public class CampaignTests
    {
        /// <summary>The scene's joystick; it never moves, the keys drive the tank.</summary>
        class Joystick : CNAbstractController { }

        static int s_accounts;

        readonly string m_account = "captain" + ++s_accounts;

        public CampaignTests()
        {
            StartProgram();
        }

        static string Text(UIControlName name, string child)
        {
            return Child(name, child).GetComponent<UILabel>().text;
        }

        /// <summary>Whether the screen is open; a screen not loaded is not loaded for this.</summary>
        static bool Shown<T>() where T : GameUIControlBase
        {
            T control = GameUIControlManager.Instance.GetControl<T>();
            return control != null && control.gameObject.activeInHierarchy;
        }

        static void Until(Func<bool> condition)
        {
            TestGame.Until(condition, 15000);
        }

        /// <summary>Registers or logs in m_account and enters the game.</summary>
        void Enter(string button)
        {
            LogIn(m_account, button);
            Click(UIControlName.UI_Login, "Btn_Enter");
        }

        /// <summary>Whether an answer with the account's user data has come in since the call.</summary>
        static Func<bool> UserAnswered()
        {
            bool seen = false;
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Every, data => seen |= data.Keys.Contains("_dataUser"));
            return () => seen;
        }

        /// <summary>A new account past its battle tutorial, on the main screen.</summary>
        void EnterVeteran()
        {
            Enter("Btn_Register");
            Until(() => GameDataCenter.Instance.LevelToLoad == "Terrain_00");
            Func<bool> finished = UserAnswered();
            TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial();
            Until(finished);
            StartProgram();
            Enter("Btn_Login");
            Until(() => Shown<GarageControl>());
        }

        /// <summary>
        /// Waits for the Loading scene, which finds no battle level to load, then removes what the
        /// level's load would: the loader and its screen. Its UI root stays, as a level has one.
        /// </summary>
        static void Loading()
        {
            Until(() => UnityEngine.Object.FindObjectOfType<LoadingSceneHelper>() != null);
            StandInDriver.Frames(3);
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<LoadingSceneHelper>().gameObject);
            UnityEngine.Object.Destroy(GameUIControlManager.Instance.GetUIControl((int)UIControlName.UI_Loading).gameObject);
            StandInDriver.Frames(2);
        }

        static GameObject Node(GameObject parent, string name, Vector3 position)
        {
            GameObject go = new GameObject(name);
            QuickTool.AttachParent(go.transform, parent.transform);
            go.transform.position = position;
            return go;
        }

        /// <summary>A front of lanes, side by side, each marching along +z from z.</summary>
        static FrontManager Front(GameObject field, UnitType type, int lanes, float z)
        {
            GameObject go = Node(field, type + "Front", Vector3.zero);
            FrontManager front = go.AddComponent<FrontManager>();
            front.m_fronlines = new FrontlineRPG[lanes];
            for (int i = 0; i < lanes; i++)
            {
                GameObject lane = Node(go, "Lane" + i, new Vector3(40 * i, 0, z));
                FrontlineRPG line = lane.AddComponent<FrontlineRPG>();
                line.m_start = Node(lane, "Start", new Vector3(40 * i, 0, z)).transform;
                line.m_station = Node(lane, "Station", new Vector3(40 * i, 0, z + 5)).transform;
                line.m_positions = new[] { line.m_station };
                SpawnPointRPG spawn = lane.AddComponent<SpawnPointRPG>();
                spawn.m_uType = type;
                spawn.m_AIStrategy = AIStrategy.Assault;
                front.m_fronlines[i] = line;
            }
            return front;
        }

        /// <summary>
        /// The battle scene's roots in code, as a level holds them, and the battle started on it in
        /// the current GameMode. The fronts take their tanks from ServerDataBattle; tanks see 10 m, so
        /// no one fires unless told. An enemy-owned capture zone sits at z 200.
        /// </summary>
        static GameFlowConfig Battlefield(int rounds)
        {
            GameObject field = new GameObject("RPGTerrain");
            field.SetActive(false);
            FrontManager players = Front(field, UnitType.Player, 1, 0);
            FrontManager enemies = Front(field, UnitType.Enemy, 2, 100);
            GameObject zone = Node(field, "OccupiedArea", new Vector3(0, 0, 200));
            zone.AddComponent<SphereCollider>().radius = 20;
            OccupiedArea area = zone.AddComponent<OccupiedArea>();
            area.m_ownType = UnitType.Enemy;
            GameFlowConfig flow = Node(field, "GameFlowConfig", Vector3.zero).AddComponent<GameFlowConfig>();
            flow.m_gameRoundCfgs = Enumerable.Range(0, rounds).Select(i => new GameRoundConfig
            {
                m_playerFrontMgr = players, m_enemyFrontMgr = enemies, m_occupiedArea = new[] { area },
            }).ToArray();
            GameObject steps = Node(field, "BattleTutorialHelper", Vector3.zero);
            for (int i = 0; i < 15; i++)
                Node(steps, "Step_" + i, Vector3.zero);
            steps.AddComponent<BattleTutorialHelper>();
            field.SetActive(true);

            foreach (SCBattleTank tank in GameDataCenter.Instance.ServerDataBattle.m_defencerGroup.SelectMany(g => g)
                .Concat(GameDataCenter.Instance.ServerDataBattle.m_attackerList))
                tank.viewrange = 10;

            GameObject input = new GameObject("InputManagerRPG");
            input.SetActive(false);
            input.AddComponent<InputManagerRPG>().m_movementJoystick = input.AddComponent<Joystick>();
            input.SetActive(true);
            GameObject boot = new GameObject("GameFlowManager");
            boot.SetActive(false);
            boot.AddComponent<GameFlowManager>().m_gameFlowConfigs = new[] { flow };
            boot.SetActive(true);
            StandInDriver.Frames(2);
            return flow;
        }

        /// <summary>The battle's data as PVEFightStart answers it: one player tank, two enemies a round.</summary>
        static void BattleData(int rounds)
        {
            if (GameDataCenter.Instance.TankCfglist.Count == 0)
            {
                TankCfg t26 = new TankCfg();
                t26.tankurl = "Lv01/T_26";
                GameDataCenter.Instance.TankCfglist.Add(6, t26);
            }
            TKServerDataBattle data = GameDataCenter.Instance.ServerDataBattle;
            Func<SCBattleTank> tank = () => new SCBattleTank { tankid = 6, hp = 500, damage = 60, penetration = 50, armor = 40, reloadcd = 300, speed = 5 };
            data.m_attackerList.Add(tank());
            for (int i = 0; i < rounds; i++)
                data.m_defencerGroup.Add(new System.Collections.Generic.List<SCBattleTank> { tank(), tank() });
        }

        static E_BattleResult Fight(GameMode mode, Action<GameFlowConfig> play, int rounds = 1)
        {
            StartProgram();
            GameDataCenter.Instance.UIInternalCache.GameMode = mode;
            BattleData(rounds);
            GameFlowConfig flow = Battlefield(rounds);
            play(flow);
            Until(() => GameDataCenter.Instance.BattleResult != E_BattleResult.None);
            Assert.Equal(GameDataCenter.Instance.BattleResult == E_BattleResult.Win ? 1 : 0, BattleInfoManager.Instance.Records[FightRecordType.Result]);
            return GameDataCenter.Instance.BattleResult;
        }

        static void Destroy(GameFlowConfig flow, UnitType side)
        {
            foreach (EasyUnitRPG unit in flow.GetUnitList(side).ToList())
                unit.ProcessMsg(3, null);
        }

        [Fact]
        public void ChooseASectionAndStart()
        {
            EnterVeteran();
            Click(UIControlName.UI_Garage, "Btn_Battle");
            Assert.True(Shown<CampaignControl>());

            // The first chapter is open, the second locked; its first section is new and chosen,
            // the later ones locked.
            Assert.Equal("Border", Text(UIControlName.UI_Campaign, "Btn_Chapter1/Label_m_ChapterName"));
            Assert.False(Child(UIControlName.UI_Campaign, "Btn_Chapter1/Texture_Lock").activeSelf);
            Assert.True(Child(UIControlName.UI_Campaign, "Btn_Chapter2/Texture_Lock").activeSelf);
            Assert.True(Child(UIControlName.UI_Campaign, "Cell_Section1/Sprite_New").activeSelf);
            Assert.False(Child(UIControlName.UI_Campaign, "Cell_Section2").GetComponent<UIButton>().enabled);
            Until(() => Text(UIControlName.UI_Campaign, "Label_m_SectionName") == "Outpost");
            Assert.Equal("Take the outpost", Text(UIControlName.UI_Campaign, "Label_m_SectionDesc"));

            // Back to the chapters: the locked one opens nothing, the open one its sections again.
            Click(UIControlName.UI_Campaign, "Btn_BackToChapter");
            Click(UIControlName.UI_Campaign, "Btn_Chapter2");
            Assert.True(Child(UIControlName.UI_Campaign, "Container_Chapters").activeSelf);
            Click(UIControlName.UI_Campaign, "Btn_Chapter1");
            Assert.True(Child(UIControlName.UI_Campaign, "Container_Sections").activeSelf);

            Click(UIControlName.UI_Campaign, "ButtonEnterBattle");
            Loading();
            Assert.Equal("Terrain_01", GameDataCenter.Instance.LevelToLoad);
            Assert.Single(GameDataCenter.Instance.ServerDataBattle.m_attackerList);
            Assert.Equal(2, GameDataCenter.Instance.ServerDataBattle.m_defencerGroup.Count);

            // On the battlefield the player's tank carries the AP shells and medical kits held, items 3 and 1.
            Battlefield(2);
            Until(() => PlayerControlManagerRPG.Instance.m_player != null && PlayerControlManagerRPG.Instance.m_player.AmmoAPNumRemain > 0);
            TKBaseValue.MapArray<int, UserItem> items = GameDataCenter.Instance.UserItems.DataHandler;
            Assert.Equal(Math.Min(8, items.GetValue(3).num), PlayerControlManagerRPG.Instance.m_player.AmmoAPNumRemain);
            Assert.Equal(Math.Min(8, items.GetValue(1).num), PlayerControlManagerRPG.Instance.m_player.MedicalKitNumRemain);
        }

        [Fact]
        public void BattleRulesDecideTheRound()
        {
            // All enemies destroyed wins; a won round brings the next one's enemies.
            Assert.Equal(E_BattleResult.Win, Fight(GameMode.CampaignMode, flow =>
            {
                Destroy(flow, UnitType.Enemy);
                Until(() => flow.m_curRnd == 1 && flow.GetUnitList(UnitType.Enemy).All(u => u.CurrentHP == 500));
                Destroy(flow, UnitType.Enemy);
            }, 2));

            // The player destroyed loses, once the two respawns of a campaign are spent.
            Assert.Equal(E_BattleResult.Lose, Fight(GameMode.CampaignMode, flow =>
            {
                EasyUnitRPG player = flow.GetUnitList(UnitType.Player)[0];
                for (int i = 0; i < 3; i++)
                {
                    Until(() => player.gameObject.activeSelf);
                    Destroy(flow, UnitType.Player);
                }
            }));

            // Time running out loses, except in a time trial (a mode GameFlowManager starts no flow
            // for, so the round is told it once running).
            Assert.Equal(E_BattleResult.Lose, Fight(GameMode.CampaignMode, flow => Time.timeScale = 30));
            Assert.Equal(E_BattleResult.Win, Fight(GameMode.CampaignMode, flow =>
            {
                GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.TimeTrial;
                Time.timeScale = 30;
            }));

            // The enemy's zone held by the player for 50 s wins the round.
            Assert.Equal(E_BattleResult.Win, Fight(GameMode.CampaignMode, flow =>
            {
                flow.CurrentGameRound.m_occupiedArea[0].transform.position = Vector3.zero;
                Time.timeScale = 10;
            }));
            Assert.Equal(100, (int)GameFlowManager.Instance.ActiveGameFlow.CurrentGameRound.m_occupiedArea[0].m_occupiedPoint);
        }

        [Fact]
        public void AirAttackHitsTheUnitsInsideItsArea()
        {
            GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.CampaignMode;
            BattleData(1);
            GameFlowConfig flow = Battlefield(1);
            EasyUnitRPG near = flow.GetUnitList(UnitType.Enemy)[0];
            EasyUnitRPG far = flow.GetUnitList(UnitType.Enemy)[1];
            near.transform.position = new Vector3(0, 0, 50);
            far.transform.position = new Vector3(300, 0, 0);

            // Key 1 readies the strike; a click on the map drops it where the marker is.
            StandInDriver.Frames(40);
            StandInDriver.PressKey(KeyCode.Alpha1);
            StandInDriver.Frames(30);
            Assert.False(Shown<BattleAtkRPGControl>());
            StandInDriver.PressKey(KeyCode.Mouse0);
            StandInDriver.Frames(3);
            Assert.True(Shown<BattleAtkRPGControl>());
            Until(() => near.CurrentHP == 0);
            Assert.Equal(500, far.CurrentHP);
        }

        [Fact]
        public void ResultsAreSentShownAndGrantedThenReturnToTheCampaign()
        {
            EnterVeteran();
            Click(UIControlName.UI_Garage, "Btn_Battle");
            Until(() => Text(UIControlName.UI_Campaign, "Label_m_SectionName") == "Outpost");
            Click(UIControlName.UI_Campaign, "ButtonEnterBattle");
            Loading();
            int exp = GameDataCenter.Instance.UserAccountInfo.DataHandler.expTotal;

            // Both rounds of the outpost won.
            GameFlowConfig flow = Battlefield(2);
            Destroy(flow, UnitType.Enemy);
            Until(() => flow.m_curRnd == 1);
            Destroy(flow, UnitType.Enemy);
            Until(() => Shown<PVEStatisticsControl>() && Text(UIControlName.UI_PVEStatistics, "Label_ExpValue") == "60");
            Assert.True(Child(UIControlName.UI_PVEStatistics, "Container_Win").activeSelf);
            Assert.False(Child(UIControlName.UI_PVEStatistics, "Container_Lose").activeSelf);
            Assert.True(Child(UIControlName.UI_PVEStatistics, "Sprite_StarFront_3").activeSelf);
            Assert.Equal(exp + 60, GameDataCenter.Instance.UserAccountInfo.DataHandler.expTotal);
            Assert.Equal(1, GameDataCenter.Instance.CurrentSection.maxsectionid);
            Assert.Equal(3, GameDataCenter.Instance.UserSectionlist.GetValue(0).star);

            Click(UIControlName.UI_PVEStatistics, "Btn_Return");
            Until(() => UnityEngine.Object.FindObjectOfType<GameFlowManager>() == null && Shown<CampaignControl>());
            Assert.Equal(GameMode.None, GameDataCenter.Instance.UIInternalCache.GameMode);
            Assert.True(Shown<UI_TopControl>());
            Assert.False(Shown<PVEStatisticsControl>());
        }

        [Fact]
        public void BattleTutorialStepsThenFinishesAndTheNextLoginGoesToTheMainScreen()
        {
            Enter("Btn_Register");
            Until(() => GameDataCenter.Instance.LevelToLoad == "Terrain_00");
            Loading();
            Assert.Equal(GameMode.BattleTutorial, GameDataCenter.Instance.UIInternalCache.GameMode);
            BattleData(1);
            GameFlowConfig flow = Battlefield(1);

            // Step 1: the fire button waits, and driving forward goes on.
            Assert.True(Child(UIControlName.UI_BattleTutorial, "Step_01").activeSelf);
            Assert.False(Child(UIControlName.UI_BattleAtk_RPG, "Button_Fire").activeSelf);
            StandInDriver.HoldKey(KeyCode.W, true);
            Until(() => Child(UIControlName.UI_BattleTutorial, "Step_02").activeSelf);
            StandInDriver.HoldKey(KeyCode.W, false);

            // Step 3: turning the view to the marker on the left goes on, as a drag turns it.
            Click(UIControlName.UI_BattleTutorial, "Step_02/Btn_Next");
            Assert.True(Child(UIControlName.UI_BattleTutorial, "Step_03").activeSelf);
            Until(() =>
            {
                GameCameraManager.Instance.RotateCamera(-1f, 0f);
                return Child(UIControlName.UI_BattleTutorial, "Step_04").activeSelf;
            });
            Assert.Equal("Step_3", BattleTutorialMgr.Instance.Helper.m_curStep.name);

            // The enemies destroyed end it: won, and the server marks the tutorial done.
            Func<bool> finished = UserAnswered();
            Destroy(flow, UnitType.Enemy);
            Until(() => Shown<PVEStatisticsControl>() && finished());
            Assert.True(Child(UIControlName.UI_PVEStatistics, "Container_Win").activeSelf);

            StartProgram();
            Enter("Btn_Login");
            Until(() => Shown<MainUIControl>());
            Assert.NotEqual("Terrain_00", GameDataCenter.Instance.LevelToLoad);
        }
    }
}
