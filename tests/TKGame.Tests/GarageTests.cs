using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using TKData;
using TKMsg;
using UnityEngine;
using Xunit;
using static TKGame.Tests.TestGame;

namespace TKGame.Tests
{
    /// <summary>
    /// The garage jobs (issue 12) as a user runs them: logged in through the login screen against the
    /// stand-in server in process, a screen opened from the main menu, its buttons clicked, frames run
    /// until the answer is handled. What a job spends is earned first through the game's requests:
    /// battles won (the battle itself is not run here), task rewards taken.
    /// </summary>
    public class GarageTests : IDisposable
    {
        static int s_accounts;

        readonly string m_account = "garage" + ++s_accounts;

        public GarageTests()
        {
            StartProgram();
            LogIn(m_account, "Btn_Register");
            // The battle tutorial is over, so Enter leads to the garage.
            Request(() => TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial(), TKMsgHandler.ResponseID.Every);
            EnterGarage();
        }

        /// <summary>
        /// The program ends: its singletons go as a process exit drops them, so no later test meets
        /// this run's handlers.
        /// </summary>
        public void Dispose()
        {
            TestGame.DropSingletons();
        }

        /// <summary>
        /// A new run of the program, logged in and entered: the garage shows the default tank.
        /// </summary>
        void EnterGarage()
        {
            StartProgram();
            LogIn(m_account, "Btn_Login");
            Click(UIControlName.UI_Login, "Btn_Enter");
            // GetControl loads no screen: the garage is waited for, not loaded before the account is in.
            Until(() => GameUIControlManager.Instance.GetControl<GarageControl>() != null && Text(UIControlName.UI_Garage, "Label_m_TankName") != "");
        }

        static string Text(UIControlName name, string label)
        {
            return Child(name, label).GetComponent<UILabel>().text ?? "";
        }

        /// <summary>
        /// Sends a request and runs frames until its answer has been handled.
        /// </summary>
        static void Request(Action send, TKMsgHandler.ResponseID id)
        {
            bool done = false;
            GameHttpResponseManger.Instance.AddMap(id, data => done = true);
            send();
            Until(() => done);
        }

        /// <summary>
        /// Clicks a button whose request the server refuses; the message box shows the reason.
        /// </summary>
        static void Refused(UIControlName name, string button, string reason)
        {
            Click(name, button);
            Until(() => Shown(UIControlName.UI_MessageBox));
            Assert.Equal(reason, Text(UIControlName.UI_MessageBox, "Label_Message"));
            GameUIControlManager.Instance.HideUI(UIControlName.UI_MessageBox);
        }

        static void WinSection(int chapter, int section)
        {
            Request(() => TKMsgManager.MsgHandler.ClientReq_PVEFightStart(GameMode.PVE, PVESectionDifficulty.Easy, chapter, section),
                TKMsgHandler.ResponseID.PVEFightStart);
            Request(() => TKMsgManager.MsgHandler.ClientReq_PVEFightExit(new Dictionary<FightRecordType, int> { { FightRecordType.Result, 1 } }),
                TKMsgHandler.ResponseID.PVEFightExit);
        }

        static void TaskReward(int taskId)
        {
            Request(() => TKMsgManager.MsgHandler.ClientReq_GetTaskReward(taskId), TKMsgHandler.ResponseID.GetTaskReward);
        }

        static GameDataCenter Data { get { return GameDataCenter.Instance; } }

        static int Chips(int chipId)
        {
            return Data.UserChips.DataHandler.MapValue.ContainsKey(chipId) ? Data.UserChips.DataHandler.GetValue(chipId).num : 0;
        }

        static int Parts(int equipId)
        {
            return Data.UserEquips.DataHandler.MapValue.ContainsKey(equipId) ? Data.UserEquips.DataHandler.GetValue(equipId).num : 0;
        }

        static UserTank Tank(int tankid)
        {
            return Data.UserTanks.DataHandler.MapValue.Values.FirstOrDefault(t => t.tankid == tankid);
        }

        /// <summary>
        /// The list of rewards shows one row per reward of the last answer, and closes on confirm.
        /// </summary>
        static void RewardsShown(int rows)
        {
            Until(() => Shown(UIControlName.UI_RewardList));
            Transform grid = Child(UIControlName.UI_RewardList, "Grid_m_ItemList").transform;
            Assert.Equal(rows, Enumerable.Range(0, grid.childCount).Count(i => grid.GetChild(i).gameObject.activeSelf));
            Assert.Empty(Data.Reward.RewardList);
            Click(UIControlName.UI_RewardList, "Btn_Confirm");
            Assert.False(Shown(UIControlName.UI_RewardList));
        }

        [Fact]
        public void ChooseDefaultTank()
        {
            // The task chain of a new account ends in a Sherman: win the first section, upgrade the
            // tank, raise a part to level 2.
            int t26 = Data.UserAccountInfo.DataHandler.DefaultTankUniqueID;
            WinSection(0, 0);
            TaskReward(1001);
            Request(() => TKMsgManager.MsgHandler.ClientReq_EnhanceTank(t26), TKMsgHandler.ResponseID.EnhanceTank);
            TaskReward(1002);
            Request(() => TKMsgManager.MsgHandler.ClientReq_Enhance(ItemType.tankequip, 1, t26, 1011), TKMsgHandler.ResponseID.Enhance);
            TaskReward(1003);
            int sherman = Tank(15).uniqueTankID;
            Assert.Contains(sherman, Data.NewTanks);

            // Back in the garage from another screen, the list holds the new tank.
            Click(UIControlName.UI_MainUI, "Btn_Technology");
            Until(() => Shown(UIControlName.UI_Technology) && Child(UIControlName.UI_Technology, "Container_TankLvUp").activeSelf);
            Click(UIControlName.UI_Top, "Button_Return");
            GameObject element = Child(UIControlName.UI_ContainerTanks, sherman.ToString());
            Assert.True(QuickTool.FindChildRecursively(element.transform, "Sprite_New").gameObject.activeSelf);

            element.SendMessage("OnClick");
            Until(() => Data.UserAccountInfo.DataHandler.DefaultTankUniqueID == sherman);
            StandInDriver.Frame();
            Assert.Equal("M4 Sherman", Text(UIControlName.UI_Garage, "Label_m_TankName"));
            UserTank tank = Tank(15);
            int atk = new[] { tank.cannon_equipcfg, tank.turret_equipcfg, tank.armor_equipcfg, tank.track_equipcfg, tank.engine_equipcfg }.Sum(c => c.damage);
            Assert.Equal(atk.ToString(), Text(UIControlName.UI_Garage, "Label_m_Atk"));
            Assert.False(QuickTool.FindChildRecursively(element.transform, "Sprite_New").gameObject.activeSelf);
            Assert.DoesNotContain(sherman, Data.NewTanks);

            // The server kept the choice and the report: the next run starts on the Sherman, not new.
            EnterGarage();
            Assert.Equal(sherman, Data.UserAccountInfo.DataHandler.DefaultTankUniqueID);
            Assert.DoesNotContain(sherman, Data.NewTanks);
            Assert.Equal("M4 Sherman", Text(UIControlName.UI_Garage, "Label_m_TankName"));
        }

        [Fact]
        public void UpgradeTank()
        {
            Click(UIControlName.UI_MainUI, "Btn_Technology");
            // The screen opens on the tree of the default T-26, at its level-up costs.
            Until(() => Shown(UIControlName.UI_Technology) && Child(UIControlName.UI_Technology, "Container_TankLvUp").activeSelf);
            Assert.Equal("200", Text(UIControlName.UI_Technology, "Label_m_Need1"));
            int steel = Data.UserAccountInfo.DataHandler.steel;

            Refused(UIControlName.UI_Technology, "Btn_TankLvUp", "not enough chips");
            Assert.NotNull(Tank(6));
            Assert.Equal(steel, Data.UserAccountInfo.DataHandler.steel);

            WinSection(0, 0);
            TaskReward(1001);
            Assert.Equal(5, Chips(311));
            steel = Data.UserAccountInfo.DataHandler.steel;
            Click(UIControlName.UI_Technology, "Btn_TankLvUp");
            Until(() => Tank(4) != null);
            StandInDriver.Frame();
            Assert.Null(Tank(6));
            Assert.Equal(0, Chips(311));
            Assert.Equal(steel - 200, Data.UserAccountInfo.DataHandler.steel);
            Assert.Equal("500", Text(UIControlName.UI_Technology, "Label_m_Need1"));
        }

        [Fact]
        public void ModifyTank()
        {
            // Ten wins of the first section drop the chips of a Long Gun.
            for (int i = 0; i < 10; i++)
                WinSection(0, 0);
            Request(() => TKMsgManager.MsgHandler.ClientReq_ChipCompose(321), TKMsgHandler.ResponseID.ChipCompose);

            Click(UIControlName.UI_MainUI, "Btn_TankMod");
            Until(() => Shown(UIControlName.UI_TankMod));
            Assert.Equal("T-26", Text(UIControlName.UI_TankMod, "Label_m_TankName"));
            Assert.Equal("Gun Mk1", Text(UIControlName.UI_TankMod, "Label_m_AtkName"));
            Assert.Equal("Standard", Text(UIControlName.UI_TankMod, "Label_m_AtkQulaity"));
            Assert.Equal("Germany", Text(UIControlName.UI_TankMod, "Label_m_Nation"));
            Assert.Equal("Upgrade Tank", Text(UIControlName.UI_Top, "Label_m_CurrentTitle"));
            Click(UIControlName.UI_TankMod, "Btn_TipAtk");
            Assert.True(Shown(UIControlName.UI_AttributeTip));
            Assert.Equal("The damage of all the tank's parts.", Text(UIControlName.UI_AttributeTip, "Label_Content"));
            Click(UIControlName.UI_AttributeTip, "Btn_Close");

            Click(UIControlName.UI_TankMod, "Btn_Atk");
            Assert.True(Child(UIControlName.UI_TankMod, "Container_PartsDetail").activeSelf);
            Assert.Equal("Gun Mk1", Text(UIControlName.UI_TankMod, "Label_m_PartsNameDetail"));
            Assert.Equal("Damage", Text(UIControlName.UI_TankMod, "Label_m_Attribute1Name"));
            Assert.Equal("100", Text(UIControlName.UI_TankMod, "Label_m_UpgradeNeedSteel"));
            // The camera closes in on the gun.
            StandInDriver.Frames(100);
            Assert.Equal(TankModCameraCtl.Instance.m_Poses[1].z, GarageSceneControl.Instance.m_cameraLookAtControl.transform.localPosition.z, 2);

            int steel = Data.UserAccountInfo.DataHandler.steel;
            Click(UIControlName.UI_TankMod, "Btn_UpEquip");
            Until(() => LeeUtility.Instance.GetDefaultTank().cannon_equipid == 1012 && Data.UserAccountInfo.DataHandler.steel == steel - 100);
            StandInDriver.Frame();
            Assert.Equal("Gun Mk2", Text(UIControlName.UI_TankMod, "Label_m_PartsNameDetail"));

            // The list holds the Long Gun beside the gun on the tank; choosing it swaps them.
            Transform grid = Child(UIControlName.UI_TankMod, "Grid").transform;
            GameObject longGun = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject).First(g => g.activeSelf && g.name == "1021");
            Assert.Equal("Long Gun", QuickTool.FindChildRecursively(longGun.transform, "Label_m_PartsName").GetComponent<UILabel>().text);
            longGun.SendMessage("OnClick");
            Until(() => LeeUtility.Instance.GetDefaultTank().cannon_equipid == 1021);
            Assert.Equal(1, Data.UserEquips.DataHandler.GetValue(1012).num);
            Assert.False(Data.UserEquips.DataHandler.MapValue.ContainsKey(1021) && Data.UserEquips.DataHandler.GetValue(1021).num > 0);

            Click(UIControlName.UI_TankMod, "Btn_Attribute1");
            Assert.True(Shown(UIControlName.UI_AttributeTip));
            Assert.Equal("Damage of each hit.", Text(UIControlName.UI_AttributeTip, "Label_Content"));
        }

        [Fact]
        public void DevelopParts()
        {
            Click(UIControlName.UI_MainUI, "Btn_Tankman");
            Until(() => Shown(UIControlName.UI_PartsDevelop) && Child(UIControlName.UI_PartsDevelop, "Container_Develop").activeSelf);
            Assert.Equal("100", Text(UIControlName.UI_PartsDevelop, "Label_m_CostSteel"));
            Assert.Equal("30", Text(UIControlName.UI_PartsDevelop, "Label_m_CostCash"));
            Assert.Equal("270", Text(UIControlName.UI_PartsDevelop, "Label_m_CostCashTen"));
            Assert.Equal("Develop Parts", Text(UIControlName.UI_Top, "Label_m_CurrentTitle"));

            UserAccount account = Data.UserAccountInfo.DataHandler;
            int steel = account.steel, cash = account.cash;
            Click(UIControlName.UI_PartsDevelop, "Btn_NormalDevelop");
            RewardsShown(1);
            Assert.Equal(steel - 100, account.steel);
            // The cash develop is free once a day, the ten-times develop never.
            Assert.Equal("Free", Text(UIControlName.UI_PartsDevelop, "Label_m_NextTime"));
            Click(UIControlName.UI_PartsDevelop, "Btn_DiamondDevelop");
            RewardsShown(1);
            Assert.Equal(cash, account.cash);
            // The answer brings the next free time: the countdown runs, and the next cash develop is paid.
            Until(() => Text(UIControlName.UI_PartsDevelop, "Label_m_NextTime") != "Free");
            Click(UIControlName.UI_PartsDevelop, "Btn_DiamondDevelop");
            RewardsShown(1);
            Assert.Equal(cash - 30, account.cash);
            Refused(UIControlName.UI_PartsDevelop, "Btn_DiamondTenDevelop", "not enough cash");

            // The draws above give at most 7 Long Gun chips, a win one more: the compose spends the last 10.
            while (Chips(321) < 10)
                WinSection(0, 0);
            // The draws may have given parts too: rows are found by name, counts read before each step.
            int longGuns = Parts(1021);
            Click(UIControlName.UI_PartsDevelop, "Item2");
            Row("UI_ScrollView_ChipCompose", "Long Gun part").SendMessage("OnClick");
            Assert.Equal("10", Text(UIControlName.UI_PartsDevelop, "Label_m_NumberNow"));
            Assert.Equal("10", Text(UIControlName.UI_PartsDevelop, "Label_m_NumberRequired"));
            Assert.Equal("Elite", Text(UIControlName.UI_PartsDevelop, "Label_m_PartsQuality"));
            Assert.Equal("Damage", Text(UIControlName.UI_PartsDevelop, "Label_m_Attribure1Type"));
            Click(UIControlName.UI_PartsDevelop, "Btn_Compose");
            RewardsShown(1);
            Assert.Equal(0, Chips(321));
            Until(() => Text(UIControlName.UI_PartsDevelop, "Label_m_NumberNow") == "0");
            Assert.Equal(longGuns + 1, Parts(1021));

            int shell = account.shell;
            Click(UIControlName.UI_PartsDevelop, "Item3");
            Row("UI_ScrollView_EquipDeCompose", "Long Gun").SendMessage("OnClick");
            Assert.Equal("Long Gun", Text(UIControlName.UI_PartsDevelop, "Label_m_PartsNameDe"));
            Click(UIControlName.UI_PartsDevelop, "Btn_DeCompose");
            RewardsShown(3);
            Assert.Equal(shell + 20, account.shell);
            Assert.Equal(longGuns, Parts(1021));
        }

        /// <summary>The shown row of a UI_PartsDevelop list whose part is named so.</summary>
        static GameObject Row(string list, string name)
        {
            Transform grid = Child(UIControlName.UI_PartsDevelop, list).transform.Find("ScrollViewPanel/Grid");
            return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject)
                .First(g => g.activeSelf && QuickTool.FindChildRecursively(g.transform, "Label_m_PartsName").GetComponent<UILabel>().text == name);
        }

        [Fact]
        public void TechnologyGetTank()
        {
            Click(UIControlName.UI_MainUI, "Btn_Technology");
            Until(() => Shown(UIControlName.UI_Technology) && Child(UIControlName.UI_Technology, "Container_TankLvUp").activeSelf);
            Click(UIControlName.UI_Technology, "Btn_M");
            Until(() => Child(UIControlName.UI_Technology, "Container_TankInfo").activeSelf);
            Assert.Equal("M4 Sherman", Text(UIControlName.UI_Technology, "Label_m_TankNameGet"));
            Transform need = Child(UIControlName.UI_Technology, "Need_1").transform;
            Assert.Equal("10", QuickTool.FindChildRecursively(need, "Label_m_NumCost").GetComponent<UILabel>().text);
            Assert.Equal("0", QuickTool.FindChildRecursively(need, "Label_m_NumOwn").GetComponent<UILabel>().text);
            // Where the chip drops: the fourth section, not reached yet.
            need.SendMessage("OnClick");
            Assert.True(Child(UIControlName.UI_Technology, "Panel_GetParts").activeSelf);
            Assert.Equal("Sherman blueprint", Text(UIControlName.UI_Technology, "Panel_GetParts/Label_m_PartsName"));
            Assert.True(Child(UIControlName.UI_Technology, "Section_0/Sprite_Disable").activeSelf);
            Refused(UIControlName.UI_Technology, "Btn_GetTank", "not enough chips");

            // The Sherman's chips drop in the fourth section, one a win.
            for (int s = 0; s < 3; s++)
                WinSection(0, s);
            for (int i = 0; i < 10; i++)
                WinSection(1, 3);
            GameUIControlManager.Instance.HideUI(UIControlName.UI_LevelUp);
            int gas = Data.UserAccountInfo.DataHandler.gas;
            Click(UIControlName.UI_Technology, "Btn_GetTank");
            Until(() => Tank(15) != null);
            StandInDriver.Frame();
            Assert.Equal(gas - 200, Data.UserAccountInfo.DataHandler.gas);
            Assert.Equal(0, Chips(313));
            Assert.True(Shown(UIControlName.UI_RewardList));
            Assert.True(Child(UIControlName.UI_Technology, "Container_TankLvUp").activeSelf);

            // The S tree holds the T-34, whose blueprints drop in the last section.
            Click(UIControlName.UI_Technology, "Btn_S");
            Until(() => Child(UIControlName.UI_Technology, "Container_TankInfo").activeSelf);
            Assert.Equal("T-34", Text(UIControlName.UI_Technology, "Label_m_TankNameGet"));
            Assert.Equal(Data.TechCfglist[21].unlockcondition[0].itemcount.ToString(), QuickTool.FindChildRecursively(need, "Label_m_NumCost").GetComponent<UILabel>().text);
        }

        [Fact]
        public void WareHouse()
        {
            WinSection(0, 0);
            Click(UIControlName.UI_MainUI, "Btn_WareHouse");
            // The chip tab opens first: the Long Gun chip that the battle dropped.
            Transform grid = Child(UIControlName.UI_WareHouse, "Grid").transform;
            Until(() => grid.childCount == 1);
            Assert.Equal("x1", QuickTool.FindChildRecursively(grid.GetChild(0), "Label_Num").GetComponent<UILabel>().text);
            Assert.Equal("Long Gun part", QuickTool.FindChildRecursively(grid.GetChild(0), "Label_Name").GetComponent<UILabel>().text);

            // Items 2 to 4 are the shells, on their own tab; the others, such as the medical kits (item 1), on the item tab.
            Func<string, GameObject> cell = name => Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject)
                .First(g => g.activeSelf && QuickTool.FindChildRecursively(g.transform, "Label_Name").GetComponent<UILabel>().text == name);
            Dictionary<int, UserItem> items = Data.UserItems.DataHandler.MapValue;
            Click(UIControlName.UI_WareHouse, "Btn_Shell");
            StandInDriver.Frame();
            Assert.Equal(items.Keys.Count(id => id >= 2 && id <= 4), Enumerable.Range(0, grid.childCount).Count(i => grid.GetChild(i).gameObject.activeSelf));
            Assert.Equal("x" + items[3].num, QuickTool.FindChildRecursively(cell("AP shell").transform, "Label_Num").GetComponent<UILabel>().text);
            Click(UIControlName.UI_WareHouse, "Btn_Item");
            StandInDriver.Frame();
            Assert.Equal(items.Keys.Count(id => id < 2 || id > 4), Enumerable.Range(0, grid.childCount).Count(i => grid.GetChild(i).gameObject.activeSelf));
            cell("Medical kit").SendMessage("OnClick");
            Assert.True(Shown(UIControlName.UI_Dialog));
            Assert.Equal("Medical kit", Text(UIControlName.UI_Dialog, "Label_Title"));
            Assert.Equal(items[1].num.ToString(), Text(UIControlName.UI_Dialog, "Label_Number"));

            // A resource of the top bar opens its tip.
            Click(UIControlName.UI_Top, "Label_m_CurrentSteel");
            Assert.True(Shown(UIControlName.UI_ItemTip));
            Assert.Equal(Data.UserAccountInfo.DataHandler.steel.ToString(), Text(UIControlName.UI_ItemTip, "Label_m_NumCurrent"));
            Assert.Equal("Steel pays for upgrades.", Text(UIControlName.UI_ItemTip, "Label_Description"));
            Click(UIControlName.UI_ItemTip, "Sprite_Frame");
            Assert.False(Shown(UIControlName.UI_ItemTip));
        }

        [Fact]
        public void LevelUp()
        {
            // 60 + 100 (the task) + 80 experience passes the 200 of level 2.
            WinSection(0, 0);
            TaskReward(1001);
            Assert.False(Shown(UIControlName.UI_LevelUp));
            WinSection(0, 1);
            Until(() => Shown(UIControlName.UI_LevelUp));
            StandInDriver.Frame();
            Assert.Equal(2, Data.UserAccountInfo.DataHandler.level);
            Assert.Equal("1", Text(UIControlName.UI_LevelUp, "Label_m_LevelNow"));
            Assert.Equal("2", Text(UIControlName.UI_LevelUp, "Label_m_LevelNext"));
            Assert.Equal("Private", Text(UIControlName.UI_LevelUp, "Label_m_MilitaryNow"));
            Assert.Equal("Corporal", Text(UIControlName.UI_LevelUp, "Label_m_MilitaryNext"));
            Assert.Equal("1200", Text(UIControlName.UI_LevelUp, "Label_m_CurrencyGasNext"));
        }

        /// <summary>
        /// The server's preconditions of the garage requests, each refused with its reason.
        /// </summary>
        [Fact]
        public void GarageRequestsRefusedWithoutTheirPreconditions()
        {
            int t26 = Data.UserAccountInfo.DataHandler.DefaultTankUniqueID;
            Action<Action, string> refused = (send, reason) =>
            {
                send();
                Until(() => Shown(UIControlName.UI_MessageBox));
                Assert.Equal(reason, Text(UIControlName.UI_MessageBox, "Label_Message"));
                GameUIControlManager.Instance.HideUI(UIControlName.UI_MessageBox);
            };
            refused(() => TKMsgManager.MsgHandler.ClientReq_SetDefaultTank(t26 + 1000), "no such tank");
            refused(() => TKMsgManager.MsgHandler.ClientReq_GetTechTank(18), "the tank before it is not owned");
            refused(() => TKMsgManager.MsgHandler.ClientReq_GetTechTank(6), "tank already owned");
            refused(() => TKMsgManager.MsgHandler.ClientReq_Enhance(ItemType.tankequip, 1, t26, 2011), "that part is not on the tank");
            refused(() => TKMsgManager.MsgHandler.ClientReq_ResetTankEquip(t26, 1, 1011, 1021), "part not in store");
            refused(() => TKMsgManager.MsgHandler.ClientReq_EquipDeCompose(1011), "part not in store");
            refused(() => TKMsgManager.MsgHandler.ClientReq_ChipCompose(311), "this chip builds nothing");

            // A part at its top level is upgraded no further, and what was refused cost nothing.
            int steel = Data.UserAccountInfo.DataHandler.steel;
            Request(() => TKMsgManager.MsgHandler.ClientReq_Enhance(ItemType.tankequip, 1, t26, 1011), TKMsgHandler.ResponseID.Enhance);
            Assert.Equal(steel - 100, Data.UserAccountInfo.DataHandler.steel);
            refused(() => TKMsgManager.MsgHandler.ClientReq_Enhance(ItemType.tankequip, 1, t26, 1012), "part at top level");
            Assert.Equal(steel - 100, Data.UserAccountInfo.DataHandler.steel);
            Assert.Equal(6, Data.UserTanks.DataHandler.GetValue(t26).tankid);
        }
    }
}
