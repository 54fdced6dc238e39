/*
 * Serializable record of one tank's battle stats and its owner's details, filled from a LitJson
 * object by ReadFromJson. Each numeric field is read by turning the JSON value into text and
 * parsing it with int.Parse. The single string field is taken with an explicit cast. Fields are
 * assigned in order, so if any read throws, the fields before it already hold the new values and
 * the rest keep their old ones.
 */
using System;
using LitJson;

namespace TKData
{
    [Serializable]
    public class SCBattleTank
    {

        public int uid;
        public int tankid;       //坦克ID
        public int hp;           //生命值
        public int damage;       //伤害值
        public int armor;        //装甲值
        public int reloadcd;     //炮塔装填时间
        public int aimmingtime;  //瞄准时间
        public int turrettraversespeed;  //转向速度
        public int traversespeed;        //转向速度
        public int maxaim;       //最大散射
        public int minaim;       //最小散射
        public int ricochet;     //跳弹几率
        public int penetration;  //炮弹穿甲值
        public int resist;       //穿甲比总伤害衰减
        public int viewrange;    //视距
        public int aireaction;   //防空火力
        /// <summary>
        /// Held as a raw int; nothing here checks it against the listed values 0 to 3.
        /// </summary>
        public int tracktype;    //履带类型    0：普通；1、抗菌击；2、高机动；3、吸能量
        public int critical;     //暴击几率
        public int moveminaim;   //移动状态下最小散射
        public int speed;        //移动速度
        public int power;        //发动机功率
        public int climbing;     //爬坡
        public int backspeed;    //倒车速度
        /// <summary>
        /// Stored as an integer read from the JSON, not as a bool.
        /// </summary>
        public int isboss;
        public string nickname;  //战车上用户昵称        
        public int turretid;
        public int cannonid;
        public int userLevel;    //用户个人等级
        public int HonorLevel;
        public void ReadFromJson( JsonData data)
        {
            // The value's text must be a whole number in int range; for example "uid": 1024 gives
            // the text "1024" and the value 1024, while 12.5 would make int.Parse throw.
            this.uid = int.Parse(data["uid"].ToString());
            this.tankid = int.Parse(data["tankid"].ToString());
            this.hp = int.Parse(data["hp"].ToString());
            this.damage = int.Parse(data["damage"].ToString());
            this.armor = int.Parse(data["armor"].ToString());
            this.reloadcd = int.Parse(data["reloadcd"].ToString());
            this.aimmingtime = int.Parse(data["aimmingtime"].ToString());
            this.turrettraversespeed = int.Parse(data["turrettraversespeed"].ToString());
            this.traversespeed = int.Parse(data["traversespeed"].ToString());
            this.maxaim = int.Parse(data["maxaim"].ToString());
            this.minaim = int.Parse(data["minaim"].ToString());
            this.ricochet = int.Parse(data["ricochet"].ToString());
            this.penetration = int.Parse(data["penetration"].ToString());
            this.resist = int.Parse(data["resist"].ToString());
            this.viewrange = int.Parse(data["viewrange"].ToString());
            this.aireaction = int.Parse(data["aireaction"].ToString());
            this.tracktype = int.Parse(data["tracktype"].ToString());
            this.critical = int.Parse(data["critical"].ToString());
            this.moveminaim = int.Parse(data["moveminaim"].ToString());
            this.speed = int.Parse(data["speed"].ToString());
            this.power = int.Parse(data["power"].ToString());
            this.climbing = int.Parse(data["climbing"].ToString());
            this.backspeed = int.Parse(data["backspeed"].ToString());
            this.isboss = int.Parse(data["isboss"].ToString());
            // The nickname is cast, not parsed, so the JSON value must be a string for this to
            // succeed.
            this.nickname = (string)data["nickname"];      
            this.turretid = int.Parse(data["turretid"].ToString());
            this.cannonid = int.Parse(data["cannonid"].ToString());
            // Keys are matched exactly, including the capitalised userLevel and HonorLevel.
            this.userLevel = int.Parse(data["userLevel"].ToString());
            this.HonorLevel = int.Parse(data["HonorLevel"].ToString());
        }
    }
}
