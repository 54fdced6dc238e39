using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using TKData;
using TKMsg;
using UnityEngine;
using Xunit;
using static TKGame.Tests.TestGame;
using YouMe;

namespace TKGame.Tests
{
    /// <summary>
    /// The chat and friends jobs (issue 14) as users run them, all on the one chat relay of this process:
    /// one player in the program's screens, logged in against the stand-in server in process; the others
    /// as further chat clients of this process, each with its own SDK object and TKChatMgr.
    /// </summary>
    public class ChatTests
    {
        static int s_accounts;

        /// <summary>
        /// Another player's chat client: logged in under its PUID and nickname, in the world room; what
        /// it receives is kept.
        /// </summary>
        class Other
        {
            public readonly string Puid, Name;
            public readonly TKChatMgr Chat = new TKChatMgr();
            public readonly List<YoumeMsg> Room = new List<YoumeMsg>(), Private = new List<YoumeMsg>();
            readonly YouMeIMAPI m_api = new YouMeIMAPI();

            public Other(string puid, string name)
            {
                Puid = puid;
                Name = name;
                Chat.OnReceiveMessageRoom = v => Room.Add(JsonMapper.ToObject<YoumeMsg>(v));
                Chat.OnReceiveMessagePrivate = v => Private.Add(JsonMapper.ToObject<YoumeMsg>(v));
                As(() => { Chat.Init(); Chat.JoinWorld(); });
            }

            public string Id { get { return Puid + "_" + GameDataCenter.Instance.ServerId; } }

            /// <summary>
            /// Runs act as this player: meanwhile the SDK object, PUID and nickname are this player's.
            /// </summary>
            public void As(Action act)
            {
                YouMeIMAPI api = YouMeIMAPI.s_Current;
                UserAccount account = GameDataCenter.Instance.UserAccountInfo.DataHandler;
                string puid = GameDataCenter.Instance.UserInfo.PUID, name = account.nickname;
                YouMeIMAPI.s_Current = m_api;
                GameDataCenter.Instance.UserInfo.PUID = Puid;
                account.nickname = Name;
                act();
                YouMeIMAPI.s_Current = api;
                GameDataCenter.Instance.UserInfo.PUID = puid;
                account.nickname = name;
            }
        }

        /// <summary>
        /// A new run of the program: the last run quits (its chat logs out), the game's singletons and the
        /// chat SDK object are dropped as a process exit drops them, then the bootstrap scene is loaded.
        /// </summary>
        static void StartProgram()
        {
            Application.Quit();
            YouMeIMAPI.s_Current = null;
            TestGame.StartProgram();
        }

        static void LogIn(string account, string button)
        {
            StartProgram();
            TestGame.LogIn(account, button);
        }

        /// <summary>
        /// A new account whose battle tutorial is over; returns its PUID.
        /// </summary>
        static string Register(string account)
        {
            LogIn(account, "Btn_Register");
            bool done = false;
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Every, data => done |= data.Keys.Contains("_dataUser"));
            TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial();
            Until(() => done);
            return GameDataCenter.Instance.UserInfo.PUID;
        }

        /// <summary>
        /// Logs in and enters the garage, whose main menu shows the chat; the chat is maximized.
        /// </summary>
        static void Enter(string account)
        {
            LogIn(account, "Btn_Login");
            Click(UIControlName.UI_Login, "Btn_Enter");
            Until(() => Shown(UIControlName.UI_Chat));
            Click(UIControlName.UI_Chat, "Btn_ChatToMax");
        }

        /// <summary>
        /// A new account, in the garage.
        /// </summary>
        static string NewPlayer()
        {
            string account = "chat" + ++s_accounts;
            Register(account);
            Enter(account);
            return account;
        }

        static string Me { get { return GameDataCenter.Instance.UserInfo.PUID + "_" + GameDataCenter.Instance.ServerId; } }

        static string Text(string label)
        {
            return Child(UIControlName.UI_Chat, label).GetComponent<UILabel>().text;
        }

        static void TypeIn(string input, string text)
        {
            Child(UIControlName.UI_Chat, input).GetComponent<UIInput>().value = text;
        }

        static string Line(string uid, string name, string content)
        {
            return "[url=" + uid + "+" + name + "][u]" + name + "[/u][/url] : " + content;
        }

        /// <summary>
        /// Clicks the player's name in the world chat: the label hands the link under the touch to ChatControl. The
        /// name leads its line, which the label lays out 20 pixels a line down from its top left.
        /// </summary>
        static void ClickName(Other player)
        {
            int row = Array.FindLastIndex(Text("WorldChat_Label").Split('\n'), line => line.Contains("[url=" + player.Id + "+" + player.Name + "]"));
            Assert.True(row >= 0);
            GameObject label = Child(UIControlName.UI_Chat, "WorldChat_Label");
            UICamera.lastWorldPosition = label.transform.position + new Vector3(5, -20 * row - 10, 0);
            label.SendMessage("OnClick");
        }

        /// <summary>
        /// The shown rows of the friends list.
        /// </summary>
        static List<Transform> Rows()
        {
            Transform grid = Child(UIControlName.UI_Friend, "Grid").transform;
            return Enumerable.Range(0, grid.childCount).Select(grid.GetChild).Where(r => r.gameObject.activeSelf).ToList();
        }

        static string RowText(Transform row)
        {
            return QuickTool.FindChildRecursively(row, "Label_m_PlayerName").GetComponent<UILabel>().text;
        }

        [Fact]
        public void WorldChat()
        {
            string account = NewPlayer();
            Other bravo = new Other("9001", "bravo");

            TypeIn("Input_World", "hello");
            Click(UIControlName.UI_Chat, "Btn_Send");
            YoumeMsg got = Assert.Single(bravo.Room);
            Assert.Equal(Me, got.Uid);
            Assert.Equal(account, got.Name);
            Assert.Equal("hello", got.Content);
            Assert.Equal("", Child(UIControlName.UI_Chat, "Input_World").GetComponent<UIInput>().value);

            bravo.As(() => bravo.Chat.SendWorld("hi [b]all[/b]"));
            string line = Line(bravo.Id, "bravo", "hi [[]b]all[[]/b]");
            Until(() => Text("Label_LastMsg") == line);
            Assert.Equal(Line(Me, account, "hello") + "\n" + line, Text("WorldChat_Label"));

            // An empty text is not sent.
            Click(UIControlName.UI_Chat, "Btn_Send");
            Assert.Single(bravo.Room);
            Assert.Equal(line, Text("Label_LastMsg"));
        }

        [Fact]
        public void PrivateChat()
        {
            string account = NewPlayer();
            Other bravo = new Other("9101", "bravo"), charlie = new Other("9102", "charlie");
            bravo.As(() => bravo.Chat.SendWorld("anyone?"));
            StandInDriver.Frame();

            // A new message before any player is chosen names no one: the chat SDK refuses the send.
            Click(UIControlName.UI_Chat, "Btn_NewMsg");
            Assert.True(Child(UIControlName.UI_Chat, "Container_miyu").activeSelf);
            TypeIn("Chat Input", "hello?");
            Click(UIControlName.UI_Chat, "Btn_MiyuSend");
            Assert.Equal("", Child(UIControlName.UI_Chat, "Chat Input").GetComponent<UIInput>().value);
            Assert.Empty(bravo.Private);
            Assert.Empty(charlie.Private);

            ClickName(bravo);
            Assert.True(Child(UIControlName.UI_Chat, "Container_SinglePop").activeSelf);
            Assert.Equal("bravo", Text("Label_m_PlayerName"));
            Click(UIControlName.UI_Chat, "Btn_Miyu");
            Assert.False(Child(UIControlName.UI_Chat, "Container_SinglePop").activeSelf);
            Assert.True(Child(UIControlName.UI_Chat, "Container_miyu").activeSelf);
            Assert.Equal("bravo", Text("Label_m_ChatTarget"));

            TypeIn("Chat Input", "psst");
            Click(UIControlName.UI_Chat, "Btn_MiyuSend");
            YoumeMsg got = Assert.Single(bravo.Private);
            Assert.Equal(Me, got.Uid);
            Assert.Equal(account, got.Name);
            Assert.Equal("psst", got.Content);
            Assert.Empty(charlie.Private);
            Assert.Equal(new[] { "anyone?" }, charlie.Room.Select(m => m.Content));
            Assert.Equal(Line(Me, account, "hello?") + "\n" + Line(Me, account, "psst"), Text("Chat Area"));

            // The answer of a player who is no friend shows in the world chat, in pink.
            bravo.As(() => bravo.Chat.SendPrivate(got.Uid, "yes?"));
            Until(() => Text("Label_LastMsg") == "[d02df9]" + Line(bravo.Id, "bravo", "yes?") + "[-]");
            Assert.Empty(charlie.Private);
        }

        [Fact]
        public void Friends()
        {
            string alpha = "chat" + ++s_accounts, bravo = "chat" + ++s_accounts;
            string bravoPuid = Register(bravo);
            string alphaPuid = Register(alpha);

            // alpha adds bravo, met in the world chat; bravo is not logged in to the game.
            Enter(alpha);
            Other bravoChat = new Other(bravoPuid, bravo);
            bravoChat.As(() => bravoChat.Chat.SendWorld("hi"));
            StandInDriver.Frame();
            ClickName(bravoChat);
            Assert.True(Child(UIControlName.UI_Chat, "Btn_AddFriend").activeSelf);
            Click(UIControlName.UI_Chat, "Btn_AddFriend");
            Assert.False(Child(UIControlName.UI_Chat, "Container_SinglePop").activeSelf);

            // bravo logs in, hears of it, and meanwhile charlie asks too.
            Enter(bravo);
            string me = Me;
            Other charlie = new Other("9201", "charlie");
            charlie.As(() => charlie.Chat.AddFriend(me));
            Click(UIControlName.UI_MainUI, "Btn_Friend");
            Until(() => Rows().Count == 2);
            Transform alphaRow = Rows().Single(r => RowText(r) == alphaPuid + "_1");
            Transform charlieRow = Rows().Single(r => RowText(r) == "9201_1");
            Assert.True(QuickTool.FindChildRecursively(alphaRow, "Btn_Accept").gameObject.activeSelf);
            Assert.False(Child(UIControlName.UI_Friend, "Label_NoFriends").activeSelf);

            Click(alphaRow, "Btn_Accept");
            Click(charlieRow, "Btn_Refuse");
            Until(() => Rows().Count == 1);
            Assert.False(QuickTool.FindChildRecursively(Rows()[0], "Btn_Accept").gameObject.activeSelf);

            // On bravo's next login the contacts become names through the server.
            Enter(bravo);
            Click(UIControlName.UI_MainUI, "Btn_Friend");
            Until(() => Rows().Count == 1 && RowText(Rows()[0]) == alphaPuid + "_1" + alpha);
            Assert.False(QuickTool.FindChildRecursively(Rows()[0], "Btn_Refuse").gameObject.activeSelf);
        }
    }
}
