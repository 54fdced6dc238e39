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

            // The player's tank destroyed just before the round is won: the next round's first tank
            // is under the player's hand, and the last round's pending respawn brings back no one.
            Assert.Equal(E_BattleResult.Win, Fight(GameMode.CampaignMode, flow =>
            {
                Destroy(flow, UnitType.Player);
                Destroy(flow, UnitType.Enemy);
                Until(() => flow.m_curRnd == 1);
                EasyUnitRPG player = flow.GetUnitList(UnitType.Player)[0];
                Assert.Same(player, PlayerControlManagerRPG.Instance.m_player);
                StandInDriver.Frames(120);
                Assert.Equal(new[] { player }, EntityManagerRPG.Instance.GetEntityListByType(UnitType.Player));
                Assert.True(player.UnderControl && !player.EnableAI);
                Destroy(flow, UnitType.Enemy);
            }, 2));

            // Two tanks go on into a round whose front has one lane: one of them takes it.
            StartProgram();
            GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.CampaignMode;
            BattleData(2);
            GameDataCenter.Instance.ServerDataBattle.m_attackerList.Add(GameDataCenter.Instance.ServerDataBattle.m_attackerList[0]);
            GameFlowConfig narrow = Battlefield(2);
            GameObject lane = new GameObject("Round2");
            lane.SetActive(false);
            narrow.m_gameRoundCfgs[1].m_playerFrontMgr = Front(lane, UnitType.Player, 1, 0);
            lane.SetActive(true);
            Destroy(narrow, UnitType.Enemy);
            Until(() => narrow.m_curRnd == 1);
            Assert.Single(narrow.GetUnitList(UnitType.Player));
            Assert.All(narrow.GetUnitList(UnitType.Enemy), u => Assert.True(u.gameObject.activeSelf));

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
            // A round that starts in a time trial runs its clock too.
            Assert.Equal(E_BattleResult.Win, Fight(GameMode.CampaignMode, flow =>
            {
                Destroy(flow, UnitType.Enemy);
                GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.TimeTrial;
                Until(() => flow.m_curRnd == 1);
                Time.timeScale = 30;
            }, 2));

            // The enemy's zone held by the player for 50 s wins the round; the next round's zone
            // starts again from nothing, and is held again.
            Assert.Equal(E_BattleResult.Win, Fight(GameMode.CampaignMode, flow =>
            {
                OccupiedArea zone = flow.CurrentGameRound.m_occupiedArea[0];
                zone.transform.position = Vector3.zero;
                Time.timeScale = 10;
                Until(() => flow.m_curRnd == 1);
                StandInDriver.Frames(30);
                Assert.Equal(E_BattleResult.None, GameDataCenter.Instance.BattleResult);
                Assert.InRange(zone.m_occupiedPoint, 1, 99);
            }, 2));
        }

        [Fact]
        public void AirAttackHitsTheUnitsInsideItsArea()
        {
            GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.CampaignMode;
            BattleData(1, 3);
            GameFlowConfig flow = Battlefield(1);
            EasyUnitRPG near = flow.GetUnitList(UnitType.Enemy)[0];
            EasyUnitRPG beside = flow.GetUnitList(UnitType.Enemy)[1];
            EasyUnitRPG far = flow.GetUnitList(UnitType.Enemy)[2];
            near.transform.position = new Vector3(0, 0, 50);
            beside.transform.position = new Vector3(10, 0, 50);
            far.transform.position = new Vector3(300, 0, 0);

            // A shell in an enemy's track shows on that tank's own tag and on no other.
            beside.ProcessMsg((int)E_Msg_EasyUnitRPG.UnderFire, new object[] { flow.GetUnitList(UnitType.Player)[0], null, null, E_UnitSubpartType.Track_Left });
            for (int i = 1; i <= 16; i++)
                Assert.Equal(Child(UIControlName.UI_BattleAtk_RPG, "Container_UnitInfo_" + i).GetComponent<ContainerUnitInfo>().m_unit == beside,
                    Child(UIControlName.UI_BattleAtk_RPG, "Container_UnitInfo_" + i + "/Sprite_TrackBroken").activeSelf);

            // The HUD's bomb button readies the strike; a click on the map drops it where the marker is.
            StandInDriver.Frames(40);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Bomb", true);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Bomb", false);
            StandInDriver.Frames(30);
            Assert.False(Shown<BattleAtkRPGControl>());
            StandInDriver.PressKey(KeyCode.Mouse0);
            StandInDriver.Frames(3);
            Assert.True(Shown<BattleAtkRPGControl>());

            // Both tanks in the area are destroyed, the one outside is not.
            Until(() => near.CurrentHP == 0 && beside.CurrentHP == 0);
            Assert.Equal(500, far.CurrentHP);
        }

        [Fact]
        public void ARocketBarrageStrikesBeforeTheNextIsAimed()
        {
            GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.CampaignMode;
            BattleData(1);
            GameFlowConfig flow = Battlefield(1);
            EasyUnitRPG enemy = flow.GetUnitList(UnitType.Enemy)[0];
            StandInDriver.Frames(40);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Katyusha", true);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Katyusha", false);
            StandInDriver.Frames(30);
            StandInDriver.PressKey(KeyCode.Mouse0);
            StandInDriver.Frames(70);

            // The cooldown is over but the rockets are still in the air: the button opens no aiming view.
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Katyusha", true);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Katyusha", false);
            Assert.True(Shown<BattleAtkRPGControl>());
            Until(() =>
            {
                enemy.transform.position = Vector3.zero;
                return enemy.CurrentHP == 0;
            });
        }

        [Fact]
        public void ResultsAreSentShownAndGrantedThenTheNextSectionIsPlayedInTheSameRun()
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

            // The bridge next, in the same run: the outpost's tanks are gone from the battle.
            Until(() => Text(UIControlName.UI_Campaign, "Label_m_SectionName") == "Bridge");
            Click(UIControlName.UI_Campaign, "ButtonEnterBattle");
            Loading();
            flow = Battlefield(2);
            EasyUnitRPG player = flow.GetUnitList(UnitType.Player)[0];
            Assert.Equal(new[] { player }, EntityManagerRPG.Instance.GetEntityListByType(UnitType.Player));

            // The HUD's mode button hands the tank to the stick; fire held on the button shoots,
            // and a shell into a rock misses: the captain says so.
            Click(UIControlName.UI_BattleAtk_RPG, "Button_ControlMode");
            Assert.Equal(DriveType.TC, PlayerControlManagerRPG.Instance.m_driveType);
            GameObject rock = new GameObject("Rock");
            rock.AddComponent<SphereCollider>().radius = 5;
            rock.transform.position = player.transform.position + player.transform.forward * 20;
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Fire", true);
            Until(() => Child(UIControlName.UI_HeadDialog, "Sprite_Portrait").activeInHierarchy);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Fire", false);
            UnityEngine.Object.Destroy(rock);

            // Won with one death, over two rounds: two stars, the bridge's own.
            Destroy(flow, UnitType.Player);
            Until(() => player.gameObject.activeSelf);
            Destroy(flow, UnitType.Enemy);
            Until(() => flow.m_curRnd == 1);
            Destroy(flow, UnitType.Enemy);
            Until(() => Shown<PVEStatisticsControl>() && Text(UIControlName.UI_PVEStatistics, "Label_ExpValue") == "80");
            Assert.Equal(2, GameDataCenter.Instance.UserSectionlist.GetValue(1).star);
            Assert.True(Child(UIControlName.UI_PVEStatistics, "Sprite_StarFront_2").activeSelf);
            Assert.False(Child(UIControlName.UI_PVEStatistics, "Sprite_StarFront_3").activeSelf);
        }

        [Fact]
        public void BattleTutorialStepsThenFinishesAndTheNextLoginGoesToTheMainScreen()
        {
            Enter("Btn_Register");
            Until(() => GameDataCenter.Instance.LevelToLoad == "Terrain_00");
            Loading();
            Assert.Equal(GameMode.BattleTutorial, GameDataCenter.Instance.UIInternalCache.GameMode);
            GameFlowConfig flow = Battlefield(1);

            // The tutorial has no battle data: its tanks are their prefabs, with the prefab's parameters.
            EasyUnitRPG player = PlayerControlManagerRPG.Instance.m_player;
            TankParameters prefab = ((GameObject)Resources.Load("Tank/Lv01/T_26")).GetComponent<EasyUnitRPG>().m_tankParameters;
            Assert.Equal(prefab.hp, player.CurrentHP);
            foreach (EasyUnitRPG unit in flow.GetUnitList(UnitType.Player).Concat(flow.GetUnitList(UnitType.Enemy)))
                unit.m_tankParameters.viewrange = 10;

            // Step 1: the fire button waits, and driving forward goes on.
            Assert.True(Child(UIControlName.UI_BattleTutorial, "Step_01").activeSelf);
            Assert.False(Child(UIControlName.UI_BattleAtk_RPG, "Button_Fire").activeSelf);
            Vector3 start = player.transform.position, forward = player.transform.forward;
            StandInDriver.HoldKey(KeyCode.W, true);
            Until(() => Child(UIControlName.UI_BattleTutorial, "Step_02").activeSelf);
            StandInDriver.HoldKey(KeyCode.W, false);
            Vector3 moved = player.transform.position - start;
            Assert.True(moved.x * forward.x + moved.y * forward.y + moved.z * forward.z > 0);

            // Step 3: a drag to the left on the HUD's touch zone turns the view to the marker there.
            Click(UIControlName.UI_BattleTutorial, "Step_02/Btn_Next");
            Assert.True(Child(UIControlName.UI_BattleTutorial, "Step_03").activeSelf);
            float x = 900;
            StandInDriver.MovePointer(x, 360);
            Press(UIControlName.UI_BattleAtk_RPG, "Btn_TouchZone", true);
            StandInDriver.HoldKey(KeyCode.Mouse0, true);
            Until(() =>
            {
                StandInDriver.MovePointer(x -= 10, 360);
                return Child(UIControlName.UI_BattleTutorial, "Step_04").activeSelf;
            });
            StandInDriver.HoldKey(KeyCode.Mouse0, false);
            Press(UIControlName.UI_BattleAtk_RPG, "Btn_TouchZone", false);
            Assert.Equal("Step_3", BattleTutorialMgr.Instance.Helper.m_curStep.name);

            // Step 5 goes on once an enemy is under the crosshair, not when an enemy's shell hits;
            // step 6 shows the fire button, whose press goes on.
            Click(UIControlName.UI_BattleTutorial, "Step_04/Btn_Next");
            EasyUnitRPG enemy = flow.GetUnitList(UnitType.Enemy)[0];
            int hp = player.CurrentHP;
            player.ProcessMsg((int)E_Msg_EasyUnitRPG.UnderFire, new object[] { enemy });
            StandInDriver.Frames(10);
            Assert.True(player.CurrentHP < hp);
            Assert.True(Child(UIControlName.UI_BattleTutorial, "Step_05").activeSelf);
            Transform camera = GameCameraManager.Instance.m_playerCam.transform;
            enemy.transform.position = camera.position + camera.forward * 30;
            Until(() => Child(UIControlName.UI_BattleTutorial, "Step_06").activeSelf);
            Assert.True(Child(UIControlName.UI_BattleAtk_RPG, "Button_Fire").activeSelf);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Fire", true);
            Assert.True(Child(UIControlName.UI_BattleTutorial, "Step_07").activeSelf);
            Press(UIControlName.UI_BattleAtk_RPG, "Button_Fire", false);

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
