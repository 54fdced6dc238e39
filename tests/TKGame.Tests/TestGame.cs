using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace TKGame.Tests
{
    /// <summary>
    /// Puts the engine stand-in in a clean state for a test: no live objects, no game singletons,
    /// the repository as the project folder and a fresh persistentDataPath.
    /// </summary>
    public static class TestGame
    {
        public static void Start()
        {
            // The game's singletons go as a process exit drops them: no handler of an earlier
            // test's screens is left behind.
            foreach (Type t in typeof(GameAppManagerHelper).Assembly.GetTypes())
            {
                if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                    t.BaseType.GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            StandInDriver.Reset();
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "TKGame.sln")))
                dir = Path.GetDirectoryName(dir);
            StandInDriver.ProjectFolder = dir;
            StandInDriver.PersistentDataPath = Path.Combine(Path.GetTempPath(), "TKGame.Tests", Guid.NewGuid().ToString("N"));
        }
    }
}
