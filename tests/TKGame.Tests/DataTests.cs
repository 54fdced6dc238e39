/*
 * Runs the game's HTTP path end to end against a local server. The constructor starts the game,
 * opens an HttpListener on a free loopback port and serves it from a background thread, then
 * points the login and web server URLs at it and logs in. Each test sets the data for an act with
 * Answer, sends a request through TKMsgManager.MsgHandler and pumps GameHttpResponseManger until
 * the game data shows the change. It then checks that data and, through FormOf, the form the
 * client posted. The answers and the recorded forms are shared between the server thread and the
 * test thread, so both are touched only under the lock on m_forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;
using TKData;
using TKMsg;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// The server's answers read into GameDataCenter as they arrive: TKMsgHandler posts, a loopback
    /// listener answers with the data each test writes, and GameHttpResponseManger hands the answer
    /// to the parsers and the sections' handlers on this thread.
    /// </summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// Closed by Dispose, which ends the serving thread's loop.
        /// </summary>
        readonly HttpListener m_listener = new HttpListener();
        /// <summary>
        /// Every request body in arrival order, so FormOf can find the latest form of an act.
        /// </summary>
        readonly List<string> m_forms = new List<string>();
        /// <summary>
        /// The data to answer with, keyed by act; Answer sets it and Serve reads it.
        /// </summary>
        readonly Dictionary<string, string> m_answers = new Dictionary<string, string>();

        /// <summary>
        /// The userInfo row of the login answer; the tests read uid 42 and defaultusertankid 11
        /// back out of the game data.
        /// </summary>
        const string UserInfo = "{\"uid\":42,\"nickname\":\"Ann\",\"level\":3,\"exp\":10,\"honorpoint\":0,\"techexp\":0,"
            + "\"lastlogin\":\"2\",\"lastloginip\":\"\",\"regtime\":\"1\",\"regip\":\"\",\"ppid\":\"\",\"udid\":\"\",\"macaddr\":\"\","
            + "\"idfa\":\"\",\"imei\":\"\",\"devicetoken\":\"\",\"platform\":\"\",\"language\":\"en\",\"gas\":5,\"steel\":5,\"shell\":5,"
            + "\"defaultusertankid\":11,\"allcash\":0,\"freecash\":0,\"guidStepid\":0,\"guidStepStatus\":0,\"battletutorial\":1,\"honorlevel\":0}";

        /// <summary>
        /// One entry of a userTankList or _dataTank map, keyed by the tank's id as a string. For
        /// example, Tank(11) gives "11":{"usertankid":11,...}.
        /// </summary>
        static string Tank(int id)
        {
            return "\"" + id + "\":{\"usertankid\":" + id + ",\"uid\":42,\"tankid\":1,\"job_leader\":0,\"job_gunner\":0,\"job_operator\":0,"
                + "\"job_reloader\":0,\"cannon_equipid\":0,\"turret_equipid\":0,\"armor_equipid\":0,\"track_equipid\":0,"
                + "\"feeder_equipid\":0,\"engine_equipid\":0,\"combat\":100}";
        }

        /// <summary>
        /// One section row. The star count feeds the chapter's total, and the map name is Terrain_0
        /// followed by the id, so Section(1, 1) has mapname Terrain_01.
        /// </summary>
        static string Section(int id, int star)
        {
            return "{\"chapterid\":0,\"sectionid\":" + id + ",\"sectionname\":\"s\",\"sectiondesc\":\"d\",\"maxstar\":3,\"groupid\":1,"
                + "\"star\":" + star + ",\"mapname\":\"Terrain_0" + id + "\",\"sectionurl\":\"u\",\"sectiontype\":0}";
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh listener and
        /// starts from a completed login.
        /// </summary>
        public DataTests()
        {
            TestGame.Start();
            string url = "http://127.0.0.1:" + TestGame.FreePort() + "/";
            m_listener.Prefixes.Add(url);
            m_listener.Start();
            // Made a background thread so a thread still blocked in GetContext does not keep the
            // test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
            // Both URLs point at the listener before Login sends its first request.
            TKMsgConstant.HttpLoginServer = url;
            GameDataCenter.Instance.CurWebServer = url;
            Login();
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        void Serve()
        {
            // Answers one request at a time until the listener stops or GetContext throws an
            // HttpListenerException, which ends the thread.
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_listener.GetContext(); }
                catch (HttpListenerException) { return; }
                string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                // The form is expected to begin with act=. For act=BuyGoods&goodsid=2, the first
                // piece is act=BuyGoods and the act is BuyGoods.
                string act = form.Split('&')[0].Substring("act=".Length);
                string data;
                lock (m_forms)
                {
                    m_forms.Add(form);
                    // An act with no answer set gets an empty object as its data.
                    data = m_answers.ContainsKey(act) ? m_answers[act] : "{}";
                }
                // Every answer comes back with status 0 and the data wrapped in the data field.
                byte[] body = Encoding.UTF8.GetBytes("{\"status\":0,\"data\":" + data + "}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        void Answer(string act, string data)
        {
            lock (m_forms)
                m_answers[act] = data;
        }

        /// <summary>Runs the main thread's share until <paramref name="done"/> holds.</summary>
        static void Pump(Func<bool> done)
        {
            // At most 500 rounds of 10 ms, about five seconds, each letting the response manager
            // handle whatever has arrived. The final assert fails the test if the condition never
            // held.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Thread.Sleep(10);
                GameHttpResponseManger.Instance.Update();
            }
            Assert.True(done());
        }

        /// <summary>
        /// The &amp; after the act keeps one act from matching a longer act that starts with its
        /// name. Gives null when no such form was posted.
        /// </summary>
        string FormOf(string act)
        {
            lock (m_forms)
                return m_forms.FindLast(f => f.StartsWith("act=" + act + "&"));
        }

        /// <summary>The SppLogin answer that each test starts from: tank 11, items 1 and 2.</summary>
        void Login()
        {
            // Two sections in chapter 0: section 0 with 3 stars and section 1 with 1 star.
            // clientData is a JSON string holding NewParts [3] and PVPEndStamp 7.
            Answer("SppLogin", "{\"_currTime\":1000,\"userInfo\":" + UserInfo + ",\"userTankList\":{" + Tank(11) + "},"
                + "\"itemList\":{\"1\":5,\"2\":3},\"chipList\":{},\"equipList\":{},\"taskList\":[],\"cfgTaskTime\":{},"
                + "\"sectionList\":[" + Section(0, 3) + "," + Section(1, 1) + "],"
                + "\"chapterList\":[{\"chapterid\":0,\"mapid\":2,\"usersectionids\":[0,1],\"chaptername\":\"c\",\"count\":2,"
                + "\"unlockstar\":0,\"chapterrewards\":\"\",\"maxstar\":6,\"subhead\":\"\",\"subtitle\":\"\"}],"
                + "\"currentSection\":{\"currentsectionid\":1,\"maxsectionid\":1},"
                + "\"signIn\":{\"1\":{\"status\":2,\"rewardid\":1},\"2\":{\"status\":1,\"rewardid\":2}},"
                + "\"clientData\":\"{\\\"NewParts\\\":\\\"[3]\\\",\\\"NewTanks\\\":\\\"[]\\\",\\\"PVPEndStamp\\\":7}\"}");
            bool done = false;
            // Registered before the request and removed after it, so only this login's answer sets
            // done.
            GameHttpResponseManger.HttpResponseNofity handler = d => done = true;
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.SppLogin, handler);
            TKMsgManager.MsgHandler.ClientReq_SppLogin();
            Pump(() => done);
            GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.SppLogin, handler);
        }

        [Fact]
        public void SppLoginAnswerFillsTheGameData()
        {
            GameDataCenter dc = GameDataCenter.Instance;
            Assert.Equal(42, dc.UserInfo.UID);
            Assert.Equal(1000, dc.ServerTime.m_currentTimer);
            Assert.Equal(new[] { 0, 1 }, new List<int>(dc.UserSectionlist.MapValue.Keys));
            // 3 stars from section 0 plus 1 from section 1.
            Assert.Equal(4, dc.UserChapterlist.GetValue(0).TotalStar);
            // currentsectionid is 1, so this reads section 1's map name.
            Assert.Equal("Terrain_01", dc.UserSectionlist.GetValue(dc.CurrentSection.currentsectionid).mapname);
            // Day 2 of signIn carries status 1 in the answer.
            Assert.Equal((int)DayStatus.canTodo, dc.SignIn.DataHandler.GetValue(2).status);
            Assert.Equal(new List<int> { 3 }, dc.NewParts);
            Assert.Equal(7, dc.PVPEndTimeStamp);
            // Taken from defaultusertankid in userInfo.
            Assert.Equal(11, dc.UserAccountInfo.DataHandler.DefaultTankUniqueID);
        }

        [Fact]
        public void AnAnswerUpdatesItemsAddsNewTanksAndKeepsItsReward()
        {
            GameDataCenter dc = GameDataCenter.Instance;
            // Cleared first so tank 12 is the only new tank the answer can add.
            dc.NewTanks.Clear();
            // Item 2's count before the purchase, to show that the reward does not add to it.
            int item2 = dc.UserItems.DataHandler.GetValue(2).num;
            // In this answer, item 1 goes to 0, tank 12 is added, and the reward lists 4 of item 2
            // and 30 exp.
            Answer("BuyGoods", "{\"_currTime\":1005,\"_dataItem\":{\"1\":0},\"_dataTank\":{" + Tank(12) + "},"
                + "\"_dataReward\":[{\"type\":" + (int)ItemType.item + ",\"id\":2,\"num\":4},{\"type\":" + (int)ItemType.Exp + ",\"id\":0,\"num\":30}]}");
            TKMsgManager.MsgHandler.ClientReq_BuyGoods(2, ShopBuyPriceType.none, 4);
            // Tank 12 appearing shows the whole answer has been handled.
            Pump(() => dc.UserTanks.DataHandler.MapValue.ContainsKey(12));

            // ShopBuyPriceType.none is sent as -1, and the form goes on with a phpl field.
            Assert.StartsWith("act=BuyGoods&goodsid=2&priceType=-1&num=4&phpl=", FormOf("BuyGoods"));
            // The item list of the answer holds only the changed counts: item 1, spent to 0, is gone, item 2 is kept.
            Assert.Equal(new[] { 2 }, new List<int>(dc.UserItems.DataHandler.MapValue.Keys));
            // Still the count from before, because the 4 of item 2 in _dataReward are kept as
            // reward and not added to the items.
            Assert.Equal(item2, dc.UserItems.DataHandler.GetValue(2).num);
            // Tank 12 was not there before: it is marked new and the mark is stored on the server.
            Assert.Equal(new List<int> { 12 }, dc.NewTanks);
            // The client data is posted as a separate request after the answer, so it needs its
            // own pump.
            Pump(() => FormOf("SetUserClientData") != null);
            // The form value is URL-escaped, so the expected fragment is escaped the same way.
            Assert.Contains(Uri.EscapeDataString("\"NewTanks\":\"[12]\""), FormOf("SetUserClientData"));
            Assert.Equal(30, dc.Reward.GetRewardByType(ItemType.Exp).num);
            // The answer's _currTime updates the server clock.
            Assert.Equal(1005, dc.ServerTime.m_currentTimer);
        }

        [Fact]
        public void ListsOfAnAnswerReplaceTheirMembers()
        {
            GameDataCenter dc = GameDataCenter.Instance;
            string mail = "{\"mailid\":5,\"title\":\"t\",\"content\":\"c\",\"sender\":\"s\",\"sendtime\":86400,\"type\":1,\"rewardids\":[1,2]}";
            // Two mails, 5 and 6, alike except for the id.
            Answer("GetMailList", "{\"mailList\":[" + mail + "," + mail.Replace("\"mailid\":5", "\"mailid\":6") + "]}");
            TKMsgManager.MsgHandler.ClientReq_GetMailList();
            Pump(() => dc.MailList.Count == 2);
            // A sendtime of 86400 seconds from the Unix epoch is one day, so SendTime holds the
            // ticks of 2 January 1970.
            Assert.Equal(new DateTime(1970, 1, 2), new DateTime(dc.MailList[0].SendTime));

            // Claiming mail 5 answers with the mails left; the prize screen hears it as GetActiveStatus.
            Answer("GetPrizeReward", "{\"mailList\":[" + mail.Replace("\"mailid\":5", "\"mailid\":6") + "],\"_dataReward\":[]}");
            TKMsgManager.MsgHandler.ClientReq_GetPrizeReward(5);
            Pump(() => dc.MailList.Count == 1);
            Assert.Equal(6, dc.MailList[0].MailId);
            // The empty _dataReward leaves the reward list empty.
            Assert.Empty(dc.Reward.RewardList);

            // Servers are keyed by the ServerId the login screen looks them up by.
            string server = "{\"ServerId\":1,\"ServerName\":\"a\",\"ServerStatus\":1,\"ServerUrl\":\"http://127.0.0.1/\",\"PVPHost\":\"127.0.0.1\",\"PVPPort\":9}";
            // The Replace turns both ServerId 1 and ServerStatus 1 into 4, giving a second server
            // with id 4.
            Answer("serverlist", "{\"serverList\":[" + server + "," + server.Replace(":1,", ":4,") + "],\"DefaultServerId\":1,\"LastServerId\":4}");
            TKMsgManager.MsgHandler.ClientReq_serverlist();
            Pump(() => dc.ServerList.Count == 2);
            Assert.Equal(new[] { 1, 4 }, new List<int>(dc.ServerList.Keys));
            Assert.Equal(4, dc.LastServerId);
        }

        [Fact]
        public void AMissingRequiredKeyFailsTheAnswer()
        {
            GameDataCenter dc = GameDataCenter.Instance;
            bool heard = false;
            GameHttpResponseManger.HttpResponseNofity handler = d => heard = true;
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetExpeditionList, handler);
            try
            {
                // A row without "EndTime": the parse throws as UserAccount.ReadFromJson does, and no
                // screen hears the answer.
                GameHttpResponseManger.Instance.Dispatch(TKMsgHandler.ResponseID.GetExpeditionList,
                    JsonMapper.ToObject("{\"expeditionList\":[{\"expeditionid\":1,\"status\":0}]}"), TKDataAnswer.Read);
                Assert.Throws<KeyNotFoundException>(() => GameHttpResponseManger.Instance.Update());
                Assert.False(heard);

                // The sections' own parsers fail the same way on an SppLogin answer without their keys.
                GameHttpResponseManger.Instance.Dispatch(TKMsgHandler.ResponseID.SppLogin,
                    JsonMapper.ToObject("{\"userInfo\":{\"uid\":1}}"), TKDataAnswer.Read);
                Assert.Throws<KeyNotFoundException>(() => GameHttpResponseManger.Instance.Update());
            }
            finally
            {
                // Removed in finally so a failed assert does not leave the handler registered for
                // other tests.
                GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.GetExpeditionList, handler);
            }
        }
    }
}
