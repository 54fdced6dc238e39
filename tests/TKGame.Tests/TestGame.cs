using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using TKData;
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

        /// <summary>A loopback port that nothing listens on now.</summary>
        public static int FreePort()
        {
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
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

        /// <summary>The screen's object, loaded (hidden) if it is not yet; null where no UIRoot is there to hold it.</summary>
        public static GameObject View(UIControlName name)
        {
            GameUIControlBase control = GameUIControlManager.Instance.GetUIControl((int)name);
            return control == null ? null : control.gameObject;
        }

        /// <summary>Whether the screen is shown; as View, it loads the screen (hidden) if it is not yet.</summary>
        public static bool Shown(UIControlName name)
        {
            GameObject view = View(name);
            return view != null && view.activeInHierarchy;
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

        /// <summary>A press on a button, or its release, as NGUI sends it to the pressed object.</summary>
        public static void Press(UIControlName name, string button, bool pressed)
        {
            Child(name, button).transform.SendMessage("OnPress", pressed);
        }

        /// <summary>
        /// Waits for the Loading scene, which finds no battle level to load, then removes what the
        /// level's load would: the loader and its screen. Its UI root stays, as a level has one.
        /// </summary>
        public static void Loading()
        {
            Until(() => UnityEngine.Object.FindObjectOfType<LoadingSceneHelper>() != null, 15000);
            StandInDriver.Frames(3);
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<LoadingSceneHelper>().gameObject);
            UnityEngine.Object.Destroy(GameUIControlManager.Instance.GetUIControl((int)UIControlName.UI_Loading).gameObject);
            StandInDriver.Frames(2);
        }

        public static GameObject Node(GameObject parent, string name, Vector3 position)
        {
            GameObject go = new GameObject(name);
            QuickTool.AttachParent(go.transform, parent.transform);
            go.transform.position = position;
            return go;
        }

        /// <summary>A front of lanes, side by side, each marching along +z from z.</summary>
        public static FrontManager Front(GameObject field, UnitType type, int lanes, float z)
        {
            GameObject go = Node(field, type + "Front", Vector3.zero);
            FrontManager front = go.AddComponent<FrontManager>();
            front.m_fronlines = new FrontlineRPG[lanes];
            for (int i = 0; i < lanes; i++)
            {
                GameObject lane = Node(go, "Lane" + i, new Vector3(40 * i, 0, z));
                FrontlineRPG line = lane.AddComponent<FrontlineRPG>();
                line.m_start = Node(lane, "Start", new Vector3(40 * i, 0, z)).transform;
                line.m_station = Node(lane, "Station", new Vector3(40 * i, 0, z + 5)).transform;
                line.m_positions = new[] { line.m_station };
                SpawnPointRPG spawn = lane.AddComponent<SpawnPointRPG>();
                spawn.m_uType = type;
                spawn.m_AIStrategy = AIStrategy.Assault;
                front.m_fronlines[i] = line;
            }
            return front;
        }

        /// <summary>The battle's data as PVEFightStart answers it: one player tank, two enemies a round or as many as given.</summary>
        public static void BattleData(int rounds, int enemies = 2)
        {
            if (GameDataCenter.Instance.TankCfglist.Count == 0)
            {
                TankCfg t26 = new TankCfg();
                t26.tankurl = "Lv01/T_26";
                GameDataCenter.Instance.TankCfglist.Add(6, t26);
            }
            TKServerDataBattle data = GameDataCenter.Instance.ServerDataBattle;
            Func<SCBattleTank> tank = () => new SCBattleTank { tankid = 6, hp = 500, damage = 60, penetration = 50, armor = 40, reloadcd = 300, speed = 5 };
            data.m_attackerList.Add(tank());
            for (int i = 0; i < rounds; i++)
                data.m_defencerGroup.Add(Enumerable.Range(0, enemies).Select(j => tank()).ToList());
        }

        /// <summary>
        /// The battle scene's roots in code, as a level holds them, and the battle started on it in
        /// the current GameMode. The fronts, of five lanes as a PVP camp, take their tanks from
        /// ServerDataBattle, whose tanks see 10 m, so no one fires unless told. An enemy-owned capture zone
        /// sits at z 200. The first round plays the cut scenes given.
        /// </summary>
        public static GameFlowConfig Battlefield(int rounds, params CutSceneData[] cutScenes)
        {
            GameObject field = new GameObject("RPGTerrain");
            field.SetActive(false);
            FrontManager players = Front(field, UnitType.Player, 5, 0);
            FrontManager enemies = Front(field, UnitType.Enemy, 5, 100);
            GameObject zone = Node(field, "OccupiedArea", new Vector3(0, 0, 200));
            zone.AddComponent<SphereCollider>().radius = 20;
            OccupiedArea area = zone.AddComponent<OccupiedArea>();
            area.m_ownType = UnitType.Enemy;
            GameFlowConfig flow = Node(field, "GameFlowConfig", Vector3.zero).AddComponent<GameFlowConfig>();
            flow.m_gameRoundCfgs = Enumerable.Range(0, rounds).Select(i => new GameRoundConfig
            {
                m_playerFrontMgr = players, m_enemyFrontMgr = enemies, m_occupiedArea = new[] { area },
                m_cutScenes = i == 0 ? cutScenes : new CutSceneData[0],
            }).ToArray();
            GameObject steps = Node(field, "BattleTutorialHelper", Vector3.zero);
            for (int i = 0; i < 15; i++)
                Node(steps, "Step_" + i, Vector3.zero);
            steps.AddComponent<BattleTutorialHelper>();
            field.SetActive(true);

            foreach (SCBattleTank tank in GameDataCenter.Instance.ServerDataBattle.m_defencerGroup.SelectMany(g => g)
                .Concat(GameDataCenter.Instance.ServerDataBattle.m_attackerList))
                tank.viewrange = 10;

            InputManager();
            GameObject boot = new GameObject("GameFlowManager");
            boot.SetActive(false);
            GameFlowManager flows = boot.AddComponent<GameFlowManager>();
            flows.m_gameFlowConfigs = new[] { flow };
            flows.m_gameFlowConfigPVP = flow;
            boot.SetActive(true);
            StandInDriver.Frames(2);
            return flow;
        }

        /// <summary>The battle scene's joystick; it never moves, the keys drive the tank.</summary>
        public class Joystick : CNAbstractController { }

        /// <summary>The battle scene's InputManagerRPG with its joystick.</summary>
        public static void InputManager()
        {
            GameObject input = new GameObject("InputManagerRPG");
            input.SetActive(false);
            input.AddComponent<InputManagerRPG>().m_movementJoystick = input.AddComponent<Joystick>();
            input.SetActive(true);
        }

        /// <summary>Runs frames until the condition holds, and fails if it never does.</summary>
        public static void Until(Func<bool> condition, int maxFrames = 3000)
        {
            Assert.True(StandInDriver.RunUntil(condition, maxFrames));
        }
    }
}
