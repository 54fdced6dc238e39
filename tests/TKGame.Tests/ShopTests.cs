/*
 * Exercises the shop, charge, prize, mail, sign-in, task, rank, broadcast and expedition screens
 * against a GameServer.Server that each test instance starts on its own port. EnterGarage begins a
 * new program run on that port, logs in as "buyer" and waits for UI_MainUI. A test then opens a
 * screen, presses buttons by sending OnClick, and waits with Until for the server's answer to
 * change the screen or the account. Refused reads and closes the message box after a refusal.
 * AtHour and ClockOffset move the server's clock to reach time windows and day changes. Players
 * posts forms straight to the server to add other accounts.
 */
using System;
using System.Net.Http;
using System.Text;
using GameServer;
using TKData;
using TKMsg;
using UnityEngine;
using Xunit;
using static TKGame.Tests.TestGame;

namespace TKGame.Tests
{
    /// <summary>
    /// The shop, payment and reward jobs (issue 13) as a user runs them: a new account on a stand-in
    /// server of its own enters the garage through the login screens, opens a screen from UI_MainUI or
    /// UI_Top, clicks its buttons and waits for the answers.
    /// </summary>
    public class ShopTests : IDisposable
    {
        readonly Server m_server = new Server();
        /// <summary>
        /// The port that Start(0) returned; EnterGarage and Players both send to it.
        /// </summary>
        readonly int m_port;

        public ShopTests()
        {
            m_port = m_server.Start(0);
        }

        public void Dispose()
        {
            m_server.Stop();
        }

        static UserAccount Account
        {
            get { return GameDataCenter.Instance.UserAccountInfo.DataHandler; }
        }

        static string Text(Transform root, string child)
        {
            return QuickTool.FindChildRecursively(root, child).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Looks the view up with TestGame.View, then searches its subtree by name.
        /// </summary>
        static string Text(UIControlName name, string child)
        {
            return Text(View(name).transform, child);
        }

        static bool Active(Transform root, string child)
        {
            return QuickTool.FindChildRecursively(root, child).gameObject.activeSelf;
        }

        static void Press(Transform root, string button)
        {
            // Sends OnClick to the object found by name, so a button at any depth under root is
            // pressed as a click would press it.
            QuickTool.FindChildRecursively(root, button).gameObject.SendMessage("OnClick");
        }

        /// <summary>Clicks the button and waits for the screen it opens to fill its grid.</summary>
        static Transform OpenList(UIControlName from, string button, UIControlName view, string grid)
        {
            Click(from, button);
            Transform list = null;
            // The lambda stores the grid it finds on each check. When Until returns, list holds a
            // grid that has children; a grid still empty keeps the wait going.
            Until(() => Shown(view) && (list = Child(view, grid).transform).childCount > 0);
            return list;
        }

        /// <summary>The server refuses: its text is in the message box, which the user closes.</summary>
        static void Refused(string msg)
        {
            Until(() => Shown(UIControlName.UI_MessageBox));
            Assert.Equal(msg, Text(UIControlName.UI_MessageBox, "Label_Message"));
            // Closing the box brings the screen beneath it back within reach for the next clicks.
            Click(UIControlName.UI_MessageBox, "Btn_Return");
        }

        /// <summary>Sets the server's clock to the hour (UTC) of today.</summary>
        void AtHour(int hour)
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The offset runs from now to today's UTC midnight plus the given hour. With now =
            // 86400·N + 50000 and hour 13, it is 46800 − 50000 = −3200, so the server's clock
            // reads 13:00. An hour already past gives a negative offset.
            m_server.ClockOffset = now - now % 86400 + hour * 3600 - now;
        }

        /// <summary>
        /// Logs in (registering first for a new account) and enters the garage; a new account takes
        /// the battle tutorial as done, as its battle would report.
        /// </summary>
        void EnterGarage(bool register = true)
        {
            // Every call starts a new run against this test's server; a second call returns to the
            // same account.
            StartProgram(null, m_port);
            // The name is always "buyer"; it cannot clash because each test has a server of its
            // own.
            LogIn("buyer", register ? "Btn_Register" : "Btn_Login");
            if (register)
            {
                bool finished = false;
                // finished is set by any answer carrying "_dataUser". Once the tutorial is
                // reported done, Enter leads to the main UI instead of the tutorial.
                GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Every, data => finished |= data.Keys.Contains("_dataUser"));
                TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial();
                Until(() => finished);
            }
            Click(UIControlName.UI_Login, "Btn_Enter");
            // Checking the nickname waits for the top bar's data, not just for the screen to
            // appear.
            Until(() => Shown(UIControlName.UI_MainUI) && Text(UIControlName.UI_Top, "Label_m_NickName") == "buyer");
        }

        [Fact]
        public void ShopBuysGoods()
        {
            EnterGarage();
            Transform grid = OpenList(UIControlName.UI_MainUI, "Btn_Shop", UIControlName.UI_Shop, "Grid");

            // The shop goods only, not the lottery draws.
            Assert.Equal(5, grid.childCount);
            Transform gas = grid.GetChild(0);
            Assert.Equal("Gas can", Text(gas, "Label_m_ShopName"));
            Assert.Equal("10", Text(gas, "Label_m_Prize"));
            Assert.Equal("5", Text(gas, "Label_m_Limit"));
            // The held values are kept to compare with after the purchase.
            int cash = Account.cash, gasHeld = Account.gas;

            gas.gameObject.SendMessage("OnClick");
            Assert.True(Child(UIControlName.UI_Shop, "Container_Confirm").activeSelf);
            Assert.Equal("10", Text(UIControlName.UI_Shop, "Label_m_DiamondCost"));
            // The dialog adds the free cash to the cash: a new account holds no free cash.
            Assert.Equal(0, Account.freecash);
            Assert.Equal(cash.ToString(), Text(UIControlName.UI_Shop, "Label_m_DiamondCurrent"));
            Click(UIControlName.UI_Shop, "Btn_OK");
            Until(() => Shown(UIControlName.UI_RewardList));
            // The 10 shown as the price is taken from cash.
            Assert.Equal(cash - 10, Account.cash);
            // The answer's goods carry the day's count: the row shows one less left.
            Until(() => Text(grid.GetChild(0), "Label_m_Limit") == "4");
            // One gas can gives 300 gas, and the reward list shows the same amount as "x300".
            Assert.Equal(gasHeld + 300, Account.gas);
            Assert.Equal("x300", Text(Child(UIControlName.UI_RewardList, "Grid_m_ItemList").transform.GetChild(0), "Label_m_Num"));
            Until(() => Text(UIControlName.UI_Top, "Label_m_CurrentGas") == (gasHeld + 300).ToString());

            // The gun costs 100 cash, more than the account holds.
            grid.GetChild(4).gameObject.SendMessage("OnClick");
            Click(UIControlName.UI_Shop, "Btn_OK");
            Refused("not enough cash");
            // The refused purchase left cash where the first purchase put it.
            Assert.Equal(cash - 10, Account.cash);
        }

        [Fact]
        public void BuyGasThroughShopItemBuyBase()
        {
            EnterGarage();
            Click(UIControlName.UI_Top, "Btn_MoreGas");
            Until(() => Shown(UIControlName.UI_Shop));

            // No screen of the game shows UI_BuyGas, nor gives its row goods: the test does both.
            GameUIControlManager.Instance.ShowUI(UIControlName.UI_BuyGas);
            // Lottery entry 1 becomes the row's goods. Its price of 10 and yield of 300, checked
            // below, match the gas can bought in ShopBuysGoods.
            Child(UIControlName.UI_BuyGas, "Item_Gas").GetComponent<ShopItemBuyBase>().ShopGood = GameDataCenter.Instance.LotteryList.DataHandler.MapValue[1];
            int cash = Account.cash, gas = Account.gas;
            // Waits until the screen shows the held gas; the cash label is filled by then.
            Until(() => Text(UIControlName.UI_BuyGas, "Label_m_GasNum") == gas.ToString());
            Assert.Equal(cash.ToString(), Text(UIControlName.UI_BuyGas, "Label_m_CashNum"));

            Click(UIControlName.UI_BuyGas, "Btn_BuyOne");
            Until(() => Account.gas == gas + 300);
            // One purchase costs 10 cash and adds 300 gas.
            Assert.Equal(cash - 10, Account.cash);

            // Ten more would pass the five a day.
            Click(UIControlName.UI_BuyGas, "Btn_BuyTen");
            // One is already bought today, so ten more would make 11 of the 5 allowed.
            Refused("goods sold out for today");
            // The refusal left gas unchanged.
            Assert.Equal(gas + 300, Account.gas);
        }

        [Fact]
        public void ChargeListsPacksAndRefusesFirstReward()
        {
            EnterGarage();
            // Before any charge, the first-recharge entry shows and the normal recharge entry is
            // hidden.
            Assert.True(Child(UIControlName.UI_MainUI, "FristRecharge").activeSelf);
            Assert.False(Child(UIControlName.UI_MainUI, "Recharge").activeSelf);
            Transform grid = OpenList(UIControlName.UI_MainUI, "FristRecharge", UIControlName.UI_Charge, "Grid_ChargeItem");

            // Two packs; the monthly card has its own panel.
            Assert.Equal(2, grid.childCount);
            Transform pack = grid.GetChild(0);
            // The first pack shows its price, 60 diamonds and a +120 bonus with the double sprite.
            Assert.Equal("0.99 USD", Text(pack, "Label_m_Money"));
            Assert.Equal("+120", Text(pack, "Label_m_Double"));
            Assert.Equal("60", Text(pack, "Label_m_Diamond"));
            Assert.True(Active(pack, "Sprite_Double"));
            Assert.Equal("2.99 USD", Text(Child(UIControlName.UI_Charge, "Container_Monthly").transform, "Label_m_Money"));
            Assert.True(Child(UIControlName.UI_Charge, "Container_Normal").activeSelf);
            // With no charge made, the first-charge claim panel and the banner stay hidden.
            Assert.False(Child(UIControlName.UI_Charge, "Container_GetFirstCharge").activeSelf);
            Assert.False(Child(UIControlName.UI_Charge, "Container_Banner").activeSelf);

            // Off a phone the SDK drops the payment: nothing is bought.
            int cash = Account.cash;
            pack.gameObject.SendMessage("OnClick");
            // Neither the pack click nor the monthly card changes cash, since no payment goes
            // through here.
            Click(UIControlName.UI_Charge, "Btn_BuyMonthly");
            Click(UIControlName.UI_Charge, "Btn_FirstReward");
            Refused("no first charge has been made");
            Assert.Equal(cash, Account.cash);
            // The refused claim opened no reward list.
            Assert.False(Shown(UIControlName.UI_RewardList));
            Click(UIControlName.UI_Charge, "Btn_Close");
            Assert.False(Shown(UIControlName.UI_Charge));
        }

        [Fact]
        public void PrizeTaken()
        {
            EnterGarage();
            Transform grid = OpenList(UIControlName.UI_MainUI, "Btn_Prize", UIControlName.UI_Prize, "Grid_Prize");
            // Two prize mails are listed.
            Assert.Equal(2, grid.childCount);
            Transform welcome = grid.GetChild(0);
            Assert.StartsWith("Welcome aboard", Text(welcome, "Label_m_PrizeDes"));
            Transform rewards = QuickTool.FindChildRecursively(welcome, "Grid");
            Assert.Equal(2, rewards.childCount);
            Assert.Equal("300", Text(rewards.GetChild(1), "Label_m_PrizeNumber"));
            int cash = Account.cash, gas = Account.gas;

            Press(welcome, "Btn_GetPrize");
            // Taking a prize removes its row, leaving one, and shows the reward list.
            Until(() => Shown(UIControlName.UI_RewardList) && grid.childCount == 1);
            // The welcome mail gives 20 cash and 300 gas.
            Assert.Equal(cash + 20, Account.cash);
            Assert.Equal(gas + 300, Account.gas);

            // The mail left carries no prize.
            Click(UIControlName.UI_Prize, "Btn_All");
            Refused("no prize to take");
            // One mail remains in MailList after the refusal.
            Assert.Equal(1, GameDataCenter.Instance.MailList.Count);
        }

        [Fact]
        public void MailReadGrantsItsRewardOnce()
        {
            EnterGarage();
            Click(UIControlName.UI_MainUI, "Btn_Mail");
            Transform list = Child(UIControlName.UI_Mail, "GridMailList").transform;
            Until(() => Child(UIControlName.UI_Mail, "ContainerMailList").activeSelf);
            // The mailbox starts with two mails.
            Assert.Equal(2, list.childCount);
            Assert.Equal("Welcome", Text(list.GetChild(0), "LabelTitle"));
            Assert.Equal("HQ", Text(list.GetChild(0), "LabelSenderDetail"));
            Assert.Equal(DateTime.UtcNow.ToString("yyyy-MM-dd"), Text(list.GetChild(0), "LabelTimeDetail"));

            list.GetChild(0).gameObject.SendMessage("OnClick");
            Transform detail = Child(UIControlName.UI_Mail, "ContainerMailDetail").transform;
            Assert.True(detail.gameObject.activeSelf);
            Assert.Equal("Welcome", Text(detail, "LabelTitle"));
            Assert.StartsWith("Welcome aboard", Text(detail, "LabelContent"));
            // A mail with a reward labels its close button "Take reward".
            Assert.Equal("Take reward", Text(detail, "LabelClose"));
            int gas = Account.gas;

            Press(detail, "Btn_Close");
            // Closing that mail takes the reward, adds 300 gas and removes its row.
            Until(() => Shown(UIControlName.UI_RewardList) && list.childCount == 1);
            Assert.Equal(gas + 300, Account.gas);

            // Opened again, the mailbox no longer holds the mail read.
            Click(UIControlName.UI_Mail, "Btn_CloseMail");
            Click(UIControlName.UI_MainUI, "Btn_Mail");
            Until(() => Child(UIControlName.UI_Mail, "ContainerMailList").activeSelf);
            // The reopened list is rebuilt from the server, and only "Orders" is left.
            Assert.Equal(1, list.childCount);
            Assert.Equal("Orders", Text(list.GetChild(0), "LabelTitle"));
        }

        static Transform Day(int day)
        {
            // Days count from 1 and children from 0, so day 1 is child 0.
            return Child(UIControlName.UI_SignIn, "Days").transform.GetChild(day - 1);
        }

        /// <summary>A day's button clicked, as a user signs it.</summary>
        static void SignIn(int day)
        {
            Click(Day(day), "Btn");
        }

        static bool Got()
        {
            // Label_Got shows once today's sign-in is taken; waits use it before signing and
            // after.
            return Child(UIControlName.UI_SignIn, "Label_Got").activeSelf;
        }

        [Fact]
        public void SignInToday()
        {
            EnterGarage();
            Click(UIControlName.UI_MainUI, "SignIn");
            // Waiting for !Got ensures the screen shows a state where today's sign-in is still
            // open.
            Until(() => Shown(UIControlName.UI_SignIn) && !Got());
            // Today, day 1, carries the guide tip and an enabled button; day 2's button is
            // disabled.
            Assert.True(Active(Day(1), "guid_tip"));
            Assert.True(QuickTool.FindChildRecursively(Day(1), "Btn").GetComponent<UIButton>().enabled);
            Assert.False(QuickTool.FindChildRecursively(Day(2), "Btn").GetComponent<UIButton>().enabled);
            int gas = Account.gas;

            SignIn(1);
            Until(() => Shown(UIControlName.UI_RewardList) && Got());
            Assert.Equal(gas + 300, Account.gas);
            // Day 1 now shows the signed mark, and its guide tip is gone.
            Assert.True(Active(Day(1), "Tip_Signed"));
            Assert.False(Active(Day(1), "guid_tip"));
            Click(UIControlName.UI_SignIn, "Btn_Close");
            Assert.False(Shown(UIControlName.UI_SignIn));
        }

        [Fact]
        public void SignInDays()
        {
            EnterGarage();
            Click(UIControlName.UI_MainUI, "SignIn");
            Until(() => Shown(UIControlName.UI_SignIn) && !Got());

            // Only today's day: the next one's button, and today's once taken, send nothing.
            SignIn(2);
            SignIn(1);
            Until(Got);
            SignIn(1);
            SignIn(2);
            // A hundred frames give any stray request time to be answered. No message box and no
            // mark on day 2 show that none was sent.
            StandInDriver.Frames(100);
            Assert.False(Shown(UIControlName.UI_MessageBox));
            Assert.False(Active(Day(2), "Tip_Signed"));

            // The next day, the second day can be signed.
            m_server.ClockOffset += 86400;
            EnterGarage(false);
            Click(UIControlName.UI_MainUI, "SignIn");
            Until(() => Shown(UIControlName.UI_SignIn) && !Got());
            Assert.True(Active(Day(1), "Tip_Signed"));
            Assert.True(Active(Day(2), "guid_tip"));
            int steel = Account.steel;
            SignIn(2);
            Until(Got);
            Assert.True(Active(Day(2), "Tip_Signed"));
            // Day 2 gives 300 steel.
            Assert.Equal(steel + 300, Account.steel);
        }

        static Transform TaskCell(string title)
        {
            // Returns the first row with a matching title, or null when there is none;
            // TasksRewardAndGoTo uses null to show a claimed task is gone.
            Transform grid = Child(UIControlName.UI_Task, "Grid_Task").transform;
            for (int i = 0; i < grid.childCount; i++)
            {
                if (Text(grid.GetChild(i), "Label_m_TaskTitle") == title)
                    return grid.GetChild(i);
            }
            return null;
        }

        static void OpenTasks()
        {
            OpenList(UIControlName.UI_MainUI, "Task", UIControlName.UI_Task, "Grid_Task");
        }

        [Fact]
        public void TasksRewardAndGoTo()
        {
            // 13:00 falls inside the midday window of 12:00 to 14:00, so its claim button shows.
            AtHour(13);
            EnterGarage();
            OpenTasks();

            // The daily tab: the midday task can be claimed in its hours, the others lead to their screens.
            Assert.Equal(4, Child(UIControlName.UI_Task, "Grid_Task").transform.childCount);
            Transform battles = TaskCell("Win 3 battles");
            Assert.True(Active(battles, "Btn_GoTo"));
            Assert.True(Active(battles, "Container_Exp"));
            // The battle task offers 100 exp and a button leading to its screen.
            Assert.Equal("100", Text(battles, "Label_m_ExpNum"));
            Transform midday = TaskCell("Midday supplies");
            Assert.True(Active(midday, "Btn_Get"));
            Assert.False(Active(midday, "Btn_GoTo"));
            int shell = Account.shell;

            Press(midday, "Btn_Get");
            // Claiming closes the task screen, shows the reward list and adds 300 shell.
            Until(() => Shown(UIControlName.UI_RewardList) && !Shown(UIControlName.UI_Task));
            Assert.Equal(shell + 300, Account.shell);

            // The PVP task leads to the PVP screen.
            OpenTasks();
            // The claimed task is no longer listed.
            Assert.Null(TaskCell("Midday supplies"));
            Press(TaskCell("Fight a PVP battle"), "Btn_GoTo");
            Assert.False(Shown(UIControlName.UI_Task));
            // GoTo closes the task screen and shows the PvP section.
            Assert.True(Shown(UIControlName.UI_PvPSection));
        }

        [Fact]
        public void TaskTimeLimit()
        {
            // Before its hours (12:00 to 14:00 of the server's day) the midday task cannot be claimed.
            AtHour(11);
            EnterGarage();
            OpenTasks();
            // The midday task's window is entry 10002, checked against the server's day below.
            TaskTimecfg window = GameDataCenter.Instance.TaskTime.DataHandler[10002];
            // Integer division floors the server time to its day's midnight; for example 100000 /
            // 86400 * 86400 gives 86400.
            int day = GameDataCenter.Instance.ServerTime.m_currentTimer / 86400 * 86400;
            Assert.Equal(day + 12 * 3600, window.beginTime);
            Assert.Equal(day + 14 * 3600, window.endTime);
            // At 11:00 the claim button is hidden.
            Assert.False(Active(TaskCell("Midday supplies"), "Btn_Get"));
            Click(UIControlName.UI_Task, "Btn_Close");

            AtHour(13);
            OpenTasks();
            Assert.True(Active(TaskCell("Midday supplies"), "Btn_Get"));

            // The hours end while the screen is open.
            AtHour(15);
            int shell = Account.shell;
            Press(TaskCell("Midday supplies"), "Btn_Get");
            Refused("task not finished");
            Assert.Equal(shell, Account.shell);
        }

        [Fact]
        public void RanksShowOwnRowsAndSwitchTabs()
        {
            EnterGarage();
            Click(UIControlName.UI_MainUI, "Btn_Rank");
            Transform level = null;
            // The level tab is shown first; the wait lasts until its grid has rows.
            Until(() => Shown(UIControlName.UI_Ranking) && (level = Child(UIControlName.UI_Ranking, "Container_LevelRank").transform).gameObject.activeSelf
                && QuickTool.FindChildRecursively(level, "Grid_RankNormal").childCount > 0);

            // The only player is first in each rank, shown in the list and chosen in the detail.
            Transform row = QuickTool.FindChildRecursively(level, "Grid_RankNormal").GetChild(0);
            Assert.Equal("buyer", Text(row, "Label_m_PlayerName"));
            // The player's row is checked, and since the player is in the list, the own-row
            // container stays hidden.
            Assert.True(Active(row, "Sprite_CheckMark"));
            Assert.False(Active(level, "Container_RankPlayer"));
            Assert.Equal("1", Text(level, "Label_m_RankDetail"));
            // A player's own detail offers no friend button.
            Assert.False(Active(level, "Btn_Friend"));
            Assert.True(Child(UIControlName.UI_Ranking, "Item1").transform.Find("checkmark").gameObject.activeSelf);

            // Item2 switches to the fight rank, hiding the level rank and Item1's check mark.
            Click(UIControlName.UI_Ranking, "Item2");
            Transform fight = Child(UIControlName.UI_Ranking, "Container_FightRank").transform;
            Assert.True(fight.gameObject.activeSelf);
            Assert.False(level.gameObject.activeSelf);
            Assert.False(Child(UIControlName.UI_Ranking, "Item1").transform.Find("checkmark").gameObject.activeSelf);
            Assert.Equal(LeeUtility.Instance.GetDefaultTank().tankcfg.tankname, Text(fight, "Label_m_TankName"));
            // The fight detail shows the default tank with five equipment slots.
            Assert.Equal(5, QuickTool.FindChildRecursively(fight, "Grid_TankEquip").childCount);

            // Item3 switches to the collection rank, with the first entry's collection rate.
            Click(UIControlName.UI_Ranking, "Item3");
            Transform collect = Child(UIControlName.UI_Ranking, "Container_CollectRank").transform;
            Assert.True(collect.gameObject.activeSelf);
            Assert.False(fight.gameObject.activeSelf);
            Assert.Equal("buyer", Text(collect, "Label_m_PlayerNameDetail"));
            Assert.Equal(GameDataCenter.Instance.RankingCollectList[0].rateoftankcollection.ToString(), Text(collect, "Label_m_CollectDetail"));
        }

        /// <summary>Other players register, each in a session of its own, and win the first section if told.</summary>
        void Players(int count, bool win)
        {
            for (int i = 0; i < count; i++)
            {
                // One HttpClient per player, so each registration runs in a session of its own.
                using (HttpClient http = new HttpClient())
                {
                    // .Result blocks until the post completes, and EnsureSuccessStatusCode throws
                    // on a non-success status, which fails the test.
                    Action<string, string> post = (page, form) => http.PostAsync("http://127.0.0.1:" + m_port + "/" + page,
                        new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
                    post(TKMsgConstant.Page_login, "act=Reg&account=ahead" + i + "&password=secret");
                    // continue leaves the using block, which disposes the client before the next
                    // player.
                    if (!win) continue;
                    post(TKMsgConstant.Page_pve, "act=PVEFightStart&chapterId=0&sectionId=0");
                    // The records JSON is escaped so it survives as a single form value.
                    post(TKMsgConstant.Page_pve, "act=PVEFightExit&records=" + Uri.EscapeDataString("{\"4\":1}"));
                }
            }
        }

        [Fact]
        public void RankOutOfTheListInItsOwnRow()
        {
            // First, the player is in the list: its own row is hidden.
            EnterGarage();
            Click(UIControlName.UI_MainUI, "Btn_Rank");
            Transform level = Child(UIControlName.UI_Ranking, "Container_LevelRank").transform;
            Until(() => QuickTool.FindChildRecursively(level, "Grid_RankNormal").childCount > 0);
            Assert.False(Active(level, "Container_RankPlayer"));
            // Returns to the main UI, so the next click reopens the rank screen and fetches it
            // again.
            Click(UIControlName.UI_Top, "Button_Return");

            // 1999 players win a battle and pass it: from 2000 on, the own row says the player is out of the rank.
            Players(1999, true);
            bool ranked = false;
            // The hook makes the wait depend on this opening's rank answer, not on data left from
            // the first opening.
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetTopRank, data => ranked = true);
            Click(UIControlName.UI_MainUI, "Btn_Rank");
            Until(() => ranked);
            // The player's entry is 2000, which is out of the shown rank, so the out-of-rank label
            // appears.
            Assert.Equal(2000, GameDataCenter.Instance.RankingLevelList.Find(r => r.Uid == Account.uid).Rank);
            Assert.True(Active(level, "Container_RankPlayer"));
            Assert.True(Active(level, "Label_OutRankLevel"));
        }

        [Fact]
        public void RankBelowTheTopTenInItsOwnRow()
        {
            // Ten players who registered earlier rank above this one.
            Players(10, false);
            EnterGarage();
            Click(UIControlName.UI_MainUI, "Btn_Rank");
            Transform level = Child(UIControlName.UI_Ranking, "Container_LevelRank").transform;
            Transform grid = QuickTool.FindChildRecursively(level, "Grid_RankNormal");
            Until(() => grid.childCount > 0);

            // The list holds the first ten, the first chosen; the player's own row sits below it.
            Assert.Equal(10, grid.childCount);
            Assert.Equal("ahead0", Text(level, "Label_m_PlayerNameDetail"));
            Assert.True(Active(level, "Btn_Friend"));
            Transform own = QuickTool.FindChildRecursively(level, "Container_RankPlayer");
            Assert.True(own.gameObject.activeSelf);
            // Rank 11 is the place after the ten ahead.
            Assert.Equal("11", Text(own, "Label_m_Rank"));
            Assert.Equal("buyer", Text(own, "Label_m_PlayerNameMine"));
            Assert.False(Active(own, "Label_OutRankLevel"));

            // Clicking the own row moves the detail to the player, hiding the friend button.
            own.gameObject.SendMessage("OnClick");
            Assert.Equal("buyer", Text(level, "Label_m_PlayerNameDetail"));
            Assert.Equal("11", Text(level, "Label_m_RankDetail"));
            Assert.False(Active(level, "Btn_Friend"));
        }

        [Fact]
        public void BroadcastAndAnnouncement()
        {
            EnterGarage();
            // The broadcast marquee appears after entering the garage.
            Until(() => Shown(UIControlName.UI_Broadcast));
            Assert.Equal("Supplies are handed out every day from 12:00 to 14:00 (UTC).", Text(UIControlName.UI_Broadcast, "Label_Boardcast"));

            // Each line's tween ends in OnMessageFinished: the next line, then the marquee hides.
            Until(() => Text(UIControlName.UI_Broadcast, "Label_Boardcast") == "Finish the campaign to unlock the VK3601.");
            // After its last line the marquee hides.
            Until(() => !Shown(UIControlName.UI_Broadcast));

            // The announcement may still be open from the login, so it is closed first; the check
            // then shows that Btn_Option opened it.
            if (Shown(UIControlName.UI_Announcement))
                Click(UIControlName.UI_Announcement, "Btn_Close");
            Click(UIControlName.UI_Top, "Btn_Option");
            Assert.True(Shown(UIControlName.UI_Announcement));
            Assert.Equal(GameDataCenter.Instance.AnnouncementStr, Text(UIControlName.UI_Announcement, "Label_Content"));
        }

        static Transform Challenge(string child)
        {
            return Child(UIControlName.UI_Challenge, child).transform;
        }

        /// <summary>Opens the expeditions as the garage's guide button does and waits for the list.</summary>
        static void OpenChallenge()
        {
            // Every call adds a new hook with its own flag, so each opening waits for its own list
            // answer.
            bool listed = false;
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetExpeditionList, data => listed = true);
            // PushUI opens the screen directly, as the guide button does.
            GameUIControlManager.Instance.PushUI(UIControlName.UI_Challenge);
            Until(() => listed);
            Assert.Equal(3, Challenge("Grid_Expedition").childCount);
        }

        /// <summary>Chooses the expedition and puts the default tank in its first place.</summary>
        static void SetTank(int expedition)
        {
            Challenge("Grid_Expedition").GetChild(expedition).gameObject.SendMessage("OnClick");
            // The first team place opens the tank picker.
            Challenge("Grid_Team").GetChild(0).gameObject.SendMessage("OnClick");
            Assert.True(Challenge("Panel_TankSelect").gameObject.activeSelf);
            Transform tank = QuickTool.FindChildRecursively(Challenge("Panel_TankSelect"), "Grid").GetChild(0);
            tank.gameObject.SendMessage("OnClick");
            Assert.True(Active(tank, "Sprite_Selected"));
            // Confirm puts the chosen tank in the place; the server's answer then sets tankid1,
            // which callers wait for.
            Press(Challenge("Panel_TankSelect"), "Btn_Confirm");
        }

        static TKDataExpedition Expedition(int index)
        {
            // The tests treat index 0 as the patrol and index 2 as the raid, matching the grid's
            // rows.
            return GameDataCenter.Instance.ExpeditionList[index];
        }

        [Fact]
        public void ExpeditionFinishedNowAndRewarded()
        {
            EnterGarage();
            OpenChallenge();
            Transform patrol = Challenge("Grid_Expedition").GetChild(0);
            Assert.Equal("Patrol", Text(patrol, "Label_m_Title"));
            // The patrol runs ten minutes and has two team places.
            Assert.Equal("00:10:00", Text(patrol, "Label_m_Time"));
            Assert.True(Challenge("Container_Detail").gameObject.activeSelf);
            Assert.Equal("2/2", Text(Challenge("Container_Detail"), "Label_m_Team"));

            int tank = Account.DefaultTankUniqueID;
            SetTank(0);
            // tankid1 becomes the unique id of the tank in the first place.
            Until(() => Expedition(0).tankid1 == tank);
            // Opened on the filled place, the picker marks its tank, and confirm keeps it there.
            Challenge("Grid_Team").GetChild(0).gameObject.SendMessage("OnClick");
            Assert.True(Active(QuickTool.FindChildRecursively(Challenge("Panel_TankSelect"), "Grid").GetChild(0), "Sprite_Selected"));
            Press(Challenge("Panel_TankSelect"), "Btn_Confirm");
            Assert.True(Active(Challenge("Grid_Team").GetChild(0), "Sprite_Tank"));
            Press(Challenge("Container_Detail"), "Btn_StartExpedition");
            Until(() => Challenge("Container_Onwork").gameObject.activeSelf);
            Assert.False(Shown(UIControlName.UI_MessageBox));
            // Status 0 means running; these tests use -1 for idle and 1 for finished.
            Assert.Equal(0, Expedition(0).status);
            // Ten minutes left at one cash a minute costs 10.
            Assert.Equal("10", Text(Challenge("Container_Onwork"), "Label_m_BuyExpedition"));
            Assert.False(Active(Challenge("Container_Onwork"), "Btn_GetPrize"));

            // Finished at once for one cash a minute left.
            int cash = Account.cash;
            Press(Challenge("Container_Onwork"), "Btn_BuyExpedition");
            Transform buy = Challenge("Container_BuyExpedition");
            Assert.Equal("10", Text(buy, "Label_m_BuyNowCash"));
            Press(buy, "Btn_OK");
            Until(() => Active(Challenge("Container_Onwork"), "Btn_GetPrize"));
            Assert.Equal(cash - 10, Account.cash);
            Assert.True(Active(Challenge("Grid_Expedition").GetChild(0), "Sprite_FinishedMark"));

            // The reward, with both extras: a full team of tanks with a star.
            int gas = Account.gas, steel = Account.steel, shell = Account.shell;
            Press(Challenge("Container_Onwork"), "Btn_GetPrize");
            Until(() => Shown(UIControlName.UI_RewardList) && Challenge("Container_Detail").gameObject.activeSelf);
            Assert.Equal(gas + 300, Account.gas);
            Assert.Equal(steel + 300, Account.steel);
            Assert.Equal(shell + 300, Account.shell);
            // Cash lost 10 for finishing early and gained 20 from the reward.
            Assert.Equal(cash - 10 + 20, Account.cash);
            Assert.Equal(-1, Expedition(0).status);
            // The reward frees the team place, so tankid1 returns to 0.
            Assert.Equal(0, Expedition(0).tankid1);
        }

        [Fact]
        public void ExpeditionRules()
        {
            EnterGarage();
            OpenChallenge();
            Transform work = Challenge("Container_Onwork");

            // A team needs a tank.
            Press(Challenge("Container_Detail"), "Btn_StartExpedition");
            Refused("no tank in the team");

            // The raid runs an hour, which costs more cash to end at once than the account holds.
            SetTank(2);
            Until(() => Expedition(2).tankid1 != 0);
            Press(Challenge("Container_Detail"), "Btn_StartExpedition");
            Until(() => work.gameObject.activeSelf);
            // An hour is 60 minutes, so 60 cash, more than a new account's 50.
            Assert.Equal("60", Text(work, "Label_m_BuyExpedition"));
            Press(work, "Btn_BuyExpedition");
            Press(Challenge("Container_BuyExpedition"), "Btn_OK");
            Refused("not enough cash");

            // Its tank cannot join another team meanwhile.
            SetTank(0);
            // The tank is already in the raid, so it cannot join the patrol.
            Refused("tank already in a team");

            // More than half the time left, cancelling says so; later it says the other.
            Challenge("Grid_Expedition").GetChild(2).gameObject.SendMessage("OnClick");
            Press(work, "Btn_CancelExpedition");
            Transform cancel = Challenge("Container_CancelExpedition");
            // Just started, more than half of the 3600 s remain.
            Assert.True(Active(cancel, "Label_CancelExpeditionNone"));
            Assert.False(Active(cancel, "Label_CancelExpeditionHalf"));
            Press(cancel, "Btn_Cancel");
            // After 1900 s, 1700 s remain, which is under half (1800 s); the label then shows 29.
            m_server.ClockOffset += 1900;
            // Reopening fetches the list with the moved clock.
            OpenChallenge();
            Challenge("Grid_Expedition").GetChild(2).gameObject.SendMessage("OnClick");
            Assert.Equal("29", Text(work, "Label_m_BuyExpedition"));
            Press(work, "Btn_CancelExpedition");
            Assert.False(Active(cancel, "Label_CancelExpeditionNone"));
            Assert.True(Active(cancel, "Label_CancelExpeditionHalf"));
            Press(cancel, "Btn_OK");
            // Confirming the cancel returns the raid to idle with its detail shown.
            Until(() => Expedition(2).status == -1 && Challenge("Container_Detail").gameObject.activeSelf);

            // Started again, it is back once the server's clock passes its end.
            Press(Challenge("Container_Detail"), "Btn_StartExpedition");
            Until(() => Expedition(2).status == 0);
            // An hour after the new start is past the raid's end, so the reopened list reads
            // status 1.
            m_server.ClockOffset += 3600;
            OpenChallenge();
            Assert.Equal(1, Expedition(2).status);
            Assert.True(Active(Challenge("Grid_Expedition").GetChild(2), "Sprite_FinishedMark"));
        }
    }
}
