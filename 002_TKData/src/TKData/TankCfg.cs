/*
 * Serializable configuration row for one tank type, read from a LitJson object by ReadFromJson. It
 * holds stats, ids of linked tanks and parts, six chip requirement pairs, four upgrade amounts and
 * skill text. Each integer field is parsed from the JSON value's text with int.Parse, and each
 * string field is taken with an explicit cast. Every field has its own key with the same spelling
 * as the field. Fields are assigned in order, so a failing read leaves the earlier fields
 * overwritten and the later ones unchanged.
 */
using System;
using LitJson;

namespace TKData
{
    [Serializable]
    public class TankCfg
    {
    
        public int tankid; //TANKid
        /// <summary>
        /// nexttankid and inittankid are read as plain integers; nothing here checks that they
        /// match any other row.
        /// </summary>
        public int nexttankid;//tankid
        public int inittankid;

        public string tankname;
        public string desc;
        public string tankurl;

        public int ton;
        public int star;
        public int nation;
        public int hp;  //生命
        public int damage;  //伤害
        public int armor;   //装甲
        public int speed;   //速度
        public int reloadcd;//装填时间
        public int turrettraversespeed;
        public int aimmingtime;//瞄准时间
        public int acctime; //加速时间
        public int traversespeed;//转向速度
        public int maxaim;//散射
        public int minaim;//散射
        public int ricochet; //跳弹
        public int exploadedamage;  //暴击
        public int penetration; //穿甲
        public int resist;  //穿甲比伤害
        public int viewrange;   //视距
        public int aireaction;//防空
        public int techtype;
        public int techlevel; //等级
        /// <summary>
        /// Five part ids, read from keys that keep the underscore, such as cannon_id.
        /// </summary>
        public int cannon_id;
        public int turret_id;
        public int armor_id;
        public int track_id;
        public int engine_id;

        public int toplevel;
        /// <summary>
        /// Six chipN and chipNnum pairs, each held in its own field rather than in an array.
        /// </summary>
        public int chip1;
        public int chip1num;
        public int chip2;
        public int chip2num;
        public int chip3;

        public int chip3num;
        public int chip4;
        public int chip4num;
        public int chip5;
        public int chip5num;
        public int chip6;
        public int chip6num;
        /// <summary>
        /// Four upgrade amounts, each read as a plain integer from its own key.
        /// </summary>
        public int upgradesteelnum;
        public int upgradeshellnum;

        public int upgradegasnum;
        public int upgradecashnum;

        /// <summary>
        /// Skill path, name and description, read as strings like the other text fields.
        /// </summary>
        public string tankskillurl;
        public string tankskillname;
        public string tankskilldesc;//技能描述


        public void ReadFromJson( JsonData data)
        {
            // The value's text must be a whole integer; "tankid": 101 yields the text "101" and
            // the value 101, while a fraction such as 2.5 makes int.Parse throw.
            this.tankid = int.Parse(data["tankid"].ToString());
            this.nexttankid = int.Parse(data["nexttankid"].ToString());
            this.inittankid = int.Parse(data["inittankid"].ToString());//tankid
            // String fields are cast rather than parsed, so their JSON values must be strings.
            this.tankname = (string)data["tankname"];
            this.desc = (string)data["desc"];
            this.tankurl = (string)data["tankurl"];//本地资源
            this.ton = int.Parse(data["ton"].ToString());//吨位
            this.star = int.Parse(data["star"].ToString());
            this.nation = int.Parse(data["nation"].ToString()); //国家类型
            this.hp = int.Parse(data["hp"].ToString());//生命
            this.damage = int.Parse(data["damage"].ToString());//damage,	火力  伤害
            this.armor = int.Parse(data["armor"].ToString());//	  防御   装甲
            this.speed = int.Parse(data["speed"].ToString());//speed,	速度
            this.reloadcd = int.Parse(data["reloadcd"].ToString());//reload_time,	装弹时间
            this.turrettraversespeed = int.Parse(data["turrettraversespeed"].ToString());//炮塔转向速度
            this.aimmingtime = int.Parse(data["aimmingtime"].ToString());//aim_time,	瞄准时间
            this.acctime = int.Parse(data["acctime"].ToString());
            this.traversespeed = int.Parse(data["traversespeed"].ToString());
            this.maxaim = int.Parse(data["maxaim"].ToString());
            this.minaim = int.Parse(data["minaim"].ToString());
            this.ricochet = int.Parse(data["ricochet"].ToString()); //ricochet跳弹几率
            this.exploadedamage = int.Parse(data["exploadedamage"].ToString());//exploadedamage, 暴击几率
            this.penetration = int.Parse(data["penetration"].ToString());
            this.resist = int.Parse(data["resist"].ToString()); //穿甲比伤害衰减
            this.viewrange = int.Parse(data["viewrange"].ToString());//view_range, 视距
            this.aireaction = int.Parse(data["aireaction"].ToString()); //防空火力
            this.techtype = int.Parse(data["techtype"].ToString());
            this.techlevel = int.Parse(data["techlevel"].ToString()); //等级

            // These keys must be spelled with underscores exactly as written here.
            this.cannon_id = int.Parse(data["cannon_id"].ToString());
            this.turret_id = int.Parse(data["turret_id"].ToString());
            this.armor_id = int.Parse(data["armor_id"].ToString());
            this.track_id = int.Parse(data["track_id"].ToString());
            this.engine_id = int.Parse(data["engine_id"].ToString());

            this.toplevel = int.Parse(data["toplevel"].ToString());
            // Each chip id and its count come from separate keys, so a row must supply all twelve.
            this.chip1 = int.Parse(data["chip1"].ToString());
            this.chip1num = int.Parse(data["chip1num"].ToString());
            this.chip2 = int.Parse(data["chip2"].ToString());
            this.chip2num = int.Parse(data["chip2num"].ToString());
            this.chip3 = int.Parse(data["chip3"].ToString());

            this.chip3num = int.Parse(data["chip3num"].ToString());
            this.chip4 = int.Parse(data["chip4"].ToString());
            this.chip4num = int.Parse(data["chip4num"].ToString());
            this.chip5 = int.Parse(data["chip5"].ToString());
            this.chip5num = int.Parse(data["chip5num"].ToString());
            this.chip6 = int.Parse(data["chip6"].ToString());
            this.chip6num = int.Parse(data["chip6num"].ToString());
            // The four upgrade amounts are parsed the same way as the stats above.
            this.upgradesteelnum = int.Parse(data["upgradesteelnum"].ToString());
            this.upgradeshellnum = int.Parse(data["upgradeshellnum"].ToString());

            this.upgradegasnum = int.Parse(data["upgradegasnum"].ToString());
            this.upgradecashnum = int.Parse(data["upgradecashnum"].ToString());

            // The skill fields are read last, so a failure here comes after every numeric field
            // has already been set.
            this.tankskillurl = (string)data["tankskillurl"];
            this.tankskillname = (string)data["tankskillname"];
            this.tankskilldesc = (string)data["tankskilldesc"];//技能描述
        }
    }
}
