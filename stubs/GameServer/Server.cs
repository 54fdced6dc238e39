// Stands in for the game's server (not rebuilt): HTTP transport, sessions, the CDN and act routing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// The stand-in game server: one HttpListener on 127.0.0.1 serving the pages of TKMsgConstant
    /// (one handler per act) and /cdn/&lt;file&gt; from the Data/ folder. Tests start it in process.
    /// </summary>
    public partial class Server
    {
        /// <summary>A refused request: answered as {"status":N,"msg":...}.</summary>
        class Refused : Exception
        {
            public int Status;
            public Refused(int status, string msg) : base(msg) { Status = status; }
        }

        /// <summary>One request: its form fields, the caller's account and the session it opens.</summary>
        class Call
        {
            public Dictionary<string, string> Form;
            public Account Acc;
            public int Now;
            /// <summary>The listed game server the request was sent to; 0 for the login server.</summary>
            public int Server;
            public string NewSid;

            public string Str(string key)
            {
                string v;
                if (!Form.TryGetValue(key, out v)) throw new Refused(3, "missing parameter " + key);
                return v;
            }

            public int Int(string key)
            {
                int v;
                if (!int.TryParse(Str(key), out v)) throw new Refused(3, "parameter " + key + " is not a number");
                return v;
            }
        }

        struct Act
        {
            public string Page;
            public Func<Call, JsonData> Run;
            public bool Open;
            public bool Bare;
        }

        static readonly string[] s_pages = { "spp", "login", "user", "tank", "pve", "section", "battlefight", "warehouse",
            "enhance", "comment", "shop", "task", "rank", "mail", "pvprpc", "tech", "friend" };

        readonly Dictionary<string, Act> m_acts = new Dictionary<string, Act>();
        readonly Dictionary<string, Account> m_sessions = new Dictionary<string, Account>();
        readonly List<Account> m_accounts = new List<Account>();
        readonly object m_lock = new object();
        readonly string m_secret = Guid.NewGuid().ToString("N");
        readonly Tables m_tables;
        HttpListener m_listener;
        Thread m_thread;
        int m_port;

        /// <summary>The folder served under /cdn/ whose static_en.json holds the tables.</summary>
        public string DataDir { get; private set; }

        /// <summary>dataDir null: the Data/ folder beside TKGame.sln, found upward from here.</summary>
        public Server(string dataDir = null)
        {
            DataDir = Path.GetFullPath(dataDir ?? FindDataDir());
            m_tables = new Tables(DataDir);
            DefineActs();
        }

        /// <summary>The Data/ folder of the project: walks up from the program and the working folder to TKGame.sln.</summary>
        public static string FindDataDir()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "TKGame.sln"))) return Path.Combine(d.FullName, "Data");
                }
            }
            throw new DirectoryNotFoundException("TKGame.sln not found above " + AppContext.BaseDirectory);
        }

        /// <summary>
        /// Listens on 127.0.0.1:port, and for battles on port+1, and returns the port bound; port 0
        /// picks a free pair, trying again where another program took port+1 meanwhile.
        /// </summary>
        public int Start(int port)
        {
            for (int tries = 0; ; tries++)
            {
                m_port = port;
                if (port == 0)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    m_port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                m_listener = new HttpListener();
                m_listener.Prefixes.Add("http://127.0.0.1:" + m_port + "/");
                try
                {
                    m_listener.Start();
                    StartBattle(m_port + 1);
                    break;
                }
                catch (Exception) when (port == 0 && tries < 20)
                {
                    m_listener.Close();
                }
            }
            m_thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            m_thread.Start();
            return m_port;
        }

        public void Stop()
        {
            if (m_listener == null) return;
            m_listener.Close();
            m_thread.Join();
            StopBattle();
            m_listener = null;
        }

        void Loop()
        {
            HttpListener listener = m_listener;
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                // A listed game server's pages are under its id: /2/user.php is user.php on server 2.
                int server, slash = path.IndexOf('/');
                if (slash > 0 && int.TryParse(path.Substring(0, slash), out server)) path = path.Substring(slash + 1);
                else server = 0;
                if (path.StartsWith("cdn/")) ServeFile(ctx, Uri.UnescapeDataString(path.Substring(4)));
                else if (path.EndsWith(".php") && Array.IndexOf(s_pages, path.Substring(0, path.Length - 4)) >= 0)
                    ServePage(ctx, path.Substring(0, path.Length - 4), server);
                else ctx.Response.StatusCode = 404;
            }
            catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException)
            {
                // Stopped, or the client gone, while answering: there is no one left to answer.
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e);
                ctx.Response.StatusCode = 500;
            }
            finally
            {
                ctx.Response.Close();
            }
        }

        void ServeFile(HttpListenerContext ctx, string name)
        {
            string file = Path.Combine(DataDir, name);
            if (name != Path.GetFileName(name) || !File.Exists(file)) { ctx.Response.StatusCode = 404; return; }
            byte[] bytes = File.ReadAllBytes(file);
            ctx.Response.ContentType = "application/octet-stream";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        void ServePage(HttpListenerContext ctx, string page, int server)
        {
            string body;
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            Call call = new Call { Form = new Dictionary<string, string>(), Now = Now(), Server = server };
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) call.Form[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            JsonData answer;
            lock (m_lock)
            {
                try
                {
                    Act act;
                    if (!m_acts.TryGetValue(call.Str("act"), out act) || act.Page != page)
                        throw new Refused(3, "no act " + call.Form["act"] + " on " + page + ".php");
                    Cookie sid = ctx.Request.Cookies["sid"];
                    if (sid != null) m_sessions.TryGetValue(sid.Value, out call.Acc);
                    if (!act.Open && call.Acc == null) throw new Refused(2, "not logged in");
                    if (call.Acc != null) Refresh(call.Acc, call.Now);
                    JsonData data = act.Run(call);
                    if (!act.Bare) data["_currTime"] = call.Now;
                    answer = Json.Obj("status", 0, "data", data);
                }
                catch (Refused e)
                {
                    answer = Json.Obj("status", e.Status, "msg", e.Message);
                    // The client reads a login answer only when it sets a cookie: a refused login
                    // gets a session bound to nobody. A refused LoginGameServer sets none, so the
                    // client keeps the session of its login.
                    string act = call.Form.ContainsKey("act") ? call.Form["act"] : "";
                    call.NewSid = act == "Reg" || act == "Login" || act == "sLogin" ? Guid.NewGuid().ToString("N") : null;
                }
            }
            if (call.NewSid != null) ctx.Response.Headers.Add("Set-Cookie", "sid=" + call.NewSid + "; Path=/");
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJson());
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Registers an act; open acts need no session, bare ones carry no _currTime (their data is a list).</summary>
        void Def(string page, string name, Func<Call, JsonData> run, bool open = false, bool bare = false)
        {
            m_acts.Add(name, new Act { Page = page, Run = run, Open = open, Bare = bare });
        }

        /// <summary>Opens a session for the account: the answer sets the sid cookie.</summary>
        Account OpenSession(Call c, Account a)
        {
            c.NewSid = Guid.NewGuid().ToString("N");
            m_sessions[c.NewSid] = a;
            c.Acc = a;
            return a;
        }

        static void Check(bool ok, string msg)
        {
            if (!ok) throw new Refused(1, msg);
        }

        /// <summary>Seconds added to the server's clock, which tests move to reach another hour or day.</summary>
        public int ClockOffset;

        int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffset;
        }
    }
}
