using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace TKGame.Tests
{
    /// <summary>
    /// Puts the engine stand-in in a clean state for a test: no live objects, none of the game's
    /// singletons (a process exit drops them; kept, they would pass answers to an earlier test's
    /// screens), the repository as the project folder and a fresh persistentDataPath.
    /// </summary>
    public static class TestGame
    {
        public static void Start()
        {
            foreach (Type t in typeof(GameAppManagerHelper).Assembly.GetTypes())
            {
                Type b = t.BaseType;
                if (b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                    b.GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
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
