/*
 * Holds the logged-in player's account record and keeps it current from server responses.
 * TKDataUserAccount registers four handlers: SppLogin loads the full record from "userInfo",
 * SetDefaultTank changes only the default tank, Every merges whatever fields arrive under
 * "_dataUser", and SyncInfo only calls Notice. The merge writes only the keys that are present, so
 * any field it does not carry keeps the value from the last login read. After the login read and
 * after a merge, the tutorial step and status are passed to GameTutorialManager. A level rise
 * found during a merge opens the level-up UI and queues an SDK report.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using TKMsg;

namespace TKData
{
    public class UserAccount
    {
        /// <summary>
        /// changeLevel is created here because ReadFromJson never sets it, so it is non-null from
        /// construction on.
        /// </summary>
        public UserAccount()
        {
            this.changeLevel = new ObserveData<bool>();
        }


        /// <summary>
        /// 用户编号(服务器唯一) 排除由效应中的机器人
        /// </summary>
        public int uid { get; set; }

        /// <summary>
        /// 用户游戏内昵称 排除由效应中的机器人昵称
        /// </summary>
        public string nickname { get; set; }

        /// <summary>
        /// 等级 需要字段数据 以此类推
        /// </summary>
        public int level;

        /// <summary>
        /// 总经验
        /// </summary>
        public int expTotal;

        /// <summary>
        /// 点券
        /// </summary>
        public int cash { get; set; }

        /// <summary>
        /// 自由点券
        /// </summary>
        public int freecash { get; set; }

        /// <summary>
        /// 荣誉点
        /// </summary>
        public int honorpoint { get; set; }

        /// <summary>
        /// 科技经验
        /// </summary>
        public int techexp { get; set; }

        /// <summary>
        /// 最近上线时间 No10 2012.12.12 20:20:20
        /// </summary>
        public string lastlogin { get; set; }

        /// <summary>
        /// 最近上线IP No11 127.0.0.1 DB Only
        /// </summary>
        public string lastloginip { get; set; }

        /// <summary>
        /// 用户注册时间 No12 DB Only 2012.12.12 20:20:20
        /// </summary>
        public string regtime { get; set; }

        /// <summary>
        /// 注册IP No13 DB Only 127.0.0.1
        /// </summary>
        public string regip { get; set; }

        /// <summary>
        /// 保存PPID值 排除16 DB Only 12121
        /// </summary>
        public string ppid { get; set; }

        /// <summary>
        /// 保存partner用户传来的UDID 排除9 DB Only 123414-22142-1234-1212124
        /// </summary>
        public string udid { get; set; }

        /// <summary>
        /// 保存partner用户设备mac地址 排除17 DB Only 2c:d5:fg:gt:13:12
        /// </summary>
        public string macaddr { get; set; }

        /// <summary>
        /// 保存partner用户设备idfa 排除18 DB Only 2233-2233-3322-2211
        /// </summary>
        public string idfa { get; set; }

        /// <summary>
        /// 保存partner用户设备imei 排除19 DB Only 868251-02348123-1248
        /// </summary>
        public string imei { get; set; }

        /// <summary>
        /// 保存partner用户设备DeviceToken 排除20 DB Only 104-133-112-23
        /// </summary>
        public string devicetoken { get; set; }

        /// <summary>
        /// 保存partner用户设备平台名称 排除21 DB Only iphone
        /// </summary>
        public string platform { get; set; }

        /// <summary>
        /// 保存partner用户设备系统语言 适配语言使用 如zh-hans zh-hant en-us
        /// </summary>
        public string language { get; set; }

        /// <summary>
        /// 油 No15 20
        /// </summary>
        public int gas { get; set; }

        /// <summary>
        /// 钢 No16 10
        /// </summary>
        public int steel { get; set; }

        /// <summary>
        /// 弹 No17 10
        /// </summary>
        public int shell { get; set; }

        /// <summary>
        /// 体力上次回复时间 No
        /// </summary>
        public int lastrecovertime { get; set; }

        /// <summary>
        /// 默认出战坦克ID(user_tank表内ID) No 20 DB Only 101
        /// </summary>
        public int DefaultTankUniqueID { get; set; }

        /// <summary>
        /// 新手引导开始到完成步骤编号（10个步骤）(0是开头、-1是结束)，方便插入扩充
        /// </summary>
        public int TutorialStep;
        /// <summary>
        /// Paired with TutorialStep; the two are read from "guidStepStatus" and "guidStepid" and
        /// always handed together to GameTutorialManager.SetStep.
        /// </summary>
        public int TutorialStatus;

        /// <summary>
        /// Filled from "battletutorial" at login; HonorLevel below comes from "honorlevel" both at
        /// login and in the merge.
        /// </summary>
        public int BattleTutorial;
        public int HonorLevel;


        /// <summary>
        /// Reads every field in one pass. cash comes from "allcash", expTotal from "exp" and
        /// DefaultTankUniqueID from "defaultusertankid". A value that is not an integer string
        /// throws part-way, so fields before it are updated and fields after it keep their old
        /// values.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            this.uid = Convert.ToInt32(data["uid"].ToString());
            this.nickname = data["nickname"].ToString();
            this.level = Convert.ToInt32(data["level"].ToString());
            this.expTotal = Convert.ToInt32(data["exp"].ToString());
            this.honorpoint = Convert.ToInt32(data["honorpoint"].ToString());
            this.techexp = Convert.ToInt32(data["techexp"].ToString());
            this.lastlogin = data["lastlogin"].ToString();
            this.lastloginip = data["lastloginip"].ToString();
            this.regtime = data["regtime"].ToString();
            this.regip = data["regip"].ToString();
            this.ppid = data["ppid"].ToString();
            this.udid = data["udid"].ToString();
            this.macaddr = data["macaddr"].ToString();
            this.idfa = data["idfa"].ToString();
            this.imei = data["imei"].ToString();
            this.devicetoken = data["devicetoken"].ToString();
            this.platform = data["platform"].ToString();
            this.language = data["language"].ToString();
            this.gas = Convert.ToInt32(data["gas"].ToString());
            this.steel = Convert.ToInt32(data["steel"].ToString());
            this.shell = Convert.ToInt32(data["shell"].ToString());
            this.DefaultTankUniqueID = Convert.ToInt32(data["defaultusertankid"].ToString());
            this.cash = Convert.ToInt32(data["allcash"].ToString());
            this.freecash = Convert.ToInt32(data["freecash"].ToString());

            this.TutorialStep = int.Parse(data["guidStepid"].ToString());
            this.TutorialStatus = int.Parse(data["guidStepStatus"].ToString());
            this.BattleTutorial = int.Parse(data["battletutorial"].ToString());
            this.HonorLevel = int.Parse(data["honorlevel"].ToString());
        }
        //军衔相关
        public MilitaryCfg Military { get; set; }
        public MilitaryCfg OldMilitary;
        public ObserveData<bool> changeLevel { get; set; }

        
       

    }

    public class TKDataUserAccount : ObserveData<UserAccount>
    {
        public TKDataUserAccount()
        {
            m_pValue = new UserAccount();
            // All four handlers are registered on construction. TKdataUserChips and
            // TKdataUserEquips also register for SppLogin, so one login response feeds several
            // stores.
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SppLogin, OnServerResponse_SppLogin);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SetDefaultTank, OnServerResponse_SetDefaultTank);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SyncInfo, OnServerResponse_SyncInfo);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.Every, OnServerResponse_Every);
            
        }

        private void OnServerResponse_SppLogin(JsonData data)
        {
            
            // The whole record is read from the "userInfo" sub-object of the login response; data
            // is not checked for null here.
            m_pValue.ReadFromJson(data["userInfo"]);
            // Tutorial state is passed on straight after the read, so GameTutorialManager starts
            // from the step the server stored.
            Singleton<GameTutorialManager>.Instance.SetStep(m_pValue.TutorialStep, m_pValue.TutorialStatus);
            // Identical registration-time and last-login strings are treated as a first login.
            // Only in that case is a "role_create" report with the server ID and user ID queued.
            if (m_pValue.regtime.Equals(m_pValue.lastlogin))
            {
                // The SDK call goes into a TKActionManager action instead of running inline. Its
                // server ID and UID are read from GameDataCenter when the action runs, not when it
                // is queued.
                Singleton<TKActionManager>.Instance.AddAction(() => 
                {
                    Singleton<SDKMgr>.Instance.ProcessMsg((int)EnumSDKMsg.USER_REPORT, new object[] { "role_create", Singleton<GameDataCenter>.Instance.ServerId.ToString(), Singleton<GameDataCenter>.Instance.UserInfo.UID.ToString() });
                });    
            }
            Notice();
        }

        /// <summary>
        /// Nothing from the payload is stored. Notice runs twice when data is non-null (inside the
        /// check and after it) and once when it is null.
        /// </summary>
        private void OnServerResponse_SyncInfo(JsonData data)
        {
            if (data != null)
            {
                if (data.Keys.Contains("energy"))
                {
                }
                Notice();
            }
            Notice();
        }

        private void OnServerResponse_SetDefaultTank(JsonData data)
        {
            // Only the default tank ID changes; the rest of the record stays as it was.
            m_pValue.DefaultTankUniqueID = Convert.ToInt32(data["defaultusertankid"].ToString());
            Notice();
        }

        private void OnServerResponse_Every(JsonData data)
        {
            // A null response, or one with no "_dataUser", leaves the record untouched and sends
            // no Notice.
            if (data != null)
            {
                if (data.Keys.Contains("_dataUser"))
                {
                    AnalyzeData(data["_dataUser"], m_pValue);
                    Notice();
                    // Here Notice runs before SetStep, while the login path calls SetStep first
                    // and Notice last.
                    Singleton<GameTutorialManager>.Instance.SetStep(m_pValue.TutorialStep, m_pValue.TutorialStatus);
                }
            }
        }

        /// <summary>
        /// Merges only the keys present in data into account, so a partial update leaves every
        /// other field as it was. Level comes first so that the old level can be cached before it
        /// is overwritten.
        /// </summary>
        private void AnalyzeData(JsonData data, UserAccount account)
        {
            if (data.Keys.Contains("level"))
            {
                // The old level is cached in LastLv before the overwrite so it can be compared
                // with the new one. E.g. cached 4 and received 5: 4 < 5 opens UI_LevelUp and
                // queues "role_levelup" with "5". An equal or lower level does neither, but LastLv
                // is still updated.
                Singleton<GameDataCenter>.Instance.UIInternalCache.LastLv = account.level;
                account.level = Convert.ToInt32(data["level"].ToString());
                if (Singleton<GameDataCenter>.Instance.UIInternalCache.LastLv < account.level)
                {
                    Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_LevelUp);
                    Singleton<TKActionManager>.Instance.AddAction(() => 
                    {
                        // The lambda reads account.level when the queued action runs, so a later
                        // merge that happens before then changes the level that gets reported.
                        Singleton<SDKMgr>.Instance.ProcessMsg((int)EnumSDKMsg.USER_REPORT, new object[] { "role_levelup", account.level.ToString(), string.Empty });
                    });    
                }
            }
            if (data.Keys.Contains("exp"))
            {
                account.expTotal = Convert.ToInt32(data["exp"].ToString());
            }
            // Both "allcash" and "cash" write the cash field. When a payload has both keys, "cash"
            // wins because it is applied further down.
            if (data.Keys.Contains("allcash"))
            {
                account.cash = Convert.ToInt32(data["allcash"].ToString());
            }
            if (data.Keys.Contains("freecash"))
            {
                account.freecash = Convert.ToInt32(data["freecash"].ToString());
            }
            if (data.Keys.Contains("honorlevel"))
            {
                account.HonorLevel = Convert.ToInt32(data["honorlevel"].ToString());
            }
            if (data.Keys.Contains("honorpoint"))
            {
                account.honorpoint = Convert.ToInt32(data["honorpoint"].ToString());
            }

            if (data.Keys.Contains("energy"))
            {
            }
            if (data.Keys.Contains("techexp"))
            {
                account.techexp = Convert.ToInt32(data["techexp"].ToString());
            }

            if (data.Keys.Contains("guidStepid"))
            {
                account.TutorialStep = int.Parse(data["guidStepid"].ToString());
            }

            if (data.Keys.Contains("guidStepStatus"))
            {
                account.TutorialStatus = int.Parse(data["guidStepStatus"].ToString());
            }
            // These last four keys write through m_pValue instead of account. They reach the same
            // object because the only caller passes m_pValue.
            if (data.Keys.Contains("steel"))
            {
                m_pValue.steel = int.Parse(data["steel"].ToString());
            }
            if (data.Keys.Contains("cash"))
            {
                m_pValue.cash = int.Parse(data["cash"].ToString());
            }
            if (data.Keys.Contains("shell"))
            {
                m_pValue.shell = int.Parse(data["shell"].ToString());
            }
            if (data.Keys.Contains("gas"))
            {
                m_pValue.gas = int.Parse(data["gas"].ToString());
            }
        }
    }
}
