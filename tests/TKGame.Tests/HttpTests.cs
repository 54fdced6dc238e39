/*
 * Runs the game's HTTP message path against an HttpListener on a free loopback port. Each test
 * sets m_answer, then sends a request through TKMsgHandler or its own TKWebRequest. The background
 * Serve thread records the path and form of every request and writes back the answer the test
 * chose. The constructor points both TKMsgConstant.HttpLoginServer and GameDataCenter's current
 * web server at the listener, so every page the game asks for lands there. Tests then wait with
 * TestGame.Until for what the main-thread handlers leave in GameDataCenter or on screen, and read
 * m_requests under its lock because Serve appends to it from another thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using LitJson;
using TKData;
using TKMsg;
using TKNetwork;
using UnityEngine;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// Requests sent through TKMsgHandler to a loopback server of the test, whose answers the test
    /// writes, and handed back to the main thread by GameHttpResponseManger.
    /// </summary>
    public class HttpTests : IDisposable
    {
        /// <summary>
        /// Closed in Dispose, which makes the blocked GetContext in Serve throw, and that ends the
        /// serving thread.
        /// </summary>
        readonly HttpListener m_listener = new HttpListener();
        /// <summary>
        /// Each entry is the request's absolute path, then "?", then the raw form body, so
        /// "/mail.php?act=ReadMail&amp;mailId=7&amp;phpl=en" holds page and form together. Serve
        /// writes it and tests read it, so every access takes its lock.
        /// </summary>
        readonly List<string> m_requests = new List<string>();
        /// <summary>The answer to the n-th request (from 0); null leaves it unanswered, so it times out.</summary>
        Func<int, string> m_answer;

        public HttpTests()
        {
            TestGame.Start();
            StandInDriver.LoadScene("GameStartMenu");
            Singleton<TKLocalization>.Instance.SetLanguage("en");

            // TestGame.FreePort supplies the port. The trailing slash is required by HttpListener
            // prefixes and lets page names be appended directly.
            string server = "http://127.0.0.1:" + TestGame.FreePort() + "/";
            m_listener.Prefixes.Add(server);
            m_listener.Start();
            TKMsgConstant.HttpLoginServer = server;
            GameDataCenter.Instance.CurWebServer = server;
            // A background thread, so a Serve loop still blocked in GetContext does not keep the
            // process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        void Serve()
        {
            // Closing the listener makes GetContext throw one of the two exceptions caught below,
            // which leaves the loop without a failure.
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = m_listener.GetContext();
                    // The whole form is read before answering. The index n, taken under the lock,
                    // is this request's place in arrival order from 0, and m_answer uses it to
                    // answer some tries and not others.
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    int n;
                    lock (m_requests)
                    {
                        m_requests.Add(ctx.Request.Url.AbsolutePath + "?" + body);
                        n = m_requests.Count - 1;
                    }
                    // m_answer is read here on the serving thread, so a test must set it before
                    // its first request goes out.
                    string answer = m_answer(n);
                    if (answer == null)
                    {
                        // The response is neither written nor closed, so the client gets no answer
                        // and runs into its own timeout.
                        continue;
                    }
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }

        int RequestCount
        {
            get { lock (m_requests) return m_requests.Count; }
        }

        static UILabel Label(UIControlName screen, string child)
        {
            // Finds the screen's root through the UI manager, then searches its whole subtree by
            // name, so the label may sit at any depth.
            Transform root = Singleton<GameUIControlManager>.Instance.GetUIControl<GameUIControlBase>(screen).transform;
            return QuickTool.FindChildRecursively(root, child).GetComponent<UILabel>();
        }

        [Fact]
        public void RequestSendsItsFormAndItsHandlerRunsOnTheMainThreadWithTheParsedAnswer()
        {
            // Both requests get this same answer; only the announcement request has a handler that
            // reads it.
            m_answer = n => "{\"status\":0,\"data\":{\"_currTime\":1700000000,\"announcement\":\"Server opens at 9\"}}";
            int mainThread = Thread.CurrentThread.ManagedThreadId;
            var seen = new List<string>();
            // Records three things: whether the handler runs on the test's thread, the
            // announcement already stored in GameDataCenter, and the one in the handler's data.
            // The expected "True Server opens at 9 Server opens at 9" shows the data center is
            // filled before this handler runs.
            GameHttpResponseManger.HttpResponseNofity onAnnouncement = data =>
                seen.Add((Thread.CurrentThread.ManagedThreadId == mainThread) + " " + GameDataCenter.Instance.AnnouncementStr + " " + data["announcement"]);
            GameHttpResponseManger.HttpResponseNofity onEvery = data => seen.Add("every");
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetAnnouncement, onAnnouncement);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.Every, onEvery);
            // The finally block removes both handlers even when the wait fails, so they are not
            // left mapped in GameHttpResponseManger.
            try
            {
                TKMsgManager.MsgHandler.ClientReq_ReadMail(7);
                TKMsgManager.MsgHandler.ClientReq_GetAnnouncement();
                // Three entries are expected: "every" for the mail answer, then, for the
                // announcement answer, its own handler followed by "every". That is the order the
                // second assertion checks.
                TestGame.Until(() => seen.Count == 3);
            }
            finally
            {
                Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetAnnouncement, onAnnouncement);
                Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.Every, onEvery);
            }
            // Each form ends in phpl=en, which comes from the language set in the constructor.
            Assert.Equal(new[] { "/mail.php?act=ReadMail&mailId=7&phpl=en", "/comment.php?act=GetAnnouncement&phpl=en" }, m_requests);
            Assert.Equal(new[] { "every", "True Server opens at 9 Server opens at 9", "every" }, seen);
        }

        [Fact]
        public void AnswerThatComesAfterTheProgramStartedAgainStaysWithTheRunThatAsked()
        {
            // In one test process the last run's web thread lives on, and answers once the next run has started.
            using (ManualResetEventSlim restarted = new ManualResetEventSlim(), answered = new ManualResetEventSlim())
            {
                // The serving thread blocks in restarted.Wait until StartProgram has run, so the
                // answer arrives only after the new run exists.
                m_answer = n => { restarted.Wait(); return "{\"status\":0,\"data\":{\"announcement\":\"last run\"}}"; };
                TKWebRequest lastRun = TKNetworkManager.Instance.WebRequest;
                // Keeps the old run's every-answer hook and wraps it, so answered is set only once
                // that run has processed the late answer.
                Action<JsonData> every = lastRun.ProcessResponseEvery;
                lastRun.ProcessResponseEvery = data => { every(data); answered.Set(); };
                TKMsgManager.MsgHandler.ClientReq_GetAnnouncement();
                // Waiting until the listener has the request proves the old run sent it before the
                // restart.
                TestGame.Until(() => RequestCount == 1);

                TestGame.StartProgram();
                restarted.Set();
                Assert.True(answered.Wait(5000));
                // A few frames give the new run the chance to take up anything handed to it; its
                // AnnouncementStr must not become the old run's text.
                StandInDriver.Frames(3);
                Assert.NotEqual("last run", GameDataCenter.Instance.AnnouncementStr);
            }
        }

        [Fact]
        public void WebRequestWithNoHandlersAttachedRetriesItsOwnFailedSendAndReadsAnAnswer()
        {
            m_answer = n => "{\"status\":0,\"data\":{\"announcement\":\"plain\"}}";
            // A web request of its own, the only one on a new queue; no frame runs, so the game makes no other.
            TestGame.DropSingletons();
            TKWebRequest web = new TKWebRequest();
            // Nothing listens on this second free port, so connecting to it fails.
            string closed = "http://127.0.0.1:" + TestGame.FreePort() + "/";
            var answers = new List<string>();

            // A send on this thread to a closed port fails; its retry goes to the queue, not an earlier request.
            web.SendWebRequsetSync(closed, new System.Text.StringBuilder("act=Login"), data => answers.Add("closed"));
            // A session request whose answer sets no cookie still reaches its callback.
            web.SendWebRequsetAsyn(TKMsgConstant.HttpLoginServer + TKMsgConstant.Page_login, new System.Text.StringBuilder("act=Login"),
                data => answers.Add((string)data["announcement"]), true);
            // Only one answer arrives within ten seconds, and the next assertion shows it is the
            // session request's; the closed-port callback added nothing.
            Assert.True(SpinWait.SpinUntil(() => answers.Count == 1, 10000));
            Assert.Equal(new[] { "plain" }, answers);

            // With no every-answer hook, a good answer is not reported as an error.
            var codes = new List<NetWebRequestCode>();
            // WebRequestNotify receives the request's progress codes in the order they occur.
            web.WebRequestNotify = codes.Add;
            web.SendWebRequsetAsyn(TKMsgConstant.HttpLoginServer + TKMsgConstant.Page_login, new System.Text.StringBuilder("act=Login"), data => { });
            Assert.True(SpinWait.SpinUntil(() => codes.Contains(NetWebRequestCode.end), 10000));
            Assert.Equal(new[] { NetWebRequestCode.start, NetWebRequestCode.end }, codes);
            // The listener saw exactly the two async requests; the closed-port attempts never
            // reach it.
            Assert.Equal(2, RequestCount);
        }

        [Fact]
        public void ErrorStatusShowsTheServersMessageInTheMessageBox()
        {
            m_answer = n => "{\"status\":3,\"msg\":\"Not enough diamonds\"}";
            TKMsgManager.MsgHandler.ClientReq_GetShop();
            // Status 3 with a msg field is the error case; the box shows msg word for word.
            TestGame.Until(() => TestGame.Shown(UIControlName.UI_MessageBox));
            Assert.Equal("Not enough diamonds", Label(UIControlName.UI_MessageBox, "Label_Message").text);
        }

        [Fact]
        public void FailedRequestOffersRetryWhichSendsItAgain()
        {
            // The first try and TKWebRequest's own retry both time out (5 s each); the player's retry
            // is answered.
            m_answer = n => n < 2 ? null : "{\"status\":0,\"data\":{\"announcement\":\"back\"}}";
            TKMsgManager.MsgHandler.ClientReq_GetAnnouncement();
            // Two 5-second timeouts take up to ten seconds, so this wait gets a 10000 ms limit.
            TestGame.Until(() => TestGame.Shown(UIControlName.UI_Http_Retry_Root), 10000);
            // The two tries got n = 0 and n = 1, which m_answer leaves unanswered.
            Assert.Equal(2, RequestCount);
            // The waiting screen is already gone while the retry screen is up.
            Assert.False(TestGame.Shown(UIControlName.UI_Waiting));

            Transform retry = Singleton<GameUIControlManager>.Instance.GetUIControl<HttpRetryControl>(UIControlName.UI_Http_Retry_Root).transform;
            // The button is pressed by sending it OnClick, the same message a click delivers.
            QuickTool.FindChildRecursively(retry, "Btn_Retry").SendMessage("OnClick");
            TestGame.Until(() => GameDataCenter.Instance.AnnouncementStr == "back");
            // The player's retry is request n = 2, which m_answer answers with "back".
            Assert.Equal(3, RequestCount);
            Assert.False(TestGame.Shown(UIControlName.UI_Http_Retry_Root));
        }
    }
}
