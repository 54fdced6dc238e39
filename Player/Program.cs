using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: plays Unity's part and no more. It sets the stand-in's folders and the login
    /// server, loads the first scene and runs frames until the game quits.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = "http://127.0.0.1:8600/";
            string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TKGame");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server")
                {
                    server = args[i + 1];
                }
                else if (args[i] == "--data-path")
                {
                    dataPath = args[i + 1];
                }
            }

            StandInDriver.ProjectFolder = FindProjectFolder();
            StandInDriver.PersistentDataPath = dataPath;
            TKMsg.TKMsgConstant.HttpLoginServer = server;

            StandInDriver.LoadScene("GameStartMenu");
            while (!StandInDriver.QuitRequested)
            {
                StandInDriver.Frame();
                Thread.Sleep(10);
            }
            // Quitting ends the process, as Unity's player does; the game's HTTP worker thread runs forever.
            Environment.Exit(0);
            return 0;
        }

        /// <summary>
        /// The folder holding TKGame.sln, searched upward from the program's own folder.
        /// </summary>
        static string FindProjectFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "TKGame.sln")))
            {
                dir = dir.Parent;
            }
            return dir != null ? dir.FullName : Directory.GetCurrentDirectory();
        }
    }
}
