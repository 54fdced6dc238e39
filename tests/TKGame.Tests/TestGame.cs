using System;
using System.IO;
using UnityEngine;

namespace TKGame.Tests
{
    /// <summary>
    /// Puts the engine stand-in in a clean state for a test: no live objects, the repository as the
    /// project folder and a fresh persistentDataPath.
    /// </summary>
    public static class TestGame
    {
        public static void Start()
        {
            StandInDriver.Reset();
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "TKGame.sln")))
                dir = Path.GetDirectoryName(dir);
            StandInDriver.ProjectFolder = dir;
            StandInDriver.PersistentDataPath = Path.Combine(Path.GetTempPath(), "TKGame.Tests", Guid.NewGuid().ToString("N"));
        }
    }
}
