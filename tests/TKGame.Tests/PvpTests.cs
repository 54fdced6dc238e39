using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GameServer;
using Mine;
using NetGame;
using ProtoBuf;
using TKData;
using TKMsg;
using TKNetwork;
using UnityEngine;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// PVP over TCP: the framing that Package.Parse reads from a NetBuff, and the match against the
    /// stand-in's battle server.
    /// </summary>
    public class PvpTests
    {
        /// <summary>A network object that records what the protocol handler hands it.</summary>
        class Recorder : IMsgHandler
        {
            public readonly List<string> Msgs = new List<string>();

            public void ProcessMsg(int id, object[] objs = null)
            {
                Msgs.Add(id + (objs == null ? "" : ":" + objs[0]));
            }
        }

        static byte[] Frame<T>(ProtocolId pid, T msg)
        {
            MemoryStream stream = new MemoryStream();
            stream.SetLength(6);
            stream.Position = 6;
            Serializer.Serialize(stream, msg);
            byte[] frame = stream.ToArray();
            byte[] head = { (byte)frame.Length, (byte)(frame.Length >> 8), 0, 0, (byte)((int)pid >> 8), (byte)pid };
            head.CopyTo(frame, 0);
            return frame;
        }

        static Recorder Register(int puid)
        {
            Recorder recorder = new Recorder();
            TKNetworkManager.Instance.NetworkObjGroup.Clear();
            new TKNetworkObject().Init(puid, recorder);
            return recorder;
        }

        [Fact]
        public void SplitPackageIsJoinedAndTwoInOneReadAreBothHandled()
        {
            TestGame.Start();
            Recorder tank = Register(7);
            byte[] revive = Frame(ProtocolId.S_2_C_REVIVE_BG, new s_2_c_Revive_BG { puid = 7 });
            byte[] hit = Frame(ProtocolId.S_2_C_UNDERFIRE_BG, new s_2_c_UnderFire_BG { puidDef = 7, damageDef = 230 });
            NetBuff buff = new NetBuff();

            buff.AppendBuff(hit, 0, 7);
            Package.Parse(ref buff);
            Assert.Empty(tank.Msgs);
            Assert.Equal(7, buff.GetLength());

            buff.AppendBuff(hit, 7, hit.Length - 7);
            Package.Parse(ref buff);
            Assert.Equal(new[] { "5:230" }, tank.Msgs);
            Assert.Equal(0, buff.GetLength());

            List<byte> both = new List<byte>(revive);
            both.AddRange(hit);
            buff.AppendBuff(both.ToArray(), 0, both.Count);
            Package.Parse(ref buff);
            Assert.Equal(new[] { "5:230", "6", "5:230" }, tank.Msgs);
            Assert.Equal(0, buff.GetLength());
        }

        [Fact]
        public void LengthBelowHeaderIsRefused()
        {
            TestGame.Start();
            Recorder tank = Register(7);
            byte[] revive = Frame(ProtocolId.S_2_C_REVIVE_BG, new s_2_c_Revive_BG { puid = 7 });
            revive[0] = 5;
            NetBuff buff = new NetBuff();
            buff.AppendBuff(revive, 0, revive.Length);

            Package.Parse(ref buff);

            Assert.Empty(tank.Msgs);
            Assert.Equal(revive.Length, buff.GetLength());
        }
    
        static Server s_server;
        static int s_port, s_accounts;

        /// <summary>
        /// A new run of the program on the stand-in server, and a new account registered on UI_Login
        /// that enters the game in the menu, where the garage is open.
        /// </summary>
        static Server LogIn(float matchWait)
        {
            if (s_server == null)
            {
                s_server = new Server();
                s_port = s_server.Start(0);
            }
            s_server.MatchWait = matchWait;
            TestGame.StartProgram(null, s_port);
            string account = "pvp" + Environment.ProcessId + "_" + ++s_accounts;
            TestGame.LogIn(account, "Btn_Register");
            Until(() => View(UIControlName.UI_Announcement).gameObject.activeSelf);
            // The account has played the battle tutorial, whose end reports this.
            TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial();
            TestGame.Click(UIControlName.UI_Login, "Btn_Enter");
            Until(() => GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname == account && TestGame.Shown(UIControlName.UI_Garage));
            return s_server;
        }

        /// <summary>Runs frames in real time, as the socket's answers come, until the condition holds.</summary>
        static void Until(Func<bool> condition)
        {
            TestGame.Until(condition, 5000);
        }

        static Transform View(UIControlName name)
        {
            return GameUIControlManager.Instance.GetUIControl((int)name).transform;
        }

        static GameObject Child(Transform view, string name)
        {
            return QuickTool.FindChildRecursively(view, name).gameObject;
        }

        [Fact]
        public void TeamMatchShowsTheWaitingCountAndCancelLeavesTheQueue()
        {
            LogIn(60f);
            Child(View(UIControlName.UI_Garage), "Btn_Versus").SendMessage("OnClick");
            Transform view = View(UIControlName.UI_PvPSection);
            UILabel waiting = Child(view, "Label_m_MatchingMember").GetComponent<UILabel>();
            Assert.Equal("-", waiting.text);

            Child(view, "Btn_PVP_Team").SendMessage("OnClick");
            Until(() => waiting.text == "1");
            Assert.True(Child(view, "Container_Matching").activeSelf);

            Child(view, "Btn_CancelPVP").SendMessage("OnClick");
            Assert.False(Child(view, "Container_Matching").activeSelf);

            // Matching again waits alone: the cancelled connection left the queue.
            waiting.text = "-";
            Child(view, "Btn_PVP_Team").SendMessage("OnClick");
            Until(() => waiting.text != "-");
            for (int i = 0; i < 50; i++)
            {
                Thread.Sleep(5);
                StandInDriver.Frame();
            }
            Assert.Equal("1", waiting.text);
            Child(view, "Btn_CancelPVP").SendMessage("OnClick");
        }

        [Fact]
        public void MatchedPlayerEntersTheDungeonWithBothTeams()
        {
            LogIn(0f);
            string name = GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname;
            Child(View(UIControlName.UI_Garage), "Btn_Versus").SendMessage("OnClick");
            Child(View(UIControlName.UI_PvPSection), "Btn_PVP_Team").SendMessage("OnClick");

            Until(() => GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.PVP);
            Assert.Equal("Terrain_01_Big", GameDataCenter.Instance.LevelToLoad);
            Until(() => TestGame.Shown(UIControlName.UI_PVPTeamView));

            Transform teams = View(UIControlName.UI_PVPTeamView);
            Transform ours = Child(teams, "Grid_OurTeam").transform, theirs = Child(teams, "Grid_EnemyTeam").transform;
            Assert.Equal(name, Child(ours.GetChild(0), "Label_m_PlayerName").GetComponent<UILabel>().text);
            for (int i = 0; i < 5; i++)
            {
                Assert.True(ours.GetChild(i).gameObject.activeSelf && theirs.GetChild(i).gameObject.activeSelf);
                Assert.False(Child(theirs.GetChild(i), "Container_MatchingEnemy").activeSelf);
            }
            // Four robots on our side and five on theirs drive the tank of the player's.
            string tank = GameDataCenter.Instance.ServerDataBattle.m_defencerGroup[0][0].nickname;
            Assert.Equal(tank, Child(ours.GetChild(1), "Label_m_PlayerName").GetComponent<UILabel>().text);
            // Both camps' places and HP from the server are kept, the player's own among them.
            Assert.Equal(10, GameDataCenter.Instance.NetRTData.Count);
            Assert.Contains(GameDataCenter.Instance.ServerDataBattle.m_attackerList[0].uid, GameDataCenter.Instance.NetRTData.Keys);
            Singleton<PVPMgr>.Instance.Deinit();
        }
    
        /// <summary>From the garage, a team match until the teams show.</summary>
        static void EnterMatch()
        {
            Child(View(UIControlName.UI_Garage), "Btn_Versus").SendMessage("OnClick");
            Child(View(UIControlName.UI_PvPSection), "Btn_PVP_Team").SendMessage("OnClick");
            Until(() => TestGame.Shown(UIControlName.UI_PVPTeamView));
        }

        [Fact]
        public void TheLocalTankIsPlayedToTheResultsWhereBoxesOpenForTheCashHeld()
        {
            Server server = LogIn(0f);
            server.BattleTime = 5;
            if (GameDataCenter.Instance.MilitaryCfgList.Count == 0)
            {
                bool loaded = false;
                TKDataStaticDataVersion.Instance.CheckVersionAvailable(() => loaded = true);
                Until(() => loaded);
            }
            string name = GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname;
            EnterMatch();

            // The PVP level, built as it holds it: the local player's own tank comes under the
            // player's hand; it drives and fires from the HUD.
            TestGame.Loading();
            TestGame.Battlefield(1);
            EasyUnitRPG player = Singleton<PlayerControlManagerRPG>.Instance.m_player;
            Assert.True(Singleton<PVPMgr>.Instance.IsLocalPlayer(player.m_tankParameters.puid));
            Assert.True(player.UnderControl);
            UnityEngine.Vector3 start = player.transform.position;
            StandInDriver.HoldKey(KeyCode.W, true);
            Until(() => player.transform.position != start);
            StandInDriver.HoldKey(KeyCode.W, false);
            TestGame.Press(UIControlName.UI_BattleAtk_RPG, "Button_Fire", true);
            Until(() => player.GetNormalizedFireTime() < 1f);
            TestGame.Press(UIControlName.UI_BattleAtk_RPG, "Button_Fire", false);

            // The server's clock runs out: both teams' rows, own side first with its check mark.
            Until(() => TestGame.Shown(UIControlName.UI_PVPStatistics));
            Transform result = View(UIControlName.UI_PVPStatistics);
            Transform allay = Child(result, "Container_AllayTeam").transform, enemy = Child(result, "Container_EnemyTeam").transform;
            Assert.Equal(name, Child(Child(allay, "Allay_0").transform, "Label_m_Name").GetComponent<UILabel>().text);
            Assert.True(Child(Child(allay, "Allay_0").transform, "Sprite_CheckMark").activeSelf);
            Assert.False(Child(Child(enemy, "Enemy_4").transform, "Sprite_CheckMark").activeSelf);
            Assert.Equal("0", Child(Child(enemy, "Enemy_4").transform, "Label_m_Kill").GetComponent<UILabel>().text);
            Assert.True(Child(result, "Sprite_Lose").activeSelf);

            // The battle's reward: honor, then the chosen box opens free.
            UILabel honor = Child(result, "Label_m_Honor").GetComponent<UILabel>();
            Until(() => honor.text.StartsWith("+"));
            Transform box = Child(result, "Box_2").transform;
            box.gameObject.SendMessage("OnClick");
            Until(() => Child(box, "Container_Effect").activeSelf);
            Assert.False(Child(box, "Sprite_Chest").activeSelf);
            Assert.Equal(GameDataCenter.Instance.Reward.RewardList[0].num.ToString(), Child(box, "Label_m_Number").GetComponent<UILabel>().text);
            Assert.True(Child(Child(result, "Box_1").transform, "Container_DiamondChest").activeSelf);

            // The next boxes cost the diamonds they show, the last of them more than the account
            // has left: the server refuses it and it stays shut.
            UserAccount account = GameDataCenter.Instance.UserAccountInfo.DataHandler;
            foreach (string next in new[] { "Box_1", "Box_3" })
            {
                Transform paid = Child(result, next).transform;
                int cash = account.cash, price = int.Parse(Child(paid, "Label_m_Diamond").GetComponent<UILabel>().text);
                paid.gameObject.SendMessage("OnClick");
                Until(() => Child(paid, "Container_Effect").activeSelf);
                Assert.Equal(cash - price, account.cash);
            }
            Transform last = Child(result, "Box_0").transform;
            int left = account.cash;
            Assert.True(int.Parse(Child(last, "Label_m_Diamond").GetComponent<UILabel>().text) > left);
            last.gameObject.SendMessage("OnClick");
            Until(() => TestGame.Shown(UIControlName.UI_MessageBox));
            Assert.True(Child(last, "Sprite_Chest").activeSelf);
            Assert.Equal(left, account.cash);

            // Back leaves the battle for the menu.
            Child(View(UIControlName.UI_MessageBox), "Btn_Return").SendMessage("OnClick");
            Child(result, "Btn_Back").SendMessage("OnClick");
            Until(() => UnityEngine.Object.FindObjectOfType<GameFlowManager>() == null
                && GameUIControlManager.Instance.GetControl<PvPSectionControl>() is PvPSectionControl section && section.gameObject.activeInHierarchy);
            Assert.Equal(GameMode.None, GameDataCenter.Instance.UIInternalCache.GameMode);
        }
    
        /// <summary>A battle unit on its own front, as the PVP level's fronts hold them.</summary>
        static EasyUnitRPG Unit(SCBattleTank tank, UnitType type)
        {
            GameObject go = Singleton<Arsenal>.Instance.ProduceTank(TankCode.T26);
            EasyUnitRPG unit = go.GetComponent<EasyUnitRPG>();
            unit.m_unitType = type;
            unit.m_targetUnitType = type == UnitType.Player ? UnitType.Enemy : UnitType.Player;
            unit.ParseTankData(tank);
            unit.Init();
            GameObject front = new GameObject("Front_" + tank.uid);
            front.SetActive(false);
            FrontlineRPG line = front.AddComponent<FrontlineRPG>();
            line.m_start = line.m_station = new GameObject("Station").transform;
            line.m_positions = new[] { line.m_station };
            front.SetActive(true);
            line.PrepareBattle(null, go);
            // The battle HUD's slot, as a front's spawn binds one; its revive frees it again.
            GameUIControlManager.Instance.ProcessMsg(GameUIMessageType.TabMenu, TabMenu.CacheingOp.AddIcon, unit);
            return unit;
        }

        [Fact]
        public void HitsTakeTheServersDamageAndADestroyedTankRevives()
        {
            Server server = LogIn(0f);
            server.BattleTime = 60;
            server.ReviveTime = 0.2f;
            EnterMatch();
            TKServerDataBattle battle = GameDataCenter.Instance.ServerDataBattle;
            SCBattleTank ours = battle.m_attackerList[0], theirs = battle.m_defencerGroup[0][0];
            EasyUnitRPG player = Unit(ours, UnitType.Player);
            EasyUnitRPG robot = Unit(theirs, UnitType.Enemy);
            Assert.True(Singleton<PVPMgr>.Instance.IsLocalPlayer(ours.uid));

            // The player's shell hits the robot: the server takes its damage from both tanks' parameters.
            int damage = Math.Max(1, (int)(ours.damage * Math.Min(1f, (float)ours.penetration / theirs.armor) - theirs.resist));
            int hp = robot.CurrentHP;
            robot.ProcessMsg((int)E_Msg_EasyUnitRPG.UnderFire, new object[] { player });
            Until(() => robot.CurrentHP < hp);
            Assert.Equal(hp - damage, robot.CurrentHP);

            // Hits until it is destroyed; the server revives it at full HP.
            while (robot.gameObject.activeSelf)
            {
                hp = robot.CurrentHP;
                robot.ProcessMsg((int)E_Msg_EasyUnitRPG.UnderFire, new object[] { player });
                Until(() => robot.CurrentHP < hp);
            }
            Assert.Equal(0, robot.CurrentHP);
            Until(() => robot.gameObject.activeSelf);
            Assert.Equal(robot.m_maxHP, robot.CurrentHP);
            Singleton<PVPMgr>.Instance.Deinit();
        }

        [Fact]
        public void OccupationBarsFollowThePlayerInTheEnemyBase()
        {
            Server server = LogIn(0f);
            server.BattleTime = 60;
            EnterMatch();

            // The PVP level with the player's own tank under its hand, and the battle HUD.
            TestGame.Loading();
            TestGame.Battlefield(1);
            EasyUnitRPG player = Singleton<PlayerControlManagerRPG>.Instance.m_player;
            Transform hud = View(UIControlName.UI_BattleAtk_RPG);
            GameObject own = Child(hud, "Slider_Own"), enemy = Child(hud, "Slider_Enemy");

            // The player drives into the other camp's base and holds there: its side's bar grows
            // each second.
            Until(() =>
            {
                player.transform.position = new UnityEngine.Vector3(0, 0, 100);
                return own.activeSelf;
            });
            int points = int.Parse(Child(own.transform, "Label_Rate").GetComponent<UILabel>().text);
            Assert.True(points >= 2);
            Assert.Equal(points / 100f, own.GetComponent<UISlider>().value);
            Assert.False(enemy.activeSelf);
            Assert.Equal(E_BattleResult.None, GameDataCenter.Instance.BattleResult);

            // Out of the base, the bar drops and hides again.
            player.transform.position = new UnityEngine.Vector3(0, 0, 0);
            Until(() => !own.activeSelf);

            // The whole team holds the base to 100: the battle ends, and its results show the win.
            TestGame.Until(() =>
            {
                foreach (EasyUnitRPG unit in EntityManagerRPG.Instance.GetEntityListByType(player.m_unitType))
                    unit.transform.position = new UnityEngine.Vector3(0, 0, 100);
                return GameUIControlManager.Instance.GetControl<PVPStatisticsControl>() is PVPStatisticsControl result && result.gameObject.activeInHierarchy;
            }, 15000);
            Assert.Equal(E_BattleResult.Win, GameDataCenter.Instance.BattleResult);
            Assert.True(Child(View(UIControlName.UI_PVPStatistics), "Sprite_Win").activeSelf);
            Assert.False(Child(View(UIControlName.UI_PVPStatistics), "Sprite_Lose").activeSelf);
            Singleton<PVPMgr>.Instance.Deinit();
        }
    }
}
