using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace TKGame.Tests
{
    /// <summary>
    /// Puts the engine stand-in in a clean state for a test: no live objects, the repository as the
    /// project folder and a fresh persistentDataPath; and the game's singletons and session cookie
    /// dropped, as in a new process.
    /// </summary>
    public static class TestGame
    {
        public static void Start()
        {
            StandInDriver.Reset();
            foreach (Type t in typeof(TKData.GameDataCenter).Assembly.GetTypes())
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>) && !t.ContainsGenericParameters)
                        b.GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            TKNetwork.TKWebRequest.m_cookieSession = null;
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "TKGame.sln")))
                dir = Path.GetDirectoryName(dir);
            StandInDriver.ProjectFolder = dir;
            StandInDriver.PersistentDataPath = Path.Combine(Path.GetTempPath(), "TKGame.Tests", Guid.NewGuid().ToString("N"));
        }
    }
}
