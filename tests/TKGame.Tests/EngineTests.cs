using System;
using System.Collections;
using System.IO;
using TKBaseValue;
using UnityEngine;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// The game's base classes run through the engine stand-in: singletons, messages, sorted maps and
    /// the timers and actions ticked by UpdateDelegateManager each frame; a flock and the orbit camera run by frames.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// An empty subclass, so the test exercises MonoSingleton on its own.
        /// </summary>
        public class TestSingleton : MonoSingleton<TestSingleton> { }

        /// <summary>Ticks UpdateDelegateManager from a script's Update, as the game's bootstrap does.</summary>
        public class UpdateTicker : MonoBehaviour
        {
            void Update() { Singleton<UpdateDelegateManager>.Instance.Update(); }
        }

        static void StartTicking()
        {
            TestGame.Start();
            new GameObject("Ticker").AddComponent<UpdateTicker>();
        }

        static string CaptureOutput(Action action)
        {
            TextWriter old = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            // Console.Out is put back in finally so a throwing action does not leave later output
            // redirected. Debug writes through Console, so its lines land in the writer.
            try { action(); }
            finally { Console.SetOut(old); }
            return writer.ToString();
        }

        [Fact]
        public void MonoSingletonCreatesOneObjectFindsItAgainAndGoesAtQuit()
        {
            TestGame.Start();
            TestSingleton created = MonoSingleton<TestSingleton>.Instance;
            Assert.Same(created, MonoSingleton<TestSingleton>.Instance);
            // The singleton's object is named after the type's full name, as ToString gives it.
            Assert.Same(created.gameObject, GameObject.Find(typeof(TestSingleton).ToString()));

            // Once destroyed, Instance finds a scene object that has the component instead of creating one.
            UnityEngine.Object.Destroy(created.gameObject);
            // The destroy takes effect only once a frame runs.
            StandInDriver.Frame();
            // created still refers to the component, so this relies on == reporting a destroyed
            // object as null.
            Assert.True(created == null);
            TestSingleton existing = new GameObject("Existing").AddComponent<TestSingleton>();
            Assert.Same(existing, MonoSingleton<TestSingleton>.Instance);

            // Quit sets the driver's flag and, as the last assert shows, also destroys the
            // singleton.
            Application.Quit();
            Assert.True(StandInDriver.QuitRequested);
            Assert.True(existing == null);
        }

        [Fact]
        public void MsgHandlerDispatchesThroughTheComponentAndWarnsOnUnknownIds()
        {
            TestGame.Start();
            var handler = new MsgHandler();
            object[] received = null;
            handler.RegisterAction(1, args => received = new object[] { "first" });
            // A second registration for id 1 replaces the first, so the received args are 42
            // rather than "first".
            handler.RegisterAction(1, args => received = args);
            var go = new GameObject("Handler");
            go.AddComponent<MsgHandlerBhv>().Sethandler(handler);

            go.GetComponent<IMsgHandler>().ProcessMsg(1, new object[] { 42 });
            Assert.Equal(new object[] { 42 }, received);

            received = null;
            // Id 2 has no action, so nothing runs and a warning naming the id is logged.
            string log = CaptureOutput(() => go.GetComponent<IMsgHandler>().ProcessMsg(2));
            Assert.Null(received);
            Assert.Contains("action missing. id: 2", log);
        }

        class ByValue : IComparer
        {
            public int Compare(object a, object b) { return ((int)a).CompareTo((int)b); }
        }

        [Fact]
        public void MapArrayKeepsItsListSortedByTheComparer()
        {
            TestGame.Start();
            // The comparer orders the list by value, not by key.
            var map = new MapArray<string, int> { m_pCompareDelaget = new ByValue() };
            map.Add("c", 30);
            map.Add("a", 10);
            map.Add("b", 20);
            // Adding an existing key changes nothing: the list keeps 10 and GetValue("a") stays
            // 10.
            map.Add("a", 99);
            Assert.Equal(new object[] { 10, 20, 30 }, map.ListValue.ToArray());
            Assert.Equal(10, map.GetValue("a"));

            // ChangeValue re-sorts, moving a's new value of 40 to the end.
            map.ChangeValue("a", 40);
            Assert.Equal(new object[] { 20, 30, 40 }, map.ListValue.ToArray());
            map.Remove("b");
            Assert.Equal(2, map.Count);

            // With 2 entries, index 2 is out of range, so ValueIndex returns null and logs the
            // range.
            string log = CaptureOutput(() => Assert.Null(map.ValueIndex(2)));
            Assert.Contains("idx:2 is out range[2]", log);
        }

        [Fact]
        public void TimerFiresAfterItsIntervalForEachLoopAndHoldsWhilePaused()
        {
            StartTicking();
            int fired = 0;
            // The timer has an interval of 0.09 s and two loops. Frames are 1/30 s long, so two
            // frames pass 0.067 s and three pass 0.1 s, which fires the first loop.
            var timer = new TKTimer(0.09f, () => fired++, 2);
            timer.Start();

            StandInDriver.Frames(2);
            Assert.Equal(0, fired);
            StandInDriver.Frame();
            Assert.Equal(1, fired);
            Assert.Equal(TKTimerState.Active, timer.State);

            // While paused for 5 frames the timer does not count. Three more frames after Resume
            // fire the second and last loop.
            timer.Pause();
            StandInDriver.Frames(5);
            Assert.Equal(1, fired);
            timer.Resume();
            StandInDriver.Frames(3);
            Assert.Equal(2, fired);
            Assert.Equal(TKTimerState.Stop, timer.State);

            // A stopped timer never fires again.
            StandInDriver.Frames(5);
            Assert.Equal(2, fired);
        }

        [Fact]
        public void AFlockSpawnedByItsControllerSteersItsMembers()
        {
            TestGame.Start();
            GameObject bird = new GameObject("Bird");
            bird.AddComponent<Rigidbody>();
            // The prefab's own Flock and FlockController are disabled so the template object
            // neither steers nor spawns on its own.
            bird.AddComponent<Flock>().enabled = false;
            bird.AddComponent<FlockController>().enabled = false;
            FlockController flock = new GameObject("Flock").AddComponent<FlockController>();
            flock.prefab = bird;
            flock.flockSize = 3;

            // Init spawns flockSize members from the prefab, and two frames let them steer.
            flock.Init();
            StandInDriver.Frames(2);
            foreach (GameObject member in flock.flockList)
                Assert.InRange(member.rigidbody.velocity.magnitude, flock.minVelocity - 0.01f, flock.maxVelocity + 0.01f);
        }

        [Fact]
        public void ACameraDragTurnsByThePointersMoveSinceItsOwnPress()
        {
            TestGame.Start();
            GameObject h = new GameObject("Camera_H");
            GameObject v = TestGame.Node(h, "Camera_V", Vector3.zero);
            CameraLookAtControl look = TestGame.Node(v, "SceneCamera", Vector3.zero).AddComponent<CameraLookAtControl>();
            look.m_horizontalRoot = h.transform;
            look.m_verticalRoot = v.transform;
            look.m_maxVerticalAngle = 40;
            // Equal min and max z leave no room to zoom, so only the turn is measured.
            look.m_minZ = look.m_maxZ = -8;
            look.m_mouseSensitivity = 1;

            // A drag of 30 pixels to the right, then the button is let go.
            StandInDriver.MovePointer(100, 100);
            StandInDriver.HoldKey(KeyCode.Mouse0, true);
            StandInDriver.Frame();
            StandInDriver.MovePointer(130, 100);
            StandInDriver.Frame();
            float turned = h.transform.localEulerAngles.y;
            // 30 pixels × sensitivity 1 × deltaTime 1/30 gives a turn of 1 degree.
            Assert.Equal(30 * Time.deltaTime, turned, 3);
            StandInDriver.HoldKey(KeyCode.Mouse0, false);
            StandInDriver.Frame();

            // The pointer moves away with the button up; the next press starts a new drag there.
            StandInDriver.MovePointer(600, 100);
            StandInDriver.HoldKey(KeyCode.Mouse0, true);
            StandInDriver.Frame();
            // The 500-pixel jump while the button was up adds no turn, because the drag is
            // measured from the new press.
            Assert.Equal(turned, h.transform.localEulerAngles.y, 3);
        }

        [Fact]
        public void ActionManagerRunsNextFrameDelayedAndCheckedActions()
        {
            StartTicking();
            var order = new System.Collections.Generic.List<string>();
            bool ready = false;
            // The manager is shared across tests, so leftover actions are cleared first.
            TKActionManager.Instance.Clear();
            TKActionManager.Instance.AddAction(() => order.Add("next"));
            TKActionManager.Instance.AddAction(() => order.Add("delay"), 0.05f);
            TKActionManager.Instance.AddAction(() => order.Add("check"), () => ready);

            // The plain action runs on the first frame. The 0.05 s one shows only on the third
            // frame, after 0.1 s of 1/30 s frames.
            StandInDriver.Frame();
            Assert.Equal(new[] { "next" }, order);
            StandInDriver.Frame();
            Assert.Equal(new[] { "next" }, order);
            StandInDriver.Frame();
            Assert.Equal(new[] { "next", "delay" }, order);

            ready = true;
            // Once its check holds, the checked action runs within two frames.
            StandInDriver.Frames(2);
            Assert.Equal(new[] { "next", "delay", "check" }, order);
        }
    }
}
