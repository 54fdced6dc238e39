using System;
using System.IO;
using System.Reflection;
using GameServer;
using TKMsg;
using UnityEngine;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// Puts the engine stand-in in a clean state for a test: no live objects, the repository as the
    /// project folder and a fresh persistentDataPath; and the game's singletons
    /// dropped, as in a new process.
    /// </summary>
    public static class TestGame
    {
        public static void Start()
        {
            StandInDriver.Reset();
            DropSingletons();
            StandInDriver.ProjectFolder = Path.GetDirectoryName(Server.FindDataDir());
            StandInDriver.PersistentDataPath = Path.Combine(Path.GetTempPath(), "TKGame.Tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>The game's singletons go as a process exit drops them.</summary>
        public static void DropSingletons()
        {
            foreach (Type t in typeof(TKData.GameDataCenter).Assembly.GetTypes())
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>) && !t.ContainsGenericParameters)
                        b.GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        static Server s_server;
        static int s_port;

        /// <summary>
        /// A new run of the program against the stand-in server in process, started once, or against
        /// the one on the port given: a clean state, GameStartMenu loaded and its first frame run. A dataPath given is
        /// kept, as on the same device.
        /// </summary>
        public static void StartProgram(string dataPath = null, int port = 0)
        {
            if (port == 0)
            {
                if (s_server == null)
                {
                    s_server = new Server();
                    s_port = s_server.Start(0);
                }
                port = s_port;
            }
            Start();
            if (dataPath != null)
                StandInDriver.PersistentDataPath = dataPath;
            TKMsgConstant.HttpLoginServer = "http://127.0.0.1:" + port + "/";
            StandInDriver.LoadScene("GameStartMenu");
            StandInDriver.Frame();
        }

        /// <summary>
        /// Types the account and its password "secret" into UI_Login, clicks Btn_Register or
        /// Btn_Login, and runs frames until the screen offers to enter the game.
        /// </summary>
        public static void LogIn(string account, string button)
        {
            Child(UIControlName.UI_Login, "Label_m_AccountContent").GetComponent<UILabel>().text = account;
            Child(UIControlName.UI_Login, "Label_m_PasswordContent").GetComponent<UIInput>().value = "secret";
            Click(UIControlName.UI_Login, button);
            Until(() => Child(UIControlName.UI_Login, "Container_EnterGame").activeSelf);
        }

        /// <summary>The screen's object, or null while it is not loaded.</summary>
        public static GameObject View(UIControlName name)
        {
            GameUIControlBase control = GameUIControlManager.Instance.GetUIControl((int)name);
            return control == null ? null : control.gameObject;
        }

        /// <summary>The screen's object by name, or by names down the tree joined with '/'.</summary>
        public static GameObject Child(UIControlName name, string path)
        {
            Transform t = View(name).transform;
            foreach (string child in path.Split('/'))
                t = QuickTool.FindChildRecursively(t, child);
            return t.gameObject;
        }

        /// <summary>A click as NGUI sends it to the button.</summary>
        public static void Click(UIControlName name, string button)
        {
            Child(name, button).SendMessage("OnClick");
        }

        /// <summary>A click on a button of a row that a screen built.</summary>
        public static void Click(Transform row, string button)
        {
            QuickTool.FindChildRecursively(row, button).SendMessage("OnClick");
        }

        /// <summary>Runs frames until the condition holds, and fails if it never does.</summary>
        public static void Until(Func<bool> condition, int maxFrames = 3000)
        {
            Assert.True(StandInDriver.RunUntil(condition, maxFrames));
        }
    }
}
