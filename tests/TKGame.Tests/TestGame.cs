using System;
using System.IO;
using System.Reflection;
using GameServer;
using TKMsg;
using UnityEngine;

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
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "TKGame.sln")))
                dir = Path.GetDirectoryName(dir);
            StandInDriver.ProjectFolder = dir;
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
        /// A new run of the program against the stand-in server in process: a clean state,
        /// GameStartMenu loaded and its first frame run. A dataPath given is kept, as on the same device.
        /// </summary>
        public static void StartProgram(string dataPath = null)
        {
            if (s_server == null)
            {
                s_server = new Server();
                s_port = s_server.Start(0);
            }
            Start();
            if (dataPath != null)
                StandInDriver.PersistentDataPath = dataPath;
            TKMsgConstant.HttpLoginServer = "http://127.0.0.1:" + s_port + "/";
            StandInDriver.LoadScene("GameStartMenu");
            StandInDriver.Frame();
        }
    }
}
