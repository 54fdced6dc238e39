/*
 * Runs TKMsgHandler's requests against a GameServer.Server that each test instance starts on its
 * own port and stops in Dispose. Enter chains register, login, server list and SppLogin, waiting
 * after each step until its answer has changed GameDataCenter. The tests then check the loaded
 * account, or the refusal text that Message reads from the message box.
 */
using System;
using GameServer;
using TKData;
using TKMsg;
using UnityEngine;
using Xunit;
using static TKGame.Tests.TestGame;

namespace TKGame.Tests
{
    /// <summary>
    /// The game's own TKMsgHandler against the stand-in game server in process; the answers reach
    /// GameDataCenter on the main thread through GameHttpResponseManger.
    /// </summary>
    public class ServerTests : IDisposable
    {
        readonly Server m_server = new Server();

        public ServerTests()
        {
            // Start(0) returns the port the server listens on, and StartProgram receives it so the
            // game talks to this server.
            TestGame.StartProgram(null, m_server.Start(0));
        }

        public void Dispose()
        {
            m_server.Stop();
        }

        static string Message()
        {
            GameUIControlBase box = Singleton<GameUIControlManager>.Instance.GetUIControl<GameUIControlBase>(UIControlName.UI_MessageBox);
            // Returns null while the box is missing or hidden, so Until(() => Message() == ...)
            // just keeps waiting.
            return box != null && box.gameObject.activeSelf
                ? QuickTool.FindChildRecursively(box.transform, "Label_Message").GetComponent<UILabel>().text : null;
        }

        /// <summary>Registers, logs in, takes the server list and enters the game server with SppLogin.</summary>
        static UserAccount Enter(string account)
        {
            GameDataCenter dc = GameDataCenter.Instance;
            TKMsgManager.MsgHandler.ClientReq_Reg(account, "secret");
            Until(() => dc.UserInfo.Puname == account);
            // Cleared between register and login, so the next wait sees the login's answer rather
            // than the name left by registration.
            dc.UserInfo.Puname = null;
            TKMsgManager.MsgHandler.ClientReq_Login(account, "secret");
            Until(() => dc.UserInfo.Puname == account);
            // Cleared for the same reason: Count > 0 then means the new list has arrived.
            dc.ServerList.Clear();
            TKMsgManager.MsgHandler.ClientReq_serverlist();
            Until(() => dc.ServerList.Count > 0);
            // SppLogin goes to the current web server, so it must first be set to the default
            // server's URL.
            dc.CurWebServer = dc.ServerList[dc.DefaultServerId].ServerUrl;
            TKMsgManager.MsgHandler.ClientReq_SppLogin();
            Until(() => dc.UserAccountInfo.DataHandler.nickname == account);
            return dc.UserAccountInfo.DataHandler;
        }

        [Fact]
        public void RegisterLogInServerListAndSppLoginFillTheGameData()
        {
            UserAccount account = Enter("alice");

            GameDataCenter dc = GameDataCenter.Instance;
            Assert.Equal(TKMsgConstant.HttpLoginServer + "1/", dc.CurWebServer);
            Assert.Equal("127.0.0.1", dc.ServerList[dc.DefaultServerId].PVPHost);
            Assert.Equal(account.uid, dc.UserInfo.UID);
            // A new account starts at level 1 with 500 gas and 50 cash.
            Assert.Equal(new[] { 1, 500, 50 }, new[] { account.level, account.gas, account.cash });
            UserTank tank = dc.UserTanks.DataHandler.GetValue(account.DefaultTankUniqueID);
            Assert.Equal(6, tank.tankid);
            Assert.Equal(1011, tank.cannon_equipid);
            Assert.Equal(0, dc.CurrentSection.maxsectionid);
        }

        [Fact]
        public void WrongPasswordAndUpgradeWithoutResourcesAreRefused()
        {
            UserAccount account = Enter("bob");
            GameDataCenter dc = GameDataCenter.Instance;
            int tank = account.DefaultTankUniqueID;

            // The T-26 upgrade takes five PzIV blueprints, which a new account has not got.
            TKMsgManager.MsgHandler.ClientReq_EnhanceTank(tank);
            Until(() => Message() == "not enough chips");
            // The -1 markers show when SppLogin's answer reloads the account. Reading 500 for each
            // afterwards means the refused upgrade spent nothing.
            account.gas = account.steel = account.shell = -1;
            TKMsgManager.MsgHandler.ClientReq_SppLogin();
            Until(() => account.gas != -1);
            Assert.Equal(new[] { 500, 500, 500 }, new[] { account.gas, account.steel, account.shell });
            // The tank still has id 6, so it was not upgraded.
            Assert.Equal(6, dc.UserTanks.DataHandler.GetValue(tank).tankid);

            TKMsgManager.MsgHandler.ClientReq_Login("bob", "wrong");
            Until(() => Message() == "wrong account or password");
        }
    }
}
