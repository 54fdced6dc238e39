/*
 * Holds server, user, configuration and UI-state data in memory for the whole game, reached
 * through Singleton<GameDataCenter>.Instance (GameFlowManager reads GameMode and UserSectionlist
 * from it). The constructor creates every per-user store and then loads a local save file. Most
 * properties return the same object each time, so callers change the shared state in place.
 * NewParts, NewTanks and PVPEndTimeStamp round-trip through JSON. WriteRemoteClientData serializes
 * all three, SaveLocal writes only NewParts to disk, and ReadRemoteClientData accepts either form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using TKBaseValue;
using TKMsg;
using TKNetwork;
using UnityEngine;
namespace TKData
{
    public class GameDataCenter : Singleton<GameDataCenter>
    {
        public int ServerId;
        public string PVPHost;
        public int PVPPort;
        /// <summary>
        /// Replaced with a fresh instance in the constructor. GameFlowManager uses its
        /// currentsectionid to look up UserSectionlist.
        /// </summary>
        public CurrentUserSection CurrentSection;
        /// <summary>
        /// Its GameMode is read by GameFlowManager.Awake and reset to None by LeaveBattle.
        /// </summary>
        private TKDataUIInternalCache m_UIInternalCache;

        // user
        private TKdataUserChips m_userChips;
        private TKdataUserEquips m_userEquips;
        private TKDataUserItems m_userItems;
        private TKDataUserTanks m_userTanks;
        private TKDataUpGuidTank m_upGuidTank;
        private TKDataShop m_shopItems;
        private TkDataFriend m_FriendList;
        private TkDataLotteryList m_LotteryItems;
        private SppLogin m_spplogin;
        private UserInfo m_userInfo;
        private TKDataUserAccount m_userAccountInfo;
        private TKDataServerTime m_serverTime;
        private TKServerDataBattle m_serverDataBattle;
        private TkDataTempBuy m_tempbuy;
        private GameCfg m_gameCfg;
        private TKDataSignIn m_SignIn;
        private TKDataUserTasks m_taskList;
        private TKDataUpGuidTask m_upGuidTask;
        private TKDataTaskTime m_tasktime;
        private Reward m_reward;
        private GameVersionCfg m_verCfg;
        private UnlimitRank m_unlimitRank;
        private List<RankDetail> m_rankList;
        /// <summary>
        /// There is no setter for this list, so callers add and remove broadcast strings on this
        /// single instance.
        /// </summary>
        private List<string> m_boardcastStrs = new List<string>();

        public SysInfo SysInfo = new SysInfo();
        public List<WWWResData> DownloadRes = new List<WWWResData>();
        public List<string> CachedScene = new List<string>();

        /// <summary>
        /// Starts at the same scene name that LeaveBattle writes before returning to the previous
        /// scene.
        /// </summary>
        private string m_levelToLoad = "GameStartMenu";

        //ui state
        Dictionary<string, bool> m_curUIStateDic = new Dictionary<string, bool>();
        Dictionary<string, bool> m_preUIStateDic = new Dictionary<string, bool>();
        public string m_generalInfo = string.Empty;

        public MapArray<int, TankmanCfg> TankmanCfglist = new MapArray<int, TankmanCfg>();
        public MapArray<int, TankCfg> TankCfglist = new MapArray<int, TankCfg>();
        public MapArray<int, TankequipCfg> TankequipCfglist = new MapArray<int, TankequipCfg>();
        private Dictionary<int, ItemCfg> m_itemCfg = new Dictionary<int, ItemCfg>();
        private Dictionary<int, ChipCfg> m_chipCfg = new Dictionary<int, ChipCfg>();
        private Dictionary<int, RewardCfg> m_RewardCfg = new Dictionary<int, RewardCfg>();
        private Dictionary<int, TaskRewardCfg> m_TaskRewardCfg = new Dictionary<int, TaskRewardCfg>();
        public Dictionary<int, TaskCfg> TaskCfgs = new Dictionary<int, TaskCfg>();
        public Dictionary<string, int> AttrLimits = new Dictionary<string, int>();
        // tank equip type ,chip power
        public Dictionary<int,List<ChipCostInfo>> EquipmentChipCostInfo = new Dictionary<int, List<ChipCostInfo>>();

        public Dictionary<int, TechCfg> TechCfglist = new Dictionary<int, TechCfg>();
        /// <summary>
        /// A two-level lookup: the outer key's entry must exist before the inner dictionary can be
        /// indexed.
        /// </summary>
        public Dictionary<int, Dictionary<int, TechleafCfg>> TechleafCfglist = new Dictionary<int, Dictionary<int, TechleafCfg>>();
        public Dictionary<int, MilitaryCfg> MilitaryCfgList = new Dictionary<int, MilitaryCfg>();
        public Dictionary<int, UserexpCfg> UserexpCfgList = new Dictionary<int, UserexpCfg>();
        public List<TankmanUpgradeExpCfg> TankmanUpgradeExpCfgList = new List<TankmanUpgradeExpCfg>();
        public MapArray<int, UserChapter> UserChapterlist = new MapArray<int, UserChapter>();
        /// <summary>
        /// GameFlowManager treats a Count of 0 as no section progress and then uses its default
        /// flow index.
        /// </summary>
        public MapArray<int, UserSection> UserSectionlist = new MapArray<int, UserSection>();
        public Dictionary<int, expeditionCfg> ExpeditionCfgList = new Dictionary<int, expeditionCfg>();
        private Dictionary<int, ServerDescription> m_serverList = new Dictionary<int, ServerDescription>();

        public List<TKDataExpedition> ExpeditionList = new List<TKDataExpedition>();
        public List<TipListCfg> TipListCfgList = new List<TipListCfg>();
        public List<TKDataLevelRanking> RankingLevelList = new List<TKDataLevelRanking>();
        public List<TKDataFightRanking> RankingFightList = new List<TKDataFightRanking>();
        public List<TKDataCollectRanking> RankingCollectList = new List<TKDataCollectRanking>();
        public List<TKDataFenvebexPay> FenvebexPayList = new List<TKDataFenvebexPay>();
        public List<TKDataActiveReward> ActiveRewardList = new List<TKDataActiveReward>();
        public List<TKDataPackageBuyCount> PackageBuyCountList = new List<TKDataPackageBuyCount>();
        public List<TKDataMail> MailList = new List<TKDataMail>();
        public List<int> NewParts = new List<int>();
        public List<int> NewTanks = new List<int>();

        /// <summary>
        /// Both ids start at -1 and change only when other code assigns them.
        /// </summary>
        public int ChangeEquipId = -1;
        public int NewEquipId = -1;

        //client remote data
        public int PVPEndTimeStamp = -1;
        /// <summary>
        /// The constructor assigns a new empty dictionary here again, so the inline instance is
        /// replaced before use.
        /// </summary>
        private Dictionary<int,TKNetObjRTData> m_netRTData = new Dictionary<int,TKNetObjRTData>();

        /// <summary>
        /// The stores are created first and LoadLocal runs last, so loaded values overwrite the
        /// field initializers. UpGuidTank, UpGuidTask and TaskTime receive this while construction
        /// is still running, so fields assigned after them, such as m_UIInternalCache, are still
        /// null at that moment.
        /// </summary>
        public GameDataCenter()
        {
            m_userInfo = new UserInfo();
            m_spplogin = new SppLogin();

            m_gameCfg = new GameCfg();
            m_serverDataBattle = new TKServerDataBattle();
            CurrentSection = new CurrentUserSection();

            //user
            m_userChips = new TKdataUserChips();
            m_userEquips = new TKdataUserEquips();
            m_userItems = new TKDataUserItems();
            m_userTanks = new TKDataUserTanks();
            m_userAccountInfo = new TKDataUserAccount();
            m_tempbuy = new TkDataTempBuy();
            m_upGuidTank = new TKDataUpGuidTank(this);
            m_shopItems = new TKDataShop();
            m_FriendList = new TkDataFriend();
            m_LotteryItems = new TkDataLotteryList();

            m_serverTime = new TKDataServerTime();
            
            m_SignIn = new TKDataSignIn();
            m_taskList = new TKDataUserTasks();
            m_upGuidTask = new TKDataUpGuidTask(this);
            m_tasktime = new TKDataTaskTime(this);

            m_UIInternalCache = new TKDataUIInternalCache();
            m_reward = new Reward();
            m_verCfg = new GameVersionCfg();
            m_unlimitRank = new UnlimitRank();
            m_rankList = new List<RankDetail>();
            m_netRTData = new Dictionary<int, TKNetObjRTData>();
            LoadLocal();
        }

        /// <summary>
        /// Read-only pass-throughs to TKMsgConstant. Nothing here stores a copy.
        /// </summary>
        public string GameName
        {
            get
            {
                return TKMsgConstant.GameName;
            }
        }

        public string HttpLoginServer
        {
            get
            {
                return TKMsgConstant.HttpLoginServer;
            }
        }

        public string CurWebServer
        {
            get;
            set;
        }

        public int DefaultServerId { get; set; }

        public int LastServerId { get; set; }

        /// <summary>
        /// Returns the live dictionary, so entries added by callers are shared by every reader.
        /// </summary>
        public Dictionary<int, TKNetObjRTData> NetRTData
        {
            get { return m_netRTData; }
        }

        public void Clear()
        {

        }

        public Dictionary<int, ServerDescription> ServerList
        {
            get
            {
                return m_serverList;
            }
        }

        /// <summary>
        /// LeaveBattle sets this before LoadingSceneHelper.BackPreScene.
        /// </summary>
        public string LevelToLoad
        {
            get { return m_levelToLoad; }
            set { m_levelToLoad = value; }
        }

        /// <summary>
        /// The setter replaces the reference, so code still holding the old dictionary will not see
        /// later changes.
        /// </summary>
        public Dictionary<string, bool> CurUIState
        {
            get
            {
                return m_curUIStateDic;
            }
            set
            {
                m_curUIStateDic = value;
            }
        }

        public Dictionary<string, bool> PreUIState
        {
            get
            {
                return m_preUIStateDic;
            }
            set
            {
                m_preUIStateDic = value;
            }
        }

        public TKServerDataBattle ServerDataBattle
        {
            get
            {
                return m_serverDataBattle;
            }
        }

        public UserInfo UserInfo
        {
            get
            {
                return m_userInfo;
            }
        }


        public GameCfg Gamecfg
        {
            get
            {
                return m_gameCfg;
            }
        }

        public TKDataUserAccount UserAccountInfo
        {
            get
            {
                return m_userAccountInfo;
            }
        }

        public SppLogin SppLogin
        {
            get
            {
                return m_spplogin;
            }
        }

        public Dictionary<int, ItemCfg> ItemCfg
        {
            get { return m_itemCfg; }
        }

        public Dictionary<int, ChipCfg> ChipCfg
        {
            get { return m_chipCfg; }
        }

        public Dictionary<int, RewardCfg> RewardCfg
        {
            get { return m_RewardCfg; }
        }

        public Dictionary<int, TaskRewardCfg> TaskRewardCfg
        {
            get { return m_TaskRewardCfg; }
        }

        public TKdataUserChips UserChips
        {
            get
            {
                return m_userChips;
            }
        }

        public TKdataUserEquips UserEquips
        {
            get
            {
                return m_userEquips;
            }
        }
        public TKDataUserItems UserItems
        {
            get
            {
                return m_userItems;
            }
        }
        public TKDataUserTanks UserTanks
        {
            get
            {
                return m_userTanks;
            }
        }
        public TKDataUpGuidTank UpGuidTank
        {
            get
            {
                return m_upGuidTank;
            }
        }

        public TkDataTempBuy TkDataTempBuy
        {
            get
            {
                return m_tempbuy;
            }
        }

        public TKDataShop ShopList
        {
            get
            {
                return m_shopItems;
            }
        }

        public TkDataFriend FriendList
        {
            get
            {
                return m_FriendList;
            }
        }

        public TkDataLotteryList LotteryList
        {
            get
            {
                return m_LotteryItems;
            }
        }

        public TKDataServerTime ServerTime
        {
            get
            {
                return m_serverTime;
            }
        }

        public TKDataSignIn SignIn
        {
            get
            {
                return m_SignIn;
            }
        }

        public TKDataUserTasks TaskList
        {
            get
            {
                return m_taskList;
            }
        }

        public TKDataUpGuidTask UpGuidTask
        {
            get
            {
                return m_upGuidTask;
            }
        }

        public TKDataTaskTime TaskTime
        {
            get
            {
                return m_tasktime;
            }
        }

        public TKDataUIInternalCache UIInternalCache
        {
            get
            {
                return m_UIInternalCache;
            }
        }

        /// <summary>
        /// LeaveBattle resets this to E_BattleResult.None.
        /// </summary>
        public E_BattleResult BattleResult { get; set; }

        public Reward Reward
        {
            get
            {
                return m_reward;
            }
        }

        public GameVersionCfg GameVersionCfg
        {
            get
            {
                return m_verCfg;
            }
        }

        public UnlimitRank UnlimitRank
        {
            get
            {
                return m_unlimitRank;
            }
        }

        public List<RankDetail> RankList
        {
            get
            {
                return m_rankList;
            }
        }

        public string AnnouncementStr
        {
            get; set;
        }

        public List<string> BoardcastStrs
        {
            get
            {
                return m_boardcastStrs;
            }
        }

        /// <summary>
        /// Auto-property with no initializer, so it is null until something assigns it.
        /// </summary>
        public List<Mine.UserBattleEndInfo> PVPBattleEndinfos
        {
            get;
            set;
        }

        private string SavePath
        {
            // Concatenated with no separator, so DataPath must end with one for the file to sit
            // inside that folder.
            get { return TKResourceManager.DataPath + "sdata.bin"; }
        }

        /// <summary>
        /// Serializes NewParts to JSON text and writes that text as a string value. For example,
        /// NewParts [3,7] becomes {"NewParts":"[3,7]"}. That nesting is why ReadRemoteClientData
        /// casts to string and parses a second time. NewTanks and PVPEndTimeStamp are not written
        /// here, so after a reload from this file they keep their initial values.
        /// </summary>
        public void SaveLocal()
        {
            // 1024 is only the builder's starting capacity. Larger output still fits.
            StringBuilder sb = new StringBuilder(1024);
            JsonWriter writer = new JsonWriter(sb);
            writer.WriteObjectStart();

            writer.WritePropertyName("NewParts");
            writer.Write(JsonMapper.ToJson(NewParts));

            writer.WriteObjectEnd();

            try
            {
                // File.CreateText replaces any existing file at SavePath.
                using (StreamWriter outfile = File.CreateText(SavePath))
                {
                    outfile.Write(writer.TextWriter.ToString());
                    outfile.Close();
                }
            }
            catch (Exception io)
            {
                LogManager.LogError(io.Message);
            }
        }

        /// <summary>
        /// Called from the constructor. A missing file leaves every value at its default. Read
        /// errors and JSON errors from ReadRemoteClientData are logged and swallowed, which can
        /// leave some fields updated and others not.
        /// </summary>
        private void LoadLocal()
        {
            try
            {
                if (File.Exists(SavePath))
                {
                    using (StreamReader sr = File.OpenText(SavePath))
                    {
                        ReadRemoteClientData(sr.ReadToEnd());
                        sr.Close();
                    }
                }
            }
            catch (Exception io)
            {
                LogManager.LogError(io.Message);
            }
        }

        /// <summary>
        /// Every key is optional, and an absent key leaves the current value unchanged. NewParts
        /// and NewTanks must be JSON strings holding integer arrays, because the (string) cast on
        /// JsonData fails for other kinds. PVPEndStamp goes through ToString and int.Parse, so the
        /// number 1500 becomes "1500" and then 1500. Exceptions are not caught here; only LoadLocal
        /// catches them.
        /// </summary>
        public void ReadRemoteClientData(string data)
        {
            JsonData jd = JsonMapper.ToObject(data);
            if (jd.Keys.Contains("NewParts"))
            {
                // Assigns a new list rather than filling the old one, so references to the
                // previous NewParts list keep the old contents.
                NewParts = JsonMapper.ToObject<List<int>>((string)jd["NewParts"]);
            }
            if (jd.Keys.Contains("NewTanks"))
            {
                NewTanks = JsonMapper.ToObject<List<int>>((string)jd["NewTanks"]);
            }
            if (jd.Keys.Contains("PVPEndStamp"))
            {
                PVPEndTimeStamp = int.Parse(jd["PVPEndStamp"].ToString());
            }
        }

        /// <summary>
        /// Uses the same layout as SaveLocal, with NewTanks and PVPEndStamp added. Defaults with
        /// NewParts [3] give {"NewParts":"[3]","NewTanks":"[]","PVPEndStamp":-1}, which
        /// ReadRemoteClientData accepts unchanged.
        /// </summary>
        public string WriteRemoteClientData()
        {
            StringBuilder sb = new StringBuilder(1024);
            JsonWriter writer = new JsonWriter(sb);
            writer.WriteObjectStart();

            writer.WritePropertyName("NewParts");
            writer.Write(JsonMapper.ToJson(NewParts));

            writer.WritePropertyName("NewTanks");
            writer.Write(JsonMapper.ToJson(NewTanks));

            writer.WritePropertyName("PVPEndStamp");
            // Written as a JSON number, unlike the two lists, which are written as strings of
            // JSON.
            writer.Write(PVPEndTimeStamp);

            writer.WriteObjectEnd();
            // The JsonWriter was built on sb, so the finished text is read straight from the
            // builder.
            return sb.ToString();
        }
    }
}
