/*
 * Models each owned tank and keeps the player's tanks up to date from server replies. UserTank
 * holds config, crew-skill and part ids, and builds stats from the tank config plus the sum of
 * five equipped part configs. TKDataUserTanks stores tanks in a MapArray keyed by unique tank id.
 * Every tank reply goes through RefreshUserTank, which merges per-tank JSON into existing entries
 * and marks tanks that appear after the first load as new. Only the login and general replies
 * notify observers; the others just raise UIInternalCache.NeedRefreshTank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TKBaseValue;
using TKMsg;
using LitJson;

namespace TKData
{
    public class UserTank
    {
        /// <summary>
        /// Seeds level and exp at 0 for six part categories, excluding tank. Nothing in
        /// ReadFromJson fills these dictionaries.
        /// </summary>
        public UserTank()//初始化
        {
            leveldic = new Dictionary<TankEquipType, int>();
            expdic = new Dictionary<TankEquipType, int>();
            leveldic[TankEquipType.cannon] = 0;
            leveldic[TankEquipType.turret] = 0;
            leveldic[TankEquipType.armor] = 0;
            leveldic[TankEquipType.track] = 0;
            leveldic[TankEquipType.loader] = 0;
            leveldic[TankEquipType.engine] = 0;

            expdic[TankEquipType.cannon] = 0;
            expdic[TankEquipType.turret] = 0;
            expdic[TankEquipType.armor] = 0;
            expdic[TankEquipType.track] = 0;
            expdic[TankEquipType.loader] = 0;
            expdic[TankEquipType.engine] = 0;
        }
        /// <summary>
        /// 主键ID
        /// </summary>
        public int uniqueTankID { get; set; }
        /// <summary>
        /// 所属用户ID
        /// </summary>
        public int uid { get; set; }
        /// <summary>
        /// 坦克ID，对应坦克表
        /// </summary>
        public int tankid { get; set; }
        /// <summary>
        /// 车长技能id
        /// </summary>
        public int job_leader { get; set; }
        /// <summary>
        /// 炮长技能id
        /// </summary>
        public int job_gunner { get; set; }
        /// <summary>
        /// 车辆技能id
        /// </summary>
        public int job_operator { get; set; }
        /// <summary>
        /// 装填手技能id
        /// </summary>
        public int job_reloader { get; set; }
        /// <summary>
        /// 炮_装备ID，对应装备表
        /// </summary>
        public int cannon_equipid { get; set; }
        /// <summary>
        /// 炮塔_装备ID，与装备表ID对应
        /// </summary>
        public int turret_equipid { get; set; }
        /// <summary>
        /// 装甲_装备ID，与装备表ID对应
        /// </summary>
        public int armor_equipid { get; set; }
        /// <summary>
        /// 履带_装备ID，对应装备表
        /// </summary>
        public int track_equipid { get; set; }
        /// <summary>
        /// 装填手_装备ID，对应装备表
        /// </summary>
        public int feeder_equipid { get; set; }
        /// <summary>
        /// 机枪_装备ID，对应装备表
        /// </summary>
        public int engine_equipid { get; set; }
        public int level { get; set; }
        public int combat { get; set; }

        /// <summary>
        /// 该坦克有多少星级，巧妙扣除只有一个坦克配置的问题
        /// </summary>
        public int star
        {
            get
            {
                return tankcfg.star;
            }
        }
        /// <summary>
        /// 坦克配置
        /// </summary>
        public TankCfg tankcfg
        {
            // Checks ContainsKey before GetValue, so an unknown tankid logs an error and yields
            // null instead of a lookup.
            get
            {
                if(Singleton<GameDataCenter>.Instance.TankCfglist.MapValue.ContainsKey(tankid))//模拟创建的
                {
                    return Singleton<GameDataCenter>.Instance.TankCfglist.GetValue(tankid);
                }
                else
                {
                    LogManager.LogError("not find tankid:" + tankid);
                    return null;
                }
            }
        }

        /// <summary>
        /// 炮的装备属性
        /// </summary>
        public TankequipCfg cannon_equipcfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(cannon_equipid);
            }
        }
        /// <summary>
        /// 炮塔的装备属性
        /// </summary>
        public TankequipCfg turret_equipcfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(turret_equipid);
            }
        }
        /// <summary>
        /// 装甲的装备属性
        /// </summary>
        public TankequipCfg armor_equipcfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(armor_equipid);
            }
        }
        /// <summary>
        /// 履带的装备属性
        /// </summary>
        public TankequipCfg track_equipcfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(track_equipid);
            }
        }

        /// <summary>
        /// 机枪的装备属性
        /// </summary>
        public TankequipCfg engine_equipcfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(engine_equipid);
            }
        }

        /// <summary>
        /// 攻击
        /// </summary>
        public int tankEquipAtk
        {
            // Adds damage from the cannon, turret, armor, track and engine configs, e.g. 10 + 5 +
            // 0 + 2 + 3 = 20. feeder_equipid is not part of this or the other tankEquip sums
            // below.
            get { return cannon_equipcfg.damage + turret_equipcfg.damage + armor_equipcfg.damage + track_equipcfg.damage + engine_equipcfg.damage; }
        }
        /// <summary>
        /// 生命
        /// </summary>
        public int tankEquipHp
        {
            get { return cannon_equipcfg.hp + turret_equipcfg.hp + armor_equipcfg.hp + track_equipcfg.hp + engine_equipcfg.hp; }
        }
        /// <summary>
        /// 护甲
        /// </summary>
        public int tankEquipDef
        {
            get { return cannon_equipcfg.armor + turret_equipcfg.armor + armor_equipcfg.armor + track_equipcfg.armor + engine_equipcfg.armor; }
        }
        /// <summary>
        /// 闪避
        /// </summary>
        public int tankEquipAvoid
        {
            // Always 0; no part config is read.
            get { return 0; }
        }
        /// <summary>
        /// 攻击时间间隔
        /// </summary>
        public int tankEquipReloadcd
        {
            // Same five-part sum as tankEquipAtk, using each config's reloadcd.
            get { return cannon_equipcfg.reloadcd + turret_equipcfg.reloadcd + armor_equipcfg.reloadcd + track_equipcfg.reloadcd + engine_equipcfg.reloadcd; }
        }
        /// <summary>
        /// 移动速度
        /// </summary>
        public int speed
        {
            // Base speed from the tank config; the parts' speed bonus is summed separately in
            // tankEquipSpeed.
            get
            {
                return tankcfg.speed;
            }
        }
        /// <summary>
        /// Sums the speed of the same five equipped parts.
        /// </summary>
        public int tankEquipSpeed
        {
            get { return cannon_equipcfg.speed + turret_equipcfg.speed + armor_equipcfg.speed + track_equipcfg.speed + engine_equipcfg.speed; }
        }
        /// <summary>
        /// 视野范围
        /// </summary>
        public int viewscope
        {
            get
            {
                return tankcfg.viewrange;
            }
        }
        /// <summary>
        /// 瞄准时间
        /// </summary>
        public int aimmingtime
        {
            get
            {
                return tankcfg.aimmingtime;
            }
        }
        /// <summary>
        /// 最大载弹量
        /// </summary>
        public int tankEquipMaxload
        {
            // The remaining tankEquip values add the named field over the same five part configs.
            get { return cannon_equipcfg.maxload + turret_equipcfg.maxload + armor_equipcfg.maxload + track_equipcfg.maxload + engine_equipcfg.maxload; }
        }
        /// <summary>
        /// 炮弹消耗
        /// </summary>
        public int tankEquipShellcost
        {
            get { return cannon_equipcfg.shellcost + turret_equipcfg.shellcost + armor_equipcfg.shellcost + track_equipcfg.shellcost + engine_equipcfg.shellcost; }
        }
        /// <summary>
        /// 钢材消耗
        /// </summary>
        public int tankEquipSteelcost
        {
            get { return cannon_equipcfg.steelcost + turret_equipcfg.steelcost + armor_equipcfg.steelcost + track_equipcfg.steelcost + engine_equipcfg.steelcost; }
        }
        /// <summary>
        /// 汽油消耗
        /// </summary>
        public int tankEquipGascost
        {
            get { return cannon_equipcfg.gascost + turret_equipcfg.gascost + armor_equipcfg.gascost + track_equipcfg.gascost + engine_equipcfg.gascost; }
        }
        /// <summary>
        /// 消耗重量
        /// </summary>
        public int tankEquipWeight
        {
            get { return cannon_equipcfg.weight + turret_equipcfg.weight + armor_equipcfg.weight + track_equipcfg.weight + engine_equipcfg.weight; }
        }
        
        /// <summary>
        /// 获取坦克装备配置
        /// </summary>
        /// <param name="pTankEquipType">装备类型</param>
        /// <returns>坦克装备配置</returns>
        public TankequipCfg GetTankEquipCfg(int pTankEquipType)
        {
            TankEquipType equipType = (TankEquipType)pTankEquipType;
            TankequipCfg result = null;
            switch(equipType)
            {
                case TankEquipType.armor:
                    result = armor_equipcfg;
                    break;
                case TankEquipType.cannon:
                    result = cannon_equipcfg;
                    break;
                case TankEquipType.engine:
                    result = engine_equipcfg;
                    break;
                case TankEquipType.track:
                    result = track_equipcfg;
                    break;
                case TankEquipType.turret:
                    result = turret_equipcfg;
                    break;
                default:
                    break;
            }
            if (result == null)
            {
                LogManager.LogError("===> Can Not Find The TankCfg of Type " + pTankEquipType);
            }
            return result;
            
        }
        /// <summary>
        /// 获取坦克默认装备配置
        /// </summary>
        /// <param name="pTankEquipType">装备类型</param>
        /// <returns>坦克装备配置</returns>
        public TankequipCfg GetDefaultTankEquipCfg(int pTankEquipType)
        {
            TankEquipType equipType = (TankEquipType)pTankEquipType;
            TankequipCfg result = null;
            int defaultIndex = 0;
            switch (equipType)
            {
                case TankEquipType.armor:
                    defaultIndex = tankcfg.armor_id;
                    break;
                case TankEquipType.cannon:
                    defaultIndex = tankcfg.cannon_id;
                    break;
                case TankEquipType.engine:
                    defaultIndex = tankcfg.engine_id;
                    break;
                case TankEquipType.track:
                    defaultIndex = tankcfg.track_id;
                    break;
                case TankEquipType.turret:
                    defaultIndex = tankcfg.turret_id;
                    break;
                default:
                    break;
            }

            result = Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(defaultIndex);
            if (result == null)
            {
                LogManager.LogError("===> Can Not Find The TankCfg of Type " + pTankEquipType);
            }
            return result;

        }
        /// <summary>
        /// 各种装备的等级数据
        /// </summary>
        public Dictionary<TankEquipType, int> leveldic
        {
            get;
            set;
        }
        /// <summary>
        /// 各种装备的经验数据
        /// </summary>
        public Dictionary<TankEquipType, int> expdic
        {
            get;
            set;
        }
        /// <summary>
        /// Sets each field only when its key is present, so a partial update keeps earlier values.
        /// uniqueTankID comes from "usertankid", and level is never read here. A value that is not
        /// an integer makes int.Parse throw.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            if (data.Keys.Contains("uid")) this.uid = int.Parse(data["uid"].ToString());
            if (data.Keys.Contains("tankid")) this.tankid = int.Parse(data["tankid"].ToString());
            if (data.Keys.Contains("job_leader")) this.job_leader = int.Parse(data["job_leader"].ToString());
            if (data.Keys.Contains("job_gunner")) this.job_gunner = int.Parse(data["job_gunner"].ToString());
            if (data.Keys.Contains("job_operator")) this.job_operator = int.Parse(data["job_operator"].ToString());
            if (data.Keys.Contains("job_reloader")) this.job_reloader = int.Parse(data["job_reloader"].ToString());
            if (data.Keys.Contains("usertankid")) this.uniqueTankID = int.Parse(data["usertankid"].ToString());
            if (data.Keys.Contains("cannon_equipid")) this.cannon_equipid = int.Parse(data["cannon_equipid"].ToString());
            if (data.Keys.Contains("turret_equipid")) this.turret_equipid = int.Parse(data["turret_equipid"].ToString());
            if (data.Keys.Contains("armor_equipid")) this.armor_equipid = int.Parse(data["armor_equipid"].ToString());
            if (data.Keys.Contains("track_equipid")) this.track_equipid = int.Parse(data["track_equipid"].ToString());
            if (data.Keys.Contains("feeder_equipid")) this.feeder_equipid = int.Parse(data["feeder_equipid"].ToString());
            if (data.Keys.Contains("engine_equipid")) this.engine_equipid = int.Parse(data["engine_equipid"].ToString());
            if (data.Keys.Contains("combat")) this.combat = int.Parse(data["combat"].ToString());
        }
    }
    public class TKDataUserTanks : ObserveData<MapArray<int, UserTank>>
    {
        /// <summary>
        /// Enhance, EnhanceTank and TankEquipChange share the TankInfoChange handler, and
        /// GetTaskReward reuses the tech-tank handler.
        /// </summary>
        public TKDataUserTanks()
        {
            m_pValue = new MapArray<int,UserTank>();
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.SppLogin, OnServerResponse_SppLogin);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.Enhance, OnServerResponse_TankInfoChange);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.EnhanceTank, OnServerResponse_TankInfoChange);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.Every, OnServerResponse_Every);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetTechTank, OnServerResponse_GetTechTank);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetAllTank, OnServerResponse_GetAllTank);

            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetTaskReward, OnServerResponse_GetTechTank);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.TankEquipChange, OnServerResponse_TankInfoChange);
        }

        /// <summary>
        /// Merges a JSON object of tanks keyed by unique id. For an empty store (login or after
        /// GetAllTank's Clear), firstCome is true and no tank counts as new. Later, an unknown key
        /// such as "7" adds the tank, puts it in NewTanks and sends one client-data request after
        /// the loop. Existing tanks are found by the JSON key, while new ones are stored under the
        /// parsed usertankid. The two must agree, or later updates will not reach the same entry.
        /// </summary>
        void RefreshUserTank(JsonData data, MapArray<int, UserTank> mapArray)
        {
            ICollection<string> keys = data.Keys;
            string[] keyArr = new string[data.Count];
            keys.CopyTo(keyArr, 0);
            bool newAny = false;
            // Captured before the loop, so tanks added during this call do not change it.
            bool firstCome = mapArray.Count == 0;
            for (var i = 0; i < keyArr.Length; i++)
            { 
                int tankKey = int.Parse(keyArr[i]);
                if (mapArray.MapValue.ContainsKey(tankKey))
                {
                    mapArray.MapValue[tankKey].ReadFromJson(data[keyArr[i]]);
                }
                else
                {
                    UserTank newTank = new UserTank();
                    newTank.ReadFromJson(data[keyArr[i]]);
                    mapArray.Add(newTank.uniqueTankID, newTank);
                    if (!firstCome)
                    {
                        Singleton<GameDataCenter>.Instance.NewTanks.Add(newTank.uniqueTankID);
                        newAny = true;
                    }
                }
            }
            if(newAny)
            {
                TKMsgManager.MsgHandler.ClientReq_SetUserClientData();
            }
            // Raised on every call, even when nothing changed. No Notice is sent here; callers
            // decide whether to notify.
            Singleton<GameDataCenter>.Instance.UIInternalCache.NeedRefreshTank = true;
        }
        /// <summary>
        /// Clearing first makes RefreshUserTank treat the whole list as a first load, so no tank is
        /// marked new and observers are not notified.
        /// </summary>
        void OnServerResponse_GetAllTank(JsonData data)
        {
            this.DataHandler.Clear();
            RefreshUserTank(data["userTankList"], this.DataHandler);
        }
        /// <summary>
        /// Only replies carrying "_dataTank" are merged; others are ignored.
        /// </summary>
        void OnServerResponse_GetTechTank(JsonData data)
        {
            if (data.Keys.Contains("_dataTank"))
            {
                RefreshUserTank(data["_dataTank"], this.DataHandler);
            }
        }
        /// <summary>
        /// The first refresh after start runs with an empty store, so login tanks are never marked
        /// new.
        /// </summary>
        void OnServerResponse_SppLogin(JsonData data)
        {
            RefreshUserTank(data["userTankList"], this.DataHandler);
            Notice();
        }
        /// <summary>
        /// Handles per-tank changes tagged by "changeway". "0" only logs when the tank is unknown,
        /// and "1" adds a freshly parsed tank. Observers are notified whenever "_dataTank" is
        /// non-null, even if it is empty.
        /// </summary>
        void OnServerResponse_Enhance(JsonData data)
        {
            bool canNotice = false;
            if (data.Keys.Contains("_dataTank"))
            {
                JsonData tanksData = data["_dataTank"];
                if (tanksData != null)
                {
                    canNotice = true;
                    ICollection<string> keys = tanksData.Keys;
                    string[] keyArr = new string[tanksData.Count];
                    keys.CopyTo(keyArr, 0);
                    for (var i = 0; i < keyArr.Length; i++)
                    {
                        int tankKey = Convert.ToInt32(keyArr[i]);
                        JsonData tankData = tanksData[keyArr[i]];
                        // Any value other than "0" or "1" is skipped without a log.
                        string changeway = tankData["changeway"].ToString();
                        if (changeway == "0")
                        {
                            if (m_pValue.MapValue.ContainsKey(tankKey))
                            {
                            }
                            else
                            {
                                LogManager.LogError("id not find:" + tankKey);
                            }
                        }
                        else if (changeway == "1")
                        {
                            UserTank newTank = new UserTank();
                            newTank.ReadFromJson(tanksData[keyArr[i]]);
                            m_pValue.Add(newTank.uniqueTankID, newTank);
                        }
                    }
                }
            }
            if (canNotice)
                Notice();
        }
        /// <summary>
        /// Merges without notifying observers; the change shows up only through NeedRefreshTank.
        /// </summary>
        void OnServerResponse_TankInfoChange(JsonData data)
        {
            if(data.Keys.Contains("_dataTank"))
            {
                RefreshUserTank(data["_dataTank"], this.DataHandler);
            }
        }
        /// <summary>
        /// Unlike the other partial updates, this one notifies observers after merging.
        /// </summary>
        void OnServerResponse_Every(JsonData data)
        {
            if (data.Keys.Contains("_dataTank"))
            {
                RefreshUserTank(data["_dataTank"], this.DataHandler);
                Notice();
            }
        }

        /// <summary>
        /// Returns the position, in MapArray order, of the first tank built from config tankid, or
        /// -1. For example, if stored tanks have tankids [3, 8, 8], asking for 8 returns 1.
        /// </summary>
        public int TankIdx(int tankid)
        {
            for (int i = 0; i < this.DataHandler.Count; i++)
            {
                UserTank info = this.DataHandler.ValueIndex(i) as UserTank;
                if (info.tankid == tankid)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
