/*
 * Drives the login screens end to end. Each test instance starts the program on GameStartMenu with
 * its server in process, types account and password into UI_Login, clicks its buttons, and runs
 * frames with Until until the answers show on screen and in GameDataCenter. Register and
 * UntilLoggedIn form the shared path. Several tests then call StartProgram again to begin a new
 * run; the account stays on the server, and the test checks what the next login remembers. Dispose
 * calls Start, which drops the game's singletons so the next test begins empty.
 */
using System;
using System.IO;
using System.Reflection;
using GameServer;
using TKData;
using TKMsg;
using UnityEngine;
using Xunit;
using static TKGame.Tests.TestGame;

namespace TKGame.Tests
{
    /// <summary>
    /// The login jobs (issue 11) as a user runs them: the stand-in server in process, the program
    /// started on GameStartMenu, values typed into the screens, buttons clicked, frames run until the
    /// answer is handled.
    /// </summary>
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// Counts instances across the whole class; xUnit builds a new instance for every test.
        /// </summary>
        static int s_accounts;

        /// <summary>
        /// Each instance gets its own name (pilot1, pilot2 and so on), so no two tests register the
        /// same account.
        /// </summary>
        readonly string m_account = "pilot" + ++s_accounts;

        public LoginTests()
        {
            StartProgram();
        }

        /// <summary>
        /// The program ends: its objects go and the game's singletons are dropped, as a process exit
        /// drops them, so that the next test starts from nothing.
        /// </summary>
        public void Dispose()
        {
            Start();
        }

        void TypeIn(string password)
        {
            // The account goes straight into the label's text, while the password is set through
            // the UIInput's value.
            Child(UIControlName.UI_Login, "Label_m_AccountContent").GetComponent<UILabel>().text = m_account;
            Child(UIControlName.UI_Login, "Label_m_PasswordContent").GetComponent<UIInput>().value = password;
        }

        /// <summary>
        /// Registers m_account and waits for what follows a login.
        /// </summary>
        void Register()
        {
            // "secret" is also the password the later logins in this class type again.
            TypeIn("secret");
            Click(UIControlName.UI_Login, "Btn_Register");
            UntilLoggedIn();
        }

        /// <summary>
        /// A login ends with the download, then the server list and the announcement; a test waits
        /// for all of them, so that no answer of this run reaches the next one.
        /// </summary>
        static void UntilLoggedIn()
        {
            // Both conditions are needed. The enter-game container shows once the server list is
            // handled, and the announcement view shows after its own answer, so waiting for both
            // lets every answer of the login arrive.
            Until(() => Child(UIControlName.UI_Login, "Container_EnterGame").activeSelf && View(UIControlName.UI_Announcement).activeSelf);
        }

        [Fact]
        public void StartShowsLogin()
        {
            // With no click yet, the first screen is the login with the register container up.
            Assert.True(View(UIControlName.UI_Login).activeInHierarchy);
            Assert.True(Child(UIControlName.UI_Login, "Container_Register").activeSelf);
            Assert.False(Child(UIControlName.UI_Login, "Container_EnterGame").activeSelf);
            Assert.Equal("en", TKLocalization.Instance.Language);
        }

        [Fact]
        public void RegisterLogsIn()
        {
            Register();

            Assert.False(Child(UIControlName.UI_Login, "Container_Register").activeSelf);
            Assert.Equal(m_account, GameDataCenter.Instance.UserInfo.Puname);
            // The name is also stored in PlayerPrefs under PlayerData.UserName.
            Assert.Equal(m_account, PlayerPrefs.GetString(PlayerData.UserName.ToString()));
        }

        [Fact]
        public void LoginRefusesWrongPassword()
        {
            Register();
            // A new run on the same server: the account already exists, so this time the login
            // button is used.
            StartProgram();

            TypeIn("wrong");
            Click(UIControlName.UI_Login, "Btn_Login");
            Until(() => View(UIControlName.UI_MessageBox).activeSelf);
            Assert.Equal("wrong account or password", Child(UIControlName.UI_MessageBox, "Label_Message").GetComponent<UILabel>().text);
            // After a refusal the register container stays shown, so the user can try again on the
            // same screen.
            Assert.True(Child(UIControlName.UI_Login, "Container_Register").activeSelf);

            TypeIn("secret");
            Click(UIControlName.UI_Login, "Btn_Login");
            UntilLoggedIn();
            Assert.False(Child(UIControlName.UI_Login, "Container_Register").activeSelf);
            Assert.Equal(m_account, GameDataCenter.Instance.UserInfo.Puname);
        }

        [Fact]
        public void DownloadChecksFiles()
        {
            Register();

            // The expected count is the number of files in the server's data dir. Both labels
            // showing it means every file was fetched, and the hidden slider means the download
            // has ended.
            string[] files = Directory.GetFiles(Server.FindDataDir());
            string count = files.Length.ToString();
            Assert.Equal(count, Child(UIControlName.UI_Login, "Label_m_DownNow").GetComponent<UILabel>().text);
            Assert.Equal(count, Child(UIControlName.UI_Login, "Label_m_DownAll").GetComponent<UILabel>().text);
            Assert.False(Child(UIControlName.UI_Login, "Slider_Downloading").activeSelf);
            // Each copy in persistentDataPath must match its source byte for byte.
            foreach (string file in files)
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(Application.persistentDataPath, Path.GetFileName(file))));

            // A list entry whose checksum does not match what the CDN serves.
            StartProgram();
            // Runs on the CDN list answer and overwrites the first entry's checksum with a value
            // the served file does not have, so the check after the download must fail.
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetCDNList, data => GameDataCenter.Instance.DownloadRes[0].checksum = "0123456789abcdef0123456789abcdef");
            TypeIn("secret");
            Click(UIControlName.UI_Login, "Btn_Login");
            Until(() => View(UIControlName.UI_MessageBox).activeSelf);
            Assert.Equal("Download checksum error.", Child(UIControlName.UI_MessageBox, "Label_Message").GetComponent<UILabel>().text);
            // After the failed check, no file named static_* remains in persistentDataPath.
            Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "static_*"));
            Assert.False(Child(UIControlName.UI_Login, "Container_EnterGame").activeSelf);
        }

        [Fact]
        public void ServerListWithoutTheDefaultServerOffersTheFirstListed()
        {
            string server = "{\"ServerId\":5,\"ServerName\":\"Five\",\"ServerStatus\":1,\"ServerUrl\":\"http://127.0.0.1/5/\",\"PVPHost\":\"127.0.0.1\",\"PVPPort\":9}";
            // Dispatches a server-list answer directly, with no request. Its default id 1 is not
            // in the list, which holds only server 5.
            GameHttpResponseManger.Instance.Dispatch(TKMsgHandler.ResponseID.ServerList,
                LitJson.JsonMapper.ToObject("{\"serverList\":[" + server + "],\"DefaultServerId\":1,\"LastServerId\":0}"), TKDataAnswer.Read);
            // One frame lets the login screen take the dispatched data.
            StandInDriver.Frame();
            Assert.Equal("Five", Child(UIControlName.UI_Login, "Label_m_CurrentServer").GetComponent<UILabel>().text);
            Assert.True(Child(UIControlName.UI_Login, "Container_EnterGame").activeSelf);
        }

        [Fact]
        public void ServerListShownAndChosen()
        {
            Register();

            // Before any choice, the current-server label names the default server, "Local".
            Assert.Equal("Local", Child(UIControlName.UI_Login, "Label_m_CurrentServer").GetComponent<UILabel>().text);
            Assert.False(Child(UIControlName.UI_Login, "Container_Servers").activeSelf);
            Click(UIControlName.UI_Login, "Btn_ShowServerList");
            Assert.True(Child(UIControlName.UI_Login, "Container_Servers").activeSelf);
            // The list's second row, index 1, is the server "Local 2".
            GameObject item = Child(UIControlName.UI_Login, "Grid_ServerList").transform.GetChild(1).gameObject;
            Assert.True(item.activeSelf);
            Assert.Equal("Local 2", QuickTool.FindChildRecursively(item.transform, "Label_m_ServerName").GetComponent<UILabel>().text);

            item.SendMessage("OnClick");
            Assert.False(Child(UIControlName.UI_Login, "Container_Servers").activeSelf);
            Assert.Equal("Local 2", Child(UIControlName.UI_Login, "Label_m_CurrentServer").GetComponent<UILabel>().text);
            Assert.Equal(2, GameDataCenter.Instance.ServerId);
            // Choosing it sets the web server to the login server with "2/" added, and the PVP
            // port to one above the login server's port. For example, with a login port of 8080
            // the PVP port becomes 8081.
            Assert.Equal(TKMsgConstant.HttpLoginServer + "2/", GameDataCenter.Instance.CurWebServer);
            Assert.Equal(new Uri(TKMsgConstant.HttpLoginServer).Port + 1, GameDataCenter.Instance.PVPPort);

            // Entered on it, the next run's login screen names it as the last server.
            Click(UIControlName.UI_Login, "Btn_Enter");
            // Waiting on the nickname makes sure the enter request was answered before the program
            // restarts.
            Until(() => GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname == m_account);
            StartProgram();
            TypeIn("secret");
            Click(UIControlName.UI_Login, "Btn_Login");
            UntilLoggedIn();
            // The new run's login screen names the server entered last and selects its id.
            Assert.Equal("Local 2", Child(UIControlName.UI_Login, "Label_m_LastServer").GetComponent<UILabel>().text);
            Assert.Equal(2, GameDataCenter.Instance.ServerId);
        }

        [Fact]
        public void AnnouncementShown()
        {
            Register();

            string text = Child(UIControlName.UI_Announcement, "Label_Content").GetComponent<UILabel>().text;
            Assert.False(string.IsNullOrEmpty(text));
            Assert.Equal(GameDataCenter.Instance.AnnouncementStr, text);
        }

        [Fact]
        public void EnterGame()
        {
            // A new account has not played the battle tutorial: Enter leads to it through Loading.
            Register();
            Click(UIControlName.UI_Login, "Btn_Enter");
            // The loading helper appears once Enter has chosen a level to load; here it is the
            // tutorial's "Terrain_00".
            Until(() => UnityEngine.Object.FindObjectOfType<LoadingSceneHelper>() != null);
            Assert.Equal("Terrain_00", GameDataCenter.Instance.LevelToLoad);
            Assert.NotEqual(0, GameDataCenter.Instance.TankCfglist.Count);

            // The tutorial battle ends; the next run of the program enters the garage.
            bool finished = false;
            // Any answer carrying "_dataUser" sets finished, and |= keeps it true once set. The
            // finish-tutorial answer is expected to carry that key.
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Every, data => finished |= data.Keys.Contains("_dataUser"));
            TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial();
            Until(() => finished);
            StartProgram();
            TypeIn("secret");
            Click(UIControlName.UI_Login, "Btn_Login");
            UntilLoggedIn();
            Click(UIControlName.UI_Login, "Btn_Enter");
            // The top bar's nickname and the garage's tank name are filled by separate answers, so
            // the test waits for both.
            Until(() => Child(UIControlName.UI_Top, "Label_m_NickName").GetComponent<UILabel>().text == m_account
                && !string.IsNullOrEmpty(Child(UIControlName.UI_Garage, "Label_m_TankName").GetComponent<UILabel>().text));

            Assert.False(View(UIControlName.UI_Login).activeSelf);
            Assert.True(View(UIControlName.UI_MainUI).activeSelf);
            UserAccount account = GameDataCenter.Instance.UserAccountInfo.DataHandler;
            Assert.Equal(account.gas.ToString(), Child(UIControlName.UI_Top, "Label_m_CurrentGas").GetComponent<UILabel>().text);
            Assert.Equal(account.cash.ToString(), Child(UIControlName.UI_Top, "Label_m_CurrentDiamond").GetComponent<UILabel>().text);
            UserTank tank = LeeUtility.Instance.GetDefaultTank();
            Assert.Equal(tank.tankcfg.tankname, Child(UIControlName.UI_Garage, "Label_m_TankName").GetComponent<UILabel>().text);
            // The tank list selects the default tank, whose model the garage puts on the stand.
            Until(() => GarageSceneControl.Instance.m_TankModel.name.StartsWith(Path.GetFileName(tank.tankcfg.tankurl)));
            // The loaded model must hang under the garage's m_modelRoot.
            Assert.Equal(GarageSceneControl.Instance.m_modelRoot, GarageSceneControl.Instance.m_TankModel.transform.parent);
            // The main menu's broadcast request is the last answer of this run.
            Until(() => GameDataCenter.Instance.BoardcastStrs.Count > 0);
        }

        [Fact]
        public void BackKeyQuits()
        {
            // The key press is read during a frame, so frames are run before the quit dialog is
            // checked.
            StandInDriver.PressKey(KeyCode.Escape);
            StandInDriver.Frames(2);
            Assert.True(View(UIControlName.UI_QuitGame).activeSelf);

            Click(UIControlName.UI_QuitGame, "Btn_Quit");
            // Quitting is observed through StandInDriver.QuitRequested, which the quit button must
            // have set.
            Assert.True(StandInDriver.QuitRequested);
        }
    }
}
