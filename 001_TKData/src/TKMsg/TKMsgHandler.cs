using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using TKData;
using TKNetwork;

namespace TKMsg
{
    /// <summary>
    /// Builds every HTTP request of the game: the form "act=Name" plus its parameters, posted to a
    /// page of TKMsgConstant. Each answer is handed to GameHttpResponseManger with its ResponseID
    /// and the step that reads it into GameDataCenter.
    /// </summary>
    public class TKMsgHandler
    {
        public enum ResponseID
        {
            Every,
            Reg,
            Login,
            SLogin,
            GetCDNList,
            ServerList,
            GetAnnouncement,
            SppLogin,
            GetVersion,
            GetStaticData,
            SyncInfo,
            GetAllTank,
            GetHouseList,
            GetShop,
            GetLotteryList,
            BuyLottery,
            GetSeven,
            GetBroadcast,
            GetMailList,
            ReadMail,
            GetActiveStatus,
            GetReward,
            GetTopRank,
            GetFriendList,
            GetTaskList,
            GetTaskReward,
            SetDefaultTank,
            Enhance,
            EnhanceTank,
            GetTechTank,
            TankEquipChange,
            ChipCompose,
            EquipDecompose,
            PVEFightStart,
            PVEFightExit,
            GetPVPReward,
            GetBoxReward,
            GetExpeditionList,
            StartExpedition,
            CancelExpedition,
            FinishExpeditionNow,
            GetExpeditionReward,
            SetTankToExpedition,
        }

        /// <summary>
        /// Posts act=<paramref name="act"/> and the name/value pairs of <paramref name="fields"/>.
        /// The answer is read into GameDataCenter and handed to the listeners of
        /// <paramref name="id"/> on the main thread; a null id has no listener.
        /// </summary>
        void Send(string page, string act, ResponseID? id, params object[] fields)
        {
            bool login = (page == TKMsgConstant.Page_login && act != "LoginGameServer") || act == "GetAnnouncement";
            string url = (login ? GameDataCenter.Instance.HttpLoginServer : GameDataCenter.Instance.CurWebServer) + page;
            StringBuilder form = new StringBuilder("act=" + act);
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                object value = fields[i + 1];
                string text = value is bool ? ((bool)value ? "1" : "0") : value is Enum ? Convert.ToInt32(value).ToString() : value.ToString();
                form.Append("&" + fields[i] + "=" + Uri.EscapeDataString(text));
            }
            bool session = act == "Reg" || act == "Login" || act == "sLogin" || act == "LoginGameServer";
            // Taken here, on the main thread: the answer comes on the web thread, where no singleton is made.
            GameHttpResponseManger answers = GameHttpResponseManger.Instance;
            TKNetworkManager.Instance.WebRequest.SendWebRequsetAsyn(url, form, data =>
            {
                if (id.HasValue)
                    answers.Dispatch(id.Value, data, TKDataAnswer.Read);
            }, session);
        }

        public void ClientReq_Reg(string account, string password)
        {
            Send(TKMsgConstant.Page_login, "Reg", ResponseID.Reg, "account", account, "password", password);
        }

        public void ClientReq_Login(string account, string password)
        {
            Send(TKMsgConstant.Page_login, "Login", ResponseID.Login, "account", account, "password", password);
        }

        public void ClientReq_sLogin()
        {
            Send(TKMsgConstant.Page_login, "sLogin", ResponseID.SLogin);
        }

        public void ClientReq_GetCDNList()
        {
            Send(TKMsgConstant.Page_login, "GetCDNList", ResponseID.GetCDNList);
        }

        public void ClientReq_serverlist()
        {
            Send(TKMsgConstant.Page_login, "serverlist", ResponseID.ServerList);
        }

        public void ClientReq_GetAnnouncement()
        {
            Send(TKMsgConstant.Page_comment, "GetAnnouncement", ResponseID.GetAnnouncement);
        }

        public void ClientReq_LoginGameServer()
        {
            UserInfo info = GameDataCenter.Instance.UserInfo;
            Send(TKMsgConstant.Page_login, "LoginGameServer", null, "PUID", info.PUID, "PTime", info.PTime, "PSign", info.PSign);
        }

        public void ClientReq_SppLogin()
        {
            Send(TKMsgConstant.Page_spp, "SppLogin", ResponseID.SppLogin);
        }

        public void ClientReq_GetVersion()
        {
            Send(TKMsgConstant.Page_user, "GetVersion", ResponseID.GetVersion);
        }

        public void ClientReq_GetStaticData()
        {
            Send(TKMsgConstant.Page_user, "GetStaticData", ResponseID.GetStaticData);
        }

        public void ClientReq_GetUserCash()
        {
            Send(TKMsgConstant.Page_user, "GetUserCash", ResponseID.SyncInfo);
        }

        public void ClientReq_SetUserClientData()
        {
            Send(TKMsgConstant.Page_user, "SetUserClientData", null, "data", GameDataCenter.Instance.WriteRemoteClientData());
        }

        public void ClientReq_GetShop()
        {
            Send(TKMsgConstant.Page_shop, "GetShop", ResponseID.GetShop);
        }

        public void ClientReq_GetLotteryList()
        {
            Send(TKMsgConstant.Page_shop, "GetLotteryList", ResponseID.GetLotteryList);
        }

        /// <summary>num: 0 free draw, 1 one, 2 ten (lottery); 1 for a shop item.</summary>
        public void ClientReq_BuyGoods(int goodsid, int num)
        {
            Send(TKMsgConstant.Page_shop, "BuyGoods", ResponseID.BuyLottery, "goodsid", goodsid, "num", num);
        }

        public void ClientReq_BuyGoods(int goodsid, ShopBuyPriceType priceType, int num)
        {
            Send(TKMsgConstant.Page_shop, "BuyGoods", ResponseID.BuyLottery, "goodsid", goodsid, "priceType", priceType, "num", num);
        }

        public void ClientReq_GetSeven(int day)
        {
            Send(TKMsgConstant.Page_user, "GetSeven", ResponseID.GetSeven, "day", day);
        }

        public void ClientReq_GetBroadcast()
        {
            Send(TKMsgConstant.Page_comment, "GetBroadcast", ResponseID.GetBroadcast);
        }

        public void ClientReq_GetMailList()
        {
            Send(TKMsgConstant.Page_mail, "GetMailList", ResponseID.GetMailList);
        }

        public void ClientReq_ReadMail(int mailId)
        {
            Send(TKMsgConstant.Page_mail, "ReadMail", ResponseID.ReadMail, "mailId", mailId);
        }

        /// <summary>mailId 0 claims every mail. The prize screen redraws on GetActiveStatus.</summary>
        public void ClientReq_GetPrizeReward(int mailId)
        {
            Send(TKMsgConstant.Page_mail, "GetPrizeReward", ResponseID.GetActiveStatus, "mailId", mailId);
        }

        public void ClientReq_GetActiveStatus()
        {
            Send(TKMsgConstant.Page_shop, "GetActiveStatus", ResponseID.GetActiveStatus);
        }

        public void ClientReq_GetReward()
        {
            Send(TKMsgConstant.Page_shop, "GetReward", ResponseID.GetReward);
        }

        public void ClientReq_GetTopRank()
        {
            Send(TKMsgConstant.Page_rank, "GetTopRank", ResponseID.GetTopRank);
        }

        public void ClientReq_GetFriendList(List<string> friendIds)
        {
            Send(TKMsgConstant.Page_friend, "GetFriendList", ResponseID.GetFriendList, "friendIds", string.Join(",", friendIds));
        }

        public void ClientReq_GetTaskList()
        {
            Send(TKMsgConstant.Page_task, "GetTaskList", ResponseID.GetTaskList);
        }

        public void ClientReq_GetTaskReward(int taskId)
        {
            Send(TKMsgConstant.Page_task, "GetTaskReward", ResponseID.GetTaskReward, "taskId", taskId);
        }

        public void ClientReq_SetDefaultTank(int uniqueTankID)
        {
            Send(TKMsgConstant.Page_user, "SetDefaultTank", ResponseID.SetDefaultTank, "uniqueTankID", uniqueTankID);
        }

        public void ClientReq_Enhance(ItemType type, int equipIdx, int uniqueTankID, int tankequipid)
        {
            // The part that the upgrade puts in the slot, which TankModControl lists when the answer comes.
            GameDataCenter.Instance.NewEquipId = GameDataCenter.Instance.TankequipCfglist.GetValue(tankequipid).nexttankequipid;
            Send(TKMsgConstant.Page_enhance, "Enhance", ResponseID.Enhance, "type", type, "equipIdx", equipIdx, "uniqueTankID", uniqueTankID, "tankequipid", tankequipid);
        }

        public void ClientReq_EnhanceTank(int uniqueTankID)
        {
            Send(TKMsgConstant.Page_tank, "EnhanceTank", ResponseID.EnhanceTank, "uniqueTankID", uniqueTankID);
        }

        public void ClientReq_GetTechTank(int techId)
        {
            Send(TKMsgConstant.Page_tech, "GetTechTank", ResponseID.GetTechTank, "techId", techId);
        }

        public void ClientReq_ResetTankEquip(int uniqueTankID, int equipIdx, int tankequipid, int itemId)
        {
            Send(TKMsgConstant.Page_tank, "ResetTankEquip", ResponseID.TankEquipChange, "uniqueTankID", uniqueTankID, "equipIdx", equipIdx, "tankequipid", tankequipid, "itemId", itemId);
        }

        public void ClientReq_ChipCompose(int chipId)
        {
            Send(TKMsgConstant.Page_warehouse, "ChipCompose", ResponseID.ChipCompose, "chipId", chipId);
        }

        public void ClientReq_EquipDeCompose(int equipId)
        {
            Send(TKMsgConstant.Page_warehouse, "EquipDeCompose", ResponseID.EquipDecompose, "equipId", equipId);
        }

        public void ClientReq_PVEFightStart(GameMode mode, PVESectionDifficulty difficulty, int chapterId, int sectionId)
        {
            Send(TKMsgConstant.Page_pve, "PVEFightStart", ResponseID.PVEFightStart, "mode", mode, "difficulty", difficulty, "chapterId", chapterId, "sectionId", sectionId);
        }

        /// <summary>records go as a JSON object {"&lt;FightRecordType int&gt;": count}.</summary>
        public void ClientReq_PVEFightExit(Dictionary<FightRecordType, int> records)
        {
            JsonData json = new JsonData();
            json.SetJsonType(JsonType.Object);
            foreach (var pair in records)
                json[((int)pair.Key).ToString()] = pair.Value;
            Send(TKMsgConstant.Page_pve, "PVEFightExit", ResponseID.PVEFightExit, "records", json.ToJson());
        }

        public void ClientReq_FinishBattleTutorial()
        {
            Send(TKMsgConstant.Page_user, "FinishBattleTutorial", null);
        }

        public void ClientReq_GetPVPReward()
        {
            Send(TKMsgConstant.Page_pvprpc, "GetPVPReward", ResponseID.GetPVPReward);
        }

        public void ClientReq_GetBoxReward(int idx)
        {
            Send(TKMsgConstant.Page_pvprpc, "GetBoxReward", ResponseID.GetBoxReward, "idx", idx);
        }

        public void ClientReq_GetExpeditionList()
        {
            Send(TKMsgConstant.Page_battlefight, "GetExpeditionList", ResponseID.GetExpeditionList);
        }

        public void ClientReq_StartExpedition(int expeditionid)
        {
            Send(TKMsgConstant.Page_battlefight, "StartExpedition", ResponseID.StartExpedition, "expeditionid", expeditionid);
        }

        public void ClientReq_FinishExpeditionNow(int expeditionid)
        {
            Send(TKMsgConstant.Page_battlefight, "FinishExpeditionNow", ResponseID.FinishExpeditionNow, "expeditionid", expeditionid);
        }

        public void ClientReq_CancelExpedition(int expeditionid)
        {
            Send(TKMsgConstant.Page_battlefight, "CancelExpedition", ResponseID.CancelExpedition, "expeditionid", expeditionid);
        }

        public void ClientReq_GetExpeditionReward(int expeditionid)
        {
            Send(TKMsgConstant.Page_battlefight, "GetExpeditionReward", ResponseID.GetExpeditionReward, "expeditionid", expeditionid);
        }

        /// <summary>uniqueTankID 0 clears the place; set says whether the tank goes in or out.</summary>
        public void ClientReq_SetTankToExpedition(int expeditionid, int uniqueTankID, int teamPos, bool set)
        {
            Send(TKMsgConstant.Page_battlefight, "SetTankToExpedition", ResponseID.SetTankToExpedition, "expeditionid", expeditionid, "uniqueTankID", uniqueTankID, "teamPos", teamPos, "set", set);
        }
    }
}
