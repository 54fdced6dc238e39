// Stands in for the game's server (not rebuilt): one handler per act that TKMsgHandler sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;

namespace GameServer
{
    public partial class Server
    {
        static readonly string[] s_slots = { null, "cannon", "turret", "armor", "track", "engine" };
        readonly Random m_random = new Random();

        JsonData Own { get { return m_tables.Own; } }

        void DefineActs()
        {
            Def("login", "Reg", Reg, true);
            Def("login", "Login", Login, true);
            Def("login", "sLogin", c => PuInfo(OpenSession(c, Identify(c)), c.Now), true);
            Def("login", "GetCDNList", GetCDNList, true);
            Def("login", "serverlist", ServerList, true);
            Def("comment", "GetAnnouncement", c => Json.Obj("announcement", (string)Own["announcement"]), true);
            Def("login", "LoginGameServer", LoginGameServer, true);
            Def("spp", "SppLogin", SppLogin);
            Def("user", "GetVersion", c => Json.Obj("static_version", m_tables.Version), true);
            Def("user", "GetStaticData", c => JsonMapper.ToObject(m_tables.Static.ToJson()), true);
            Def("user", "GetUserCash", c => Json.Obj("_dataUser", UserPart(c.Acc)));
            Def("user", "SetUserClientData", c => { c.Acc.ClientData = c.Str("data"); return Json.Obj(); });
            Def("shop", "GetShop", Shop);
            Def("shop", "GetLotteryList", c => Json.Obj("lotteryList", GoodsList(c, "lottery")));
            Def("shop", "BuyGoods", BuyGoods);
            Def("user", "GetSeven", GetSeven);
            Def("comment", "GetBroadcast", c => Json.Obj("broadcast", Own["broadcast"]));
            Def("mail", "GetMailList", c => Json.Obj("mailList", MailList(c.Acc)));
            Def("mail", "ReadMail", ReadMail);
            Def("mail", "GetPrizeReward", GetPrizeReward);
            Def("shop", "GetActiveStatus", c => Json.Obj("payList", Own["payList"], "packageBuyCount", new int[0],
                "activeReward", new[] { Json.Obj("mailId", "FirstChargeID", "status", 0) }));
            Def("shop", "GetReward", c => { throw new Refused(1, "no first charge has been made"); });
            Def("rank", "GetTopRank", GetTopRank);
            Def("friend", "GetFriendList", GetFriendList, false, true);
            Def("task", "GetTaskList", c => Json.Obj("taskList", TaskList(c.Acc, c.Now), "cfgTaskTime", TaskTime(c.Now)));
            Def("task", "GetTaskReward", GetTaskReward);
            Def("user", "SetDefaultTank", SetDefaultTank);
            Def("enhance", "Enhance", Enhance);
            Def("tank", "EnhanceTank", EnhanceTank);
            Def("tech", "GetTechTank", GetTechTank);
            Def("tank", "ResetTankEquip", ResetTankEquip);
            Def("warehouse", "ChipCompose", ChipCompose);
            Def("warehouse", "EquipDeCompose", EquipDeCompose);
            Def("pve", "PVEFightStart", PVEFightStart);
            Def("pve", "PVEFightExit", PVEFightExit);
            Def("user", "FinishBattleTutorial", c => { c.Acc.BattleTutorial = 1; return Json.Obj("_dataUser", UserPart(c.Acc)); });
            Def("pvprpc", "GetPVPReward", GetPVPReward);
            Def("pvprpc", "GetBoxReward", GetBoxReward);
            Def("battlefight", "GetExpeditionList", c => Expeditions(c, null));
            Def("battlefight", "SetTankToExpedition", SetTankToExpedition);
            Def("battlefight", "StartExpedition", StartExpedition);
            Def("battlefight", "CancelExpedition", CancelExpedition);
            Def("battlefight", "FinishExpeditionNow", FinishExpeditionNow);
            Def("battlefight", "GetExpeditionReward", GetExpeditionReward);
        }

        // ---- login ----

        JsonData Reg(Call c)
        {
            string name = c.Str("account"), password = c.Str("password");
            Check(name.Length > 0 && password.Length > 0, "account and password must not be empty");
            Check(!m_accounts.Any(x => x.Name == name), "account name already taken");
            JsonData start = Own["start"];
            Account a = new Account { Uid = 10001 + m_accounts.Count, Name = name, Password = password, RegTime = c.Now, LastLogin = c.Now,
                Day = c.Now / 86400, Gas = Json.Int(start, "gas"), Steel = Json.Int(start, "steel"), Shell = Json.Int(start, "shell"),
                Cash = Json.Int(start, "cash") };
            a.DefaultTank = AddTank(a, Json.Int(start, "tankid"));
            foreach (string id in start["items"].Keys) a.Items[int.Parse(id)] = Json.Int(start["items"], id);
            HashSet<int> follow = new HashSet<int>(m_tables.Tasks.Values.Where(t => t["next"] != null).Select(t => Json.Int(t, "next")));
            foreach (JsonData t in m_tables.Tasks.Values)
            {
                if (Json.Int(t, "taskType") == 0 || !follow.Contains(Json.Int(t, "taskId"))) a.Tasks[Json.Int(t, "taskId")] = new[] { 0, 1 };
            }
            foreach (int id in m_tables.Expeditions.Keys) a.Expeditions[id] = new Expedition { Id = id };
            foreach (JsonData m in Json.Rows(start["mails"]))
            {
                a.Mails.Add(new Mail { Id = a.Mails.Count + 1, SendTime = c.Now, Type = Json.Int(m, "type"), Title = (string)m["title"],
                    Content = (string)m["content"], Sender = (string)m["sender"], Rewards = Json.Ints(m["rewardids"]) });
            }
            a.MaxSection = a.CurrentSection = m_tables.Sections.Keys.Min();
            m_accounts.Add(a);
            return PuInfo(OpenSession(c, a), c.Now);
        }

        JsonData Login(Call c)
        {
            string name = c.Str("account"), password = c.Str("password");
            Account a = m_accounts.FirstOrDefault(x => x.Name == name);
            Check(a != null && a.Password == password, "wrong account or password");
            a.LastLogin = c.Now;
            return PuInfo(OpenSession(c, a), c.Now);
        }

        JsonData LoginGameServer(Call c)
        {
            Account a = OpenSession(c, Identify(c));
            a.LastServer = c.Server;
            return Json.Obj();
        }

        /// <summary>
        /// The account of a request sent without the session cookie (recordSessionId requests carry
        /// none): the cookie if there is one, else PUID, PTime and PSign as the login answer signed them.
        /// </summary>
        Account Identify(Call c)
        {
            if (c.Acc != null) return c.Acc;
            string puid, ptime, psign;
            c.Form.TryGetValue("PUID", out puid);
            c.Form.TryGetValue("PTime", out ptime);
            c.Form.TryGetValue("PSign", out psign);
            Account a = m_accounts.FirstOrDefault(x => x.Uid.ToString() == puid);
            if (a == null || psign != Sign(a.Uid + "|" + ptime)) throw new Refused(2, "not logged in");
            return a;
        }

        string Sign(string text)
        {
            return Json.Md5(Encoding.UTF8.GetBytes(text + "|" + m_secret));
        }

        JsonData PuInfo(Account a, int now)
        {
            return Json.Obj("puinfo", Json.Obj("PUID", a.Uid.ToString(), "PTime", now, "PSign", Sign(a.Uid + "|" + now),
                "Puname", a.Name, "PWSign", Sign(a.Name + "|" + now), "IsBind", 0));
        }

        JsonData GetCDNList(Call c)
        {
            List<JsonData> list = new List<JsonData>();
            foreach (string file in System.IO.Directory.GetFiles(DataDir).OrderBy(f => f, StringComparer.Ordinal))
            {
                list.Add(Json.Obj("url", "http://127.0.0.1:" + m_port + "/cdn/" + Uri.EscapeDataString(System.IO.Path.GetFileName(file)),
                    "checksum", Json.Md5(System.IO.File.ReadAllBytes(file))));
            }
            return Json.Obj("cdnList", list);
        }

        /// <summary>
        /// Two servers on this machine, both this one under their ids' paths, so that the login
        /// screen's choice can be tried and is remembered.
        /// </summary>
        JsonData ServerList(Call c)
        {
            JsonData[] servers = new[] { "Local", "Local 2" }.Select((name, i) => Json.Obj("ServerId", i + 1, "ServerName", name, "ServerStatus", 1,
                "ServerUrl", "http://127.0.0.1:" + m_port + "/" + (i + 1) + "/", "PVPHost", "127.0.0.1", "PVPPort", m_port + 1)).ToArray();
            return Json.Obj("serverList", servers, "DefaultServerId", 1, "LastServerId", c.Acc == null ? 0 : c.Acc.LastServer);
        }

        /// <summary>The account's whole state.</summary>
        JsonData SppLogin(Call c)
        {
            Account a = c.Acc;
            string last = DateTimeOffset.FromUnixTimeSeconds(a.LastLogin).ToString("yyyy-MM-dd HH:mm:ss");
            JsonData info = Json.Obj("uid", a.Uid, "nickname", a.Name, "lastlogin", last, "lastloginip", "127.0.0.1",
                "regtime", DateTimeOffset.FromUnixTimeSeconds(a.RegTime).ToString("yyyy-MM-dd HH:mm:ss"), "regip", "127.0.0.1",
                "ppid", "", "udid", "", "macaddr", "", "idfa", "", "imei", "", "devicetoken", "", "platform", "", "language", "en",
                "defaultusertankid", a.DefaultTank,
                // Every account is on the guide's first step, under way: the client sends no step, and keeps its own in GameConfig.bin.
                "guidStepid", 1, "guidStepStatus", 1);
            JsonData part = UserPart(a);
            foreach (string key in part.Keys) info[key] = part[key];
            JsonData d = Json.Obj("userInfo", info, "userTankList", TankMap(a), "itemList", Json.Counts(a.Items), "chipList", Json.Counts(a.Chips, 0),
                "equipList", Json.Counts(a.Equips), "taskList", TaskList(a, c.Now), "cfgTaskTime", TaskTime(c.Now), "sectionList", SectionList(a),
                "currentSection", CurrentSection(a), "signIn", SignIn(a), "clientData", a.ClientData,
                // The garage's hints read the cash draw's free time from the start.
                "lotteryList", GoodsList(c, "lottery"));
            List<JsonData> chapters = new List<JsonData>();
            foreach (JsonData ch in Json.Rows(Own["chapters"]))
            {
                JsonData row = JsonMapper.ToObject(ch.ToJson());
                row["usersectionids"] = Json.Arr(m_tables.Sections.Keys.Where(s => Json.Int(m_tables.Sections[s], "chapterid") == Json.Int(ch, "chapterid")).OrderBy(s => s));
                chapters.Add(row);
            }
            d["chapterList"] = Json.Arr(chapters);
            return d;
        }

        // ---- state as the client reads it ----

        JsonData UserPart(Account a)
        {
            return Json.Obj("level", a.Level, "exp", a.Exp, "allcash", a.Cash, "freecash", a.FreeCash, "honorlevel", a.HonorLevel,
                "honorpoint", a.HonorPoint, "techexp", 0, "gas", a.Gas, "steel", a.Steel, "shell", a.Shell, "battletutorial", a.BattleTutorial);
        }

        JsonData TankRow(Account a, Tank t)
        {
            JsonData row = Json.Obj("usertankid", t.Id, "uid", a.Uid, "tankid", t.TankId, "job_leader", 0, "job_gunner", 0, "job_operator", 0,
                "job_reloader", 0, "feeder_equipid", 0, "combat", Combat(t));
            for (int s = 1; s < s_slots.Length; s++) row[s_slots[s] + "_equipid"] = t.Equip[s];
            return row;
        }

        JsonData TankMap(Account a)
        {
            JsonData d = Json.Obj();
            foreach (Tank t in a.Tanks.Values) d[t.Id.ToString()] = TankRow(a, t);
            return d;
        }

        /// <summary>
        /// Adds the partial-update keys of everything a grant or a spending may change, and the reward list. A chip
        /// once held stays in the chips at 0, as the client reads the chip it composed again after the answer; an item
        /// once held is sent at 0 too, which takes it off the client's items.
        /// </summary>
        JsonData Changed(Account a, JsonData d, List<JsonData> rewards = null)
        {
            d["_dataUser"] = UserPart(a);
            d["_dataTank"] = TankMap(a);
            d["_dataItem"] = Json.Counts(a.Items, 0);
            d["_dataChip"] = Json.Counts(a.Chips, 0);
            d["_dataEquip"] = Json.Counts(a.Equips);
            if (rewards != null) d["_dataReward"] = Json.Arr(rewards);
            return d;
        }

        /// <summary>The garage's four bars: damage, armour, hit points and speed of the tank's parts.</summary>
        int Combat(Tank t)
        {
            return PartSum(t.Equip, "damage") + PartSum(t.Equip, "armor") + PartSum(t.Equip, "hp") + PartSum(t.Equip, "speed");
        }

        /// <summary>A stat summed over the five parts in the slots of equip.</summary>
        int PartSum(int[] equip, string key)
        {
            int sum = 0;
            for (int s = 1; s < s_slots.Length; s++) sum += Json.Int(m_tables.Equips[equip[s]], key);
            return sum;
        }

        /// <summary>The parts that tankCfg gives the tank, by slot (slot 0 unused).</summary>
        int[] DefaultEquip(int tankid)
        {
            return Enumerable.Range(0, s_slots.Length).Select(slot => slot == 0 ? 0 : Json.Int(m_tables.Tanks[tankid], s_slots[slot] + "_id")).ToArray();
        }

        int AddTank(Account a, int tankid)
        {
            Tank t = new Tank { Id = ++m_tankSeq, TankId = tankid };
            DefaultEquip(tankid).CopyTo(t.Equip, 0);
            a.Tanks[t.Id] = t;
            return t.Id;
        }
        int m_tankSeq;

        Tank OwnTank(Account a, int id)
        {
            Tank t;
            Check(a.Tanks.TryGetValue(id, out t), "no such tank");
            return t;
        }

        bool OwnsChain(Account a, int tankid)
        {
            return a.Tanks.Values.Any(t => m_tables.Chain(t.TankId) == m_tables.Chain(tankid));
        }

        // ---- rewards and costs ----

        /// <summary>Grants reward rows; returns the reward list entries {type, id, num}.</summary>
        List<JsonData> Grant(Account a, IEnumerable<int> rewardIds)
        {
            List<JsonData> list = new List<JsonData>();
            foreach (int id in rewardIds)
            {
                JsonData r = m_tables.Rewards[id];
                JsonData given = Give(a, Json.Int(r, "type"), Json.Int(r, "typeid"), Json.Int(r, "num"));
                if (given != null) list.Add(given);
            }
            return list;
        }

        /// <summary>
        /// Gives num of a reward type; returns its reward list entry {type, id, num}, or null for a
        /// tank whose chain is owned already.
        /// </summary>
        JsonData Give(Account a, int type, int typeid, int num)
        {
            switch (type)
            {
                case 0: a.Exp += num; a.Level = Tables.LevelFor(m_tables.Userexp, "exp", a.Exp); break;
                case 1: case 5: a.Steel += num; break;
                case 2: a.Cash += num; break;
                case 3: a.FreeCash += num; break;
                case 4: a.Gas += num; break;
                case 6: a.Shell += num; break;
                case 8: a.HonorPoint += num; a.HonorLevel = Tables.LevelFor(m_tables.Military, "honorpoint", a.HonorPoint); break;
                case 11: if (OwnsChain(a, typeid)) return null; AddTank(a, typeid); break;
                case 13: Add(a.Equips, typeid, num); break;
                case 20: Add(a.Chips, typeid, num); break;
                case 21: Add(a.Items, typeid, num); break;
                default: throw new InvalidOperationException("reward type " + type + " is not one the server can grant");
            }
            return Json.Obj("type", type, "id", typeid, "num", num);
        }

        /// <summary>One reward id drawn by the prob weights of rewardCfg.</summary>
        int Draw(JsonData pool)
        {
            List<int> ids = Json.Ints(pool);
            int roll = m_random.Next(ids.Sum(id => Json.Int(m_tables.Rewards[id], "prob")));
            foreach (int id in ids)
            {
                roll -= Json.Int(m_tables.Rewards[id], "prob");
                if (roll < 0) return id;
            }
            return ids[ids.Count - 1];
        }

        static void Add(Dictionary<int, int> counts, int id, int n)
        {
            int have;
            counts.TryGetValue(id, out have);
            counts[id] = have + n;
        }

        static int Count(Dictionary<int, int> counts, int id)
        {
            int have;
            counts.TryGetValue(id, out have);
            return have;
        }

        /// <summary>
        /// Spends resources, cash (the free part first) and chips ({chipid, n} pairs) all at once, or nothing when one
        /// is short.
        /// </summary>
        static void Spend(Account a, int gas, int shell, int steel, int cash, params int[] chips)
        {
            Check(a.Gas >= gas, "not enough gas");
            Check(a.Shell >= shell, "not enough shells");
            Check(a.Steel >= steel, "not enough steel");
            Check(a.Cash + a.FreeCash >= cash, "not enough cash");
            for (int i = 0; i + 1 < chips.Length; i += 2) Check(chips[i + 1] <= 0 || Count(a.Chips, chips[i]) >= chips[i + 1], "not enough chips");
            int free = Math.Min(a.FreeCash, cash);
            a.Gas -= gas; a.Shell -= shell; a.Steel -= steel; a.Cash -= cash - free; a.FreeCash -= free;
            for (int i = 0; i + 1 < chips.Length; i += 2) if (chips[i + 1] > 0) Add(a.Chips, chips[i], -chips[i + 1]);
        }

        /// <summary>A new day resets the daily tasks, the day's purchases and, after seven days, the sign-in.</summary>
        void Refresh(Account a, int now)
        {
            if (a.Day == now / 86400) return;
            a.Day = now / 86400;
            a.BoughtToday.Clear();
            foreach (KeyValuePair<int, int[]> t in a.Tasks)
                if (Json.Int(m_tables.Tasks[t.Key], "taskType") == 0) { t.Value[0] = 0; t.Value[1] = 1; }
            if (a.SignDays >= 7) a.SignDays = 0;
        }

        // ---- shop ----

        /// <summary>The goods of the tables in order.</summary>
        JsonData GoodsList(Call c, params string[] tables)
        {
            List<JsonData> list = new List<JsonData>();
            foreach (JsonData g in tables.SelectMany(t => Json.Rows(Own[t])))
            {
                int id = Json.Int(g, "goodsid");
                JsonData row = Json.Obj();
                foreach (string key in new[] { "goodsid", "uitype", "name", "desc", "cashNum", "gasNum", "shellNum", "steelNum", "disCount",
                    "goodsurl", "account_limit", "day_limit" }) row[key] = g[key];
                JsonData reward = g.Keys.Contains("rewardid") ? m_tables.Rewards[Json.Int(g, "rewardid")] : null;
                row["goodsNum"] = reward == null ? 1 : Json.Int(reward, "num");
                row["icon_type"] = reward == null ? 13 : Json.Int(reward, "type");
                row["account_buycount"] = Count(c.Acc.Bought, id);
                row["day_buycount"] = Count(c.Acc.BoughtToday, id);
                row["cdEndTime"] = Count(c.Acc.FreeDrawAt, id);
                list.Add(row);
            }
            return Json.Arr(list);
        }

        /// <summary>The shop's goods, and in lotteryList the draws then the goods: the shop screen lists the uitype 1 rows of lotteryList.</summary>
        JsonData Shop(Call c)
        {
            return Json.Obj("shopList", GoodsList(c, "shop"), "lotteryList", GoodsList(c, "lottery", "shop"));
        }

        /// <summary>
        /// Shop goods: num units at the goods' price within its limits. Lottery goods: num 0 free draw, 1 one, 2 ten.
        /// The answer carries the goods again, with the counts and free-draw time the purchase changed.
        /// </summary>
        JsonData BuyGoods(Call c)
        {
            Account a = c.Acc;
            int id = c.Int("goodsid"), num = c.Int("num");
            JsonData g;
            Check(m_tables.Goods.TryGetValue(id, out g), "no such goods");
            List<JsonData> rewards = new List<JsonData>();
            if (g.Keys.Contains("pool"))
            {
                int draws = num == 2 ? 10 : 1;
                if (num == 0)
                {
                    Check(Json.Int(g, "cd") > 0 && Count(a.FreeDrawAt, id) <= c.Now, "no free draw now");
                    a.FreeDrawAt[id] = c.Now + Json.Int(g, "cd");
                }
                else
                {
                    Check(num == 1 || num == 2, "unknown draw");
                    int cash = Json.Int(g, "cashNum") * (num == 2 ? 10 * Json.Int(g, "disCount") / 100 : 1);
                    Spend(a, Json.Int(g, "gasNum") * draws, Json.Int(g, "shellNum") * draws, Json.Int(g, "steelNum") * draws, cash);
                }
                for (int i = 0; i < draws; i++) rewards.AddRange(Grant(a, new[] { Draw(g["pool"]) }));
            }
            else
            {
                Check(num > 0, "nothing to buy");
                int accLimit = Json.Int(g, "account_limit"), dayLimit = Json.Int(g, "day_limit");
                Check(accLimit == 0 || Count(a.Bought, id) + num <= accLimit, "goods sold out for this account");
                Check(dayLimit == 0 || Count(a.BoughtToday, id) + num <= dayLimit, "goods sold out for today");
                Spend(a, Json.Int(g, "gasNum") * num, Json.Int(g, "shellNum") * num, Json.Int(g, "steelNum") * num,
                    Json.Int(g, "cashNum") * num * Json.Int(g, "disCount") / 100);
                Add(a.Bought, id, num);
                Add(a.BoughtToday, id, num);
                rewards = Grant(a, Enumerable.Repeat(Json.Int(g, "rewardid"), num));
            }
            return Changed(a, Shop(c), rewards);
        }

        // ---- sign-in and mail ----

        JsonData SignIn(Account a)
        {
            JsonData d = Json.Obj();
            JsonData ids = Own["start"]["signIn"];
            for (int day = 1; day <= 7; day++)
            {
                int status = day <= a.SignDays ? 2 : day == a.SignDays + 1 && a.SignDay < a.Day ? 1 : 0;
                d[day.ToString()] = Json.Obj("status", status, "rewardid", int.Parse(ids[day - 1].ToString()));
            }
            return d;
        }

        JsonData GetSeven(Call c)
        {
            Account a = c.Acc;
            int day = c.Int("day");
            Check(day == a.SignDays + 1 && day <= 7 && a.SignDay < a.Day, "this day cannot be signed now");
            a.SignDays = day;
            a.SignDay = a.Day;
            List<JsonData> rewards = Grant(a, new[] { int.Parse(Own["start"]["signIn"][day - 1].ToString()) });
            return Changed(a, Json.Obj("signIn", SignIn(a)), rewards);
        }

        JsonData MailList(Account a)
        {
            return Json.Arr(a.Mails.Select(m => Json.Obj("mailid", m.Id, "title", m.Title, "content", m.Content, "sender", m.Sender,
                "sendtime", m.SendTime, "type", m.Type, "rewardids", m.Rewards)));
        }

        /// <summary>Reading removes the mail and grants its rewards (type 1 mails).</summary>
        JsonData ReadMail(Call c)
        {
            int id = c.Int("mailId");
            Mail m = c.Acc.Mails.FirstOrDefault(x => x.Id == id);
            Check(m != null, "no such mail");
            return Changed(c.Acc, Json.Obj("mailid", id), TakeMails(c.Acc, new[] { m }));
        }

        JsonData GetPrizeReward(Call c)
        {
            int id = c.Int("mailId");
            List<Mail> mails = c.Acc.Mails.Where(m => m.Type == 1 && (id == 0 || m.Id == id)).ToList();
            Check(mails.Count > 0, "no prize to take");
            List<JsonData> rewards = TakeMails(c.Acc, mails);
            return Changed(c.Acc, Json.Obj("mailList", MailList(c.Acc)), rewards);
        }

        List<JsonData> TakeMails(Account a, IEnumerable<Mail> mails)
        {
            List<JsonData> rewards = new List<JsonData>();
            foreach (Mail m in mails.ToList())
            {
                a.Mails.Remove(m);
                if (m.Type == 1) rewards.AddRange(Grant(a, m.Rewards));
            }
            return rewards;
        }

        // ---- rankings and friends ----

        JsonData GetTopRank(Call c)
        {
            int chains = m_tables.Tanks.Values.Select(t => Json.Int(t, "inittankid")).Distinct().Count();
            Func<Account, int> rate = x => x.Tanks.Values.Select(t => m_tables.Chain(t.TankId)).Distinct().Count() * 100 / chains;
            Func<Account, int> tech = x => x.Tanks.Values.Max(t => Json.Int(m_tables.Tanks[t.TankId], "techlevel"));
            return Json.Obj(
                "levelRank", Rank(c.Acc, m_accounts.OrderByDescending(x => x.Level).ThenByDescending(x => x.Exp),
                    (x, row) => row["honorlevel"] = x.HonorLevel),
                "fightRank", Rank(c.Acc, m_accounts.OrderByDescending(x => Combat(x.Tanks[x.DefaultTank])),
                    (x, row) => row["tankInfo"] = TankRow(x, x.Tanks[x.DefaultTank])),
                "collectRank", Rank(c.Acc, m_accounts.OrderByDescending(rate).ThenByDescending(tech),
                    (x, row) => { row["rateoftankcollection"] = rate(x); row["maxtechlevel"] = tech(x); }));
        }

        /// <summary>The first 50 rows of an order, plus the caller's own row when it falls below them.</summary>
        static JsonData Rank(Account me, IEnumerable<Account> order, Action<Account, JsonData> fill)
        {
            List<JsonData> rows = new List<JsonData>();
            int rank = 0;
            foreach (Account x in order)
            {
                if (++rank > 50 && x != me) continue;
                JsonData row = Json.Obj("uid", x.Uid, "rank", rank, "nickname", x.Name, "level", x.Level);
                fill(x, row);
                rows.Add(row);
            }
            return Json.Arr(rows);
        }

        /// <summary>friendIds "PUID_serverId,...": the accounts that exist, as {"0":{PUID, serverid, nickname}, ...}.</summary>
        JsonData GetFriendList(Call c)
        {
            JsonData d = Json.Obj();
            foreach (string id in c.Str("friendIds").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = id.Split('_');
                Account a = m_accounts.FirstOrDefault(x => x.Uid.ToString() == parts[0]);
                if (a != null) d[d.Count.ToString()] = Json.Obj("PUID", parts[0], "serverid", parts.Length > 1 ? parts[1] : "1", "nickname", a.Name);
            }
            return d;
        }

        // ---- tasks ----

        /// <summary>Timed tasks can be claimed inside their window of the day (server table timedTasks, hours UTC).</summary>
        int TaskStatus(int id, int[] t, int now)
        {
            if (t[1] == 3 || !Own["timedTasks"].Keys.Contains(id.ToString())) return t[1];
            List<int> window = Json.Ints(Own["timedTasks"][id.ToString()]);
            int hour = now % 86400 / 3600;
            return hour >= window[0] && hour < window[1] ? 2 : 1;
        }

        JsonData TaskList(Account a, int now)
        {
            return Json.Arr(a.Tasks.Select(t => Json.Obj("taskId", t.Key, "taskType", Json.Int(m_tables.Tasks[t.Key], "taskType"),
                "finishNum", t.Value[0], "status", TaskStatus(t.Key, t.Value, now))));
        }

        JsonData TaskTime(int now)
        {
            JsonData d = Json.Obj();
            int day = now - now % 86400;
            foreach (string id in Own["timedTasks"].Keys)
            {
                List<int> w = Json.Ints(Own["timedTasks"][id]);
                d[id] = Json.Obj("beginTime", day + w[0] * 3600, "endTime", day + w[1] * 3600);
            }
            return d;
        }

        /// <summary>
        /// Counts an event for the active tasks of a module (TaskModule): 12 a section won
        /// (taskObjId), 13 any section won, 23 a tank upgraded, 24 a part upgraded, 25 a part
        /// raised to level taskVal, 31 a PVP battle rewarded. Module 11 tasks are the timed ones.
        /// </summary>
        void Progress(Account a, int module, int obj = 0, int val = 0)
        {
            foreach (KeyValuePair<int, int[]> t in a.Tasks)
            {
                JsonData cfg = m_tables.Tasks[t.Key];
                if (t.Value[1] != 1 || Json.Int(cfg, "taskModuleType") != module) continue;
                if (cfg["taskObjId"] != null && Json.Int(cfg, "taskObjId") != obj) continue;
                if (cfg["taskVal"] != null && val < Json.Int(cfg, "taskVal")) continue;
                t.Value[0]++;
                if (t.Value[0] >= int.Parse(cfg["taskNum"].ToString().Split('_')[0])) t.Value[1] = 2;
            }
        }

        JsonData GetTaskReward(Call c)
        {
            Account a = c.Acc;
            int id = c.Int("taskId");
            int[] t;
            Check(a.Tasks.TryGetValue(id, out t), "no such task");
            Check(TaskStatus(id, t, c.Now) == 2, "task not finished");
            t[1] = 3;
            JsonData cfg = m_tables.Tasks[id];
            if (cfg["next"] != null) a.Tasks[Json.Int(cfg, "next")] = new[] { 0, 1 };
            return Changed(a, Json.Obj("taskId", id, "taskList", TaskList(a, c.Now)), Grant(a, Json.Ints(cfg["rewardids"])));
        }

        // ---- tanks and parts ----

        JsonData SetDefaultTank(Call c)
        {
            Tank t = OwnTank(c.Acc, c.Int("uniqueTankID"));
            Check(!OnExpedition(c.Acc, t.Id), "tank is on an expedition");
            c.Acc.DefaultTank = t.Id;
            return Json.Obj("defaultusertankid", t.Id);
        }

        /// <summary>Upgrades the part in a slot to its next level for the part's steelnum steel and cashnum cash.</summary>
        JsonData Enhance(Call c)
        {
            Account a = c.Acc;
            Check(c.Int("type") == 13, "only parts can be upgraded here");
            Tank t = OwnTank(a, c.Int("uniqueTankID"));
            int slot = c.Int("equipIdx");
            Check(slot >= 1 && slot <= 5 && t.Equip[slot] == c.Int("tankequipid"), "that part is not on the tank");
            JsonData cfg = m_tables.Equips[t.Equip[slot]];
            int next = Json.Int(cfg, "nexttankequipid");
            Check(next > 0, "part at top level");
            Spend(a, 0, 0, Json.Int(cfg, "steelnum"), Json.Int(cfg, "cashnum"));
            t.Equip[slot] = next;
            Progress(a, 24);
            Progress(a, 25, 0, Json.Int(m_tables.Equips[next], "equiplv"));
            return Changed(a, Json.Obj());
        }

        /// <summary>Upgrades a tank to the next tank of its chain for the tank's upgrade costs and chips.</summary>
        JsonData EnhanceTank(Call c)
        {
            Account a = c.Acc;
            Tank t = OwnTank(a, c.Int("uniqueTankID"));
            JsonData cfg = m_tables.Tanks[t.TankId];
            Check(Json.Int(cfg, "nexttankid") > 0, "tank at top level");
            int[] chips = new int[12];
            for (int i = 0; i < 6; i++)
            {
                chips[2 * i] = Json.Int(cfg, "chip" + (i + 1));
                chips[2 * i + 1] = Json.Int(cfg, "chip" + (i + 1) + "num");
            }
            Spend(a, Json.Int(cfg, "upgradegasnum"), Json.Int(cfg, "upgradeshellnum"), Json.Int(cfg, "upgradesteelnum"),
                Json.Int(cfg, "upgradecashnum"), chips);
            t.TankId = Json.Int(cfg, "nexttankid");
            Progress(a, 23);
            return Changed(a, Json.Obj());
        }

        /// <summary>Unlocks the tank of a tech node (techid = tankid) once its parent's tank is owned.</summary>
        JsonData GetTechTank(Call c)
        {
            Account a = c.Acc;
            int id = c.Int("techId");
            JsonData tech;
            Check(m_tables.Techs.TryGetValue(id, out tech), "no such tech");
            Check(!OwnsChain(a, id), "tank already owned");
            int parent = Json.Int(tech, "techparentid");
            Check(parent == 0 || OwnsChain(a, parent), "the tank before it is not owned");
            List<int> chips = new List<int>();
            foreach (JsonData cond in Json.Rows(tech["unlockcondition"])) chips.AddRange(new[] { Json.Int(cond, "itemid"), Json.Int(cond, "itemcount") });
            Spend(a, Json.Int(tech, "unlockgasnum"), Json.Int(tech, "unlockshellnum"), Json.Int(tech, "unlocksteelnum"), 0, chips.ToArray());
            return Changed(a, Json.Obj(), new List<JsonData> { Give(a, 11, id, 1) });
        }

        /// <summary>Swaps the part in a slot for one from the store that fits the slot and the tank's chain.</summary>
        JsonData ResetTankEquip(Call c)
        {
            Account a = c.Acc;
            Tank t = OwnTank(a, c.Int("uniqueTankID"));
            int slot = c.Int("equipIdx"), old = c.Int("tankequipid"), item = c.Int("itemId");
            Check(slot >= 1 && slot <= 5 && t.Equip[slot] == old, "that part is not on the tank");
            Check(Count(a.Equips, item) > 0, "part not in store");
            JsonData cfg = m_tables.Equips[item];
            Check(Json.Int(cfg, "equiptype") == slot && Json.Ints(cfg["matchtankids"]).Contains(m_tables.Chain(t.TankId)), "part does not fit");
            Add(a.Equips, item, -1);
            Add(a.Equips, old, 1);
            t.Equip[slot] = item;
            return Changed(a, Json.Obj());
        }

        JsonData ChipCompose(Call c)
        {
            int id = c.Int("chipId");
            JsonData cfg;
            Check(m_tables.Chips.TryGetValue(id, out cfg) && Json.Int(cfg, "buildNum") > 0, "this chip builds nothing");
            Spend(c.Acc, 0, 0, 0, 0, id, Json.Int(cfg, "buildNum"));
            return Changed(c.Acc, Json.Obj(), new List<JsonData> { Give(c.Acc, 13, Json.Int(cfg, "targetid"), 1) });
        }

        JsonData EquipDeCompose(Call c)
        {
            Account a = c.Acc;
            int id = c.Int("equipId");
            Check(Count(a.Equips, id) > 0, "part not in store");
            JsonData cfg = m_tables.Equips[id];
            Add(a.Equips, id, -1);
            return Changed(a, Json.Obj(), new List<JsonData> { Give(a, 6, 0, Json.Int(cfg, "breakShellNum")),
                Give(a, 5, 0, Json.Int(cfg, "breakSteelNum")), Give(a, 4, 0, Json.Int(cfg, "breakGasNum")) });
        }

        // ---- campaign ----

        JsonData SectionList(Account a)
        {
            return Json.Arr(m_tables.Sections.Keys.OrderBy(s => s).Select(s =>
            {
                JsonData row = Json.Obj("star", Count(a.Stars, s));
                foreach (string key in new[] { "chapterid", "sectionid", "sectionname", "sectiondesc", "maxstar", "groupid", "mapname",
                    "sectionurl", "sectiontype" }) row[key] = m_tables.Sections[s][key];
                return row;
            }));
        }

        static JsonData CurrentSection(Account a)
        {
            return Json.Obj("currentsectionid", a.CurrentSection, "maxsectionid", a.MaxSection);
        }

        /// <summary>A battle tank: the stats of its parts summed, as the garage shows them.</summary>
        JsonData BattleTank(int uid, string nickname, int tankid, int[] equip, int level, int honor, bool boss)
        {
            JsonData row = Json.Obj("uid", uid, "tankid", tankid, "aireaction", Json.Int(m_tables.Tanks[tankid], "aireaction"),
                "isboss", boss ? 1 : 0, "nickname", nickname, "turretid", equip[2], "cannonid", equip[1], "userLevel", level, "HonorLevel", honor);
            foreach (string key in new[] { "hp", "damage", "armor", "reloadcd", "aimmingtime", "turrettraversespeed", "traversespeed", "maxaim",
                "minaim", "ricochet", "penetration", "resist", "viewrange", "tracktype", "critical", "moveminaim", "speed", "power", "climbing", "backspeed" })
            {
                row[key] = PartSum(equip, key);
            }
            return row;
        }

        /// <summary>Starts a section the account has reached, spending the default tank's supplies (the parts' costs).</summary>
        JsonData PVEFightStart(Call c)
        {
            Account a = c.Acc;
            int id = c.Int("sectionId");
            JsonData s;
            Check(m_tables.Sections.TryGetValue(id, out s) && Json.Int(s, "chapterid") == c.Int("chapterId"), "no such section");
            Check(id <= a.MaxSection, "section locked");
            Tank t = a.Tanks[a.DefaultTank];
            Check(!OnExpedition(a, t.Id), "tank is on an expedition");
            Spend(a, PartSum(t.Equip, "gascost"), PartSum(t.Equip, "shellcost"), PartSum(t.Equip, "steelcost"), 0);
            a.Battle = a.CurrentSection = id;
            List<JsonData> groups = new List<JsonData>();
            foreach (JsonData g in Json.Rows(s["groups"]))
            {
                groups.Add(Json.Arr(Json.Ints(g).Select(tankid => BattleTank(0, (string)m_tables.Tanks[tankid]["tankname"], tankid,
                    DefaultEquip(tankid), a.Level, 1, tankid == Json.Int(s, "boss")))));
            }
            JsonData battle = Json.Obj("battleid", a.Uid + "-" + ++a.BattleSeq, "mapName", (string)s["mapname"], "battleTimeRemain", Json.Int(s, "time"),
                "sectionid", id, "attackplayer", new[] { BattleTank(a.Uid, a.Name, t.TankId, t.Equip, a.Level, a.HonorLevel, false) },
                "defendplayer", groups);
            return Changed(a, Json.Obj("battle", battle, "currentSection", CurrentSection(a)));
        }

        /// <summary>
        /// Ends the started battle from its records (FightRecordType: 0 kills, 2 deaths, 4 result
        /// 1 = won, 6..9 shells and kits used, which are item types 1..4). A win gives the section's
        /// experience, three stars less one per death, the chips that drop there and the next
        /// section; a loss a quarter of the experience.
        /// </summary>
        JsonData PVEFightExit(Call c)
        {
            Account a = c.Acc;
            Check(a.Battle >= 0, "no battle started");
            JsonData rec = JsonMapper.ToObject(c.Str("records"));
            Func<int, int> get = k => rec.Keys.Contains(k.ToString()) ? int.Parse(rec[k.ToString()].ToString()) : 0;
            JsonData s = m_tables.Sections[a.Battle];
            int enemies = Json.Rows(s["groups"]).Sum(g => g.Count);
            bool won = rec.Keys.Contains("4") ? get(4) == 1 : get(0) >= enemies;
            Dictionary<int, int> used = new Dictionary<int, int>();
            foreach (JsonData item in m_tables.Items.Values)
            {
                int n = get(Json.Int(item, "itemtype") + 5);
                Check(n <= Count(a.Items, Json.Int(item, "itemid")), "more items used than owned");
                used[Json.Int(item, "itemid")] = n;
            }
            foreach (KeyValuePair<int, int> u in used) Add(a.Items, u.Key, -u.Value);
            int id = a.Battle;
            a.Battle = -1;
            List<JsonData> rewards = new List<JsonData> { Give(a, 0, 0, Json.Int(s, "exp") / (won ? 1 : 4)) };
            if (won)
            {
                a.Stars[id] = Math.Max(Count(a.Stars, id), Math.Max(1, 3 - get(2)));
                List<int> after = m_tables.Sections.Keys.Where(x => x > id).ToList();
                if (id == a.MaxSection && after.Count > 0) a.MaxSection = after.Min();
                foreach (JsonData chip in m_tables.Chips.Values.Where(ch => Json.Rows(ch["wheredrop"]).Any(w => Json.Int(w, "sectionid") == id)))
                {
                    rewards.Add(Give(a, 20, Json.Int(chip, "chipid"), 1));
                }
                Progress(a, 12, id);
                Progress(a, 13);
            }
            return Changed(a, Json.Obj("sectionList", SectionList(a), "currentSection", CurrentSection(a)), rewards);
        }

        // ---- PVP rewards ----

        /// <summary>Rewards one PVP battle (counted by the TCP battle server) with honor and opens its four boxes.</summary>
        JsonData GetPVPReward(Call c)
        {
            Account a = c.Acc;
            Check(a.PvpPending > 0, "no PVP battle to reward");
            a.PvpPending--;
            Progress(a, 31);
            a.BoxesOpened = 0;
            return Changed(a, Json.Obj("box_cash", Own["pvp"]["box_cash"]), new List<JsonData> { Give(a, 8, 0, Json.Int(Own["pvp"], "honor")) });
        }

        /// <summary>Opens the next of the four boxes for its price in box_cash.</summary>
        JsonData GetBoxReward(Call c)
        {
            Account a = c.Acc;
            int idx = c.Int("idx");
            Check(idx == a.BoxesOpened + 1 && idx <= 4, "box not available");
            Spend(a, 0, 0, 0, int.Parse(Own["pvp"]["box_cash"][idx - 1].ToString()));
            a.BoxesOpened = idx;
            return Changed(a, Json.Obj(), Grant(a, new[] { Draw(Own["pvp"]["boxPool"]) }));
        }

        // ---- expeditions ----

        bool OnExpedition(Account a, int tankId)
        {
            return a.Expeditions.Values.Any(e => e.Status >= 0 && e.Team.Contains(tankId));
        }

        /// <summary>An expedition whose time is up is back, status 1.</summary>
        static void Return(Account a, int now)
        {
            foreach (Expedition e in a.Expeditions.Values)
            {
                if (e.Status == 0 && e.EndTime <= now) e.Status = 1;
            }
        }

        /// <summary>The first extra reward's condition: the team is full.</summary>
        bool FullTeam(Expedition e)
        {
            return e.Team.Count(id => id != 0) >= Json.Int(m_tables.Expeditions[e.Id], "tankcount");
        }

        /// <summary>The second extra reward's condition: every tank of the team has the stars.</summary>
        bool StarTeam(Account a, Expedition e)
        {
            List<int> team = e.Team.Where(id => id != 0).ToList();
            int star = Json.Int(m_tables.Expeditions[e.Id], "star");
            return team.Count > 0 && team.All(id => Json.Int(m_tables.Tanks[a.Tanks[id].TankId], "star") >= star);
        }

        /// <summary>The list (an expedition whose time is up is back), with what changed.</summary>
        JsonData Expeditions(Call c, List<JsonData> rewards)
        {
            Account a = c.Acc;
            Return(a, c.Now);
            List<JsonData> list = new List<JsonData>();
            foreach (Expedition e in a.Expeditions.Values)
            {
                list.Add(Json.Obj("expeditionid", e.Id, "status", e.Status, "EndTime", e.EndTime, "TimeCost", Json.Int(m_tables.Expeditions[e.Id], "timecost"),
                    "tankid1", e.Team[0], "tankid2", e.Team[1], "tankid3", e.Team[2], "tankid4", e.Team[3],
                    "extra1", FullTeam(e) ? 1 : 0, "extra2", StarTeam(a, e) ? 1 : 0));
            }
            JsonData d = Json.Obj("expeditionList", list);
            return rewards == null ? d : Changed(a, d, rewards);
        }

        Expedition FindExpedition(Call c, int status, string refusal)
        {
            Expedition e;
            Check(c.Acc.Expeditions.TryGetValue(c.Int("expeditionid"), out e), "no such expedition");
            Return(c.Acc, c.Now);
            Check(e.Status == status, refusal);
            return e;
        }

        JsonData SetTankToExpedition(Call c)
        {
            Expedition e = FindExpedition(c, -1, "expedition under way");
            int pos = c.Int("teamPos"), id = c.Int("uniqueTankID");
            Check(pos >= 1 && pos <= Json.Int(m_tables.Expeditions[e.Id], "tankcount"), "no such place in the team");
            if (c.Int("set") == 1)
            {
                OwnTank(c.Acc, id);
                Check(e.Team[pos - 1] == id || !c.Acc.Expeditions.Values.Any(x => x.Team.Contains(id)), "tank already in a team");
                e.Team[pos - 1] = id;
            }
            else e.Team[pos - 1] = 0;
            return Expeditions(c, null);
        }

        JsonData StartExpedition(Call c)
        {
            Expedition e = FindExpedition(c, -1, "expedition under way");
            Check(e.Team.Any(id => id != 0), "no tank in the team");
            e.Status = 0;
            e.EndTime = c.Now + Json.Int(m_tables.Expeditions[e.Id], "timecost");
            return Expeditions(c, null);
        }

        JsonData CancelExpedition(Call c)
        {
            Expedition e = FindExpedition(c, 0, "expedition not under way");
            e.Status = -1;
            e.EndTime = 0;
            return Expeditions(c, null);
        }

        /// <summary>Brings an expedition back at once for one cash per minute left, rounded up.</summary>
        JsonData FinishExpeditionNow(Call c)
        {
            Expedition e = FindExpedition(c, 0, "expedition not under way");
            Spend(c.Acc, 0, 0, 0, (e.EndTime - c.Now + 59) / 60);
            e.Status = 1;
            e.EndTime = c.Now;
            return Expeditions(c, new List<JsonData>());
        }

        /// <summary>Grants the rewards, the first extra with a full team, the second when every tank has the stars; frees the team.</summary>
        JsonData GetExpeditionReward(Call c)
        {
            Expedition e = FindExpedition(c, 1, "expedition not back");
            JsonData cfg = m_tables.Expeditions[e.Id];
            List<int> ids = Json.Ints(cfg["reward"]);
            if (FullTeam(e)) ids.AddRange(Json.Ints(cfg["extrareward1"]));
            if (StarTeam(c.Acc, e)) ids.AddRange(Json.Ints(cfg["extrareward2"]).Where(id => id > 0));
            List<JsonData> rewards = Grant(c.Acc, ids);
            e.Status = -1;
            e.EndTime = 0;
            Array.Clear(e.Team, 0, 4);
            return Expeditions(c, rewards);
        }
    }
}
