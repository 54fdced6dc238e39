/*
 * Holds the server's battle setup: room id, map name, remaining time, current section, one
 * attacker tank list and a list of defender groups. It is filled either from one JSON object by
 * ReadFromJson, which rebuilds both sides, or from two message objects. The dungeon-enter
 * acknowledgement replaces the attackers, and the tank-parameter notification replaces the
 * defenders as a single group. Tanks from messages are copied field by field in ParseTankParam,
 * while JSON tanks use SCBattleTank.ReadFromJson. TKDataParser turns a JSON array into integers.
 */
using System                                                    ;
using System.Collections.Generic                                ;
using TKData                                                    ;
using Mine;
using UnityEngine;

namespace TKData
{
    public class TKServerDataBattle
    {
        /// <summary>
        /// Attacking side, held as one flat list of tanks.
        /// </summary>
        public List<SCBattleTank> m_attackerList = new List<SCBattleTank>();
        /// <summary>
        /// Defending side, held as groups of tanks. JSON input can give several groups, while the
        /// notification message always gives exactly one.
        /// </summary>
        public List<List<SCBattleTank>> m_defencerGroup = new List<List<SCBattleTank>>();

        public string RoomId
        {
            get;
            set;
        }

        public string MapName
        {
            get;
            set;
        }

        public int BattleTimeRemain
        {
            get;
            set;
        }

        public int CurSectionId
        {
            get;
            set;
        }

        /// <summary>
        /// Both lists are cleared first, so the result reflects only this object. The explicit
        /// casts need battleid and mapName to be JSON strings and the two counters to be JSON
        /// integers. defendplayer must be an array of arrays, where each inner array becomes one
        /// group; for example [[a,b],[c]] gives two groups of 2 and 1 tanks.
        /// </summary>
        public void ReadFromJson(LitJson.JsonData data)
        {
            m_attackerList.Clear();
            m_defencerGroup.Clear();
            this.RoomId = (string)data["battleid"];
            MapName = (string)data["mapName"];
            this.BattleTimeRemain = (int)data["battleTimeRemain"];
            this.CurSectionId = (int)data["sectionid"];
            LitJson.JsonData attackers      = data["attackplayer"];
            for (int i = 0; i < attackers.Count; i++)
            {
                SCBattleTank tankData = new SCBattleTank(); 
                tankData.ReadFromJson(attackers[i]);
                m_attackerList.Add(tankData);
            }

            LitJson.JsonData defenderGroups      = data["defendplayer"];
            for (int i = 0; i < defenderGroups.Count; i++)
            {
                LitJson.JsonData groupData  = defenderGroups[i];
                List<SCBattleTank> tankGrp = new List<SCBattleTank>();
                for (int j = 0; j < groupData.Count; j++)
                {
                    SCBattleTank tankData = new SCBattleTank();
                    tankData.ReadFromJson(groupData[j]);
                    tankGrp.Add(tankData);
                }
                m_defencerGroup.Add( tankGrp);
            }

        }

        /// <summary>
        /// Only the attackers are replaced, and the defenders stay as they were, since they come in
        /// the separate tank-parameter message. The numeric room id is stored as its decimal
        /// string.
        /// </summary>
        public void ReadFromProto(s_2_c_EnterDungeon_Ack msg)
        {
            this.m_attackerList.Clear();
            this.RoomId = msg.roomId.ToString();
            this.MapName = msg.mapName;
            this.BattleTimeRemain = msg.battleTimeRemain;
            this.CurSectionId = msg.curSectionId;
            List<UserTankParam> attackers = msg.playerList_camp1;
            for (int i = 0; i < attackers.Count; i++)
            {
                SCBattleTank tankData = new SCBattleTank();
                ParseTankParam(attackers[i].param, tankData);
                this.m_attackerList.Add(tankData);
            }
        }

        /// <summary>
        /// All enemies go into one new group, even when the list is empty. In that case
        /// m_defencerGroup then holds a single group with no tanks.
        /// </summary>
        public void ReadFromProto(s_2_c_UserTankParam_Ntf msg)
        {
            this.m_defencerGroup.Clear();
            List<UserTankParam> enemy = msg.playerList_camp2;
            List<SCBattleTank> tankGrp = new List<SCBattleTank>();
            for (int i = 0; i < enemy.Count; i++)
            {
                SCBattleTank tankData = new SCBattleTank();
                ParseTankParam(enemy[i].param, tankData);
                tankGrp.Add(tankData);
            }
            m_defencerGroup.Add(tankGrp);
        }

        /// <summary>
        /// Copies each stat from the message parameter onto the target tank. isboss becomes 1 for
        /// true and 0 for false, and honorLevel is written to HonorLevel.
        /// </summary>
        void ParseTankParam(BattleTankParam tkParam, SCBattleTank tkData)
        {
            tkData.uid = tkParam.PUID;
            tkData.tankid = tkParam.tankid;
            //基础属性
            tkData.hp = tkParam.hp;                                 //生命值
            tkData.damage = tkParam.damage;                           //伤害
            tkData.armor = tkParam.armor;                            //装甲
            tkData.reloadcd = tkParam.reloadcd;                         //炮塔装弹冷却时间
            tkData.aimmingtime = tkParam.aimmingtime;                      //炮塔瞄准时间
            tkData.turrettraversespeed = tkParam.turrettraversespeed;          //炮塔旋转速度
            tkData.traversespeed = tkParam.traversespeed;                   //坦克旋转速度
            tkData.maxaim = tkParam.maxaim;                              //瞄准范围-最大
            tkData.minaim = tkParam.minaim;                              //瞄准范围-最小
            tkData.ricochet = tkParam.ricochet;                            //跳弹
            tkData.penetration = tkParam.penetration;                         //穿甲
            tkData.resist = tkParam.resist;                               //抗穿加
            tkData.viewrange = tkParam.viewrange;                            //视野范围
            tkData.aireaction = tkParam.aireaction;                           //航空反应时间
            tkData.tracktype = tkParam.tracktype;                            //履带类型
            tkData.critical = tkParam.critical;                            //暴击
            tkData.moveminaim = tkParam.moveminaim;                          //移动瞄准时间
            //附加属性
            tkData.speed = tkParam.speed;
            tkData.power = tkParam.power;
            tkData.climbing = tkParam.climbing;
            tkData.backspeed = tkParam.backspeed;
            tkData.isboss = tkParam.isboss ? 1 : 0;               //0不是boss 1是boss
            tkData.nickname = tkParam.nickname;                         //昵称
            tkData.turretid = tkParam.turretid;                           //炮塔类型
            tkData.cannonid = tkParam.cannonid;                           //火炮类型
            tkData.userLevel = tkParam.userLevel;                          //用户等级
            tkData.HonorLevel = tkParam.honorLevel;                         //荣誉等级

        }
    }

    public class TKDataParser
    {
        /// <summary>
        /// Logs an error and returns null when data is not an array. Otherwise each element goes
        /// through ToString and is kept only if int.TryParse accepts it, so [4, true, 9] yields [4,
        /// 9] because "True" does not parse.
        /// </summary>
        public static List<int> JsonToIntList(LitJson.JsonData data)
        {
            if (!data.IsArray)
            {
                LogManager.LogError("expect json array data!");
                return null;
            }
            List<int> list = new List<int>(data.Count);
            for (int i = 0; i < data.Count; i++)
            {
                int value;
                if (int.TryParse(data[i].ToString(), out value))
                {
                    list.Add(value);
                }
            }
            return list;
        }
    }
}
