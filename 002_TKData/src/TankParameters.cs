using System;
using UnityEngine;

[Serializable]		// 此类可序列化
public class TankParameters
{
    public int puid;
    public int tankid;          // 坦克id
    public int hp;              // 生命值
    public int damage;          // 穿深
    public int armor;           // 装甲
    public float speed;         // 车体最大移动速度m/s
    public float reloadcd;      // 重新装填时间 s
    public float aimmingtime;   // 瞄准时间  s
    public int turrettraversespeed; // 炮塔旋转速度
    public float acctime;       // 加速时间 s
    public int traversespeed;   // 转向速度 ° / s
    public float maxaim;        // 瞄准最大半径 m
    public float minaim;        // 瞄准最小半径 m
    public float ricochet;      // 跳弹角度 °
    public int penetration;     // 抗穿深值
    public int resist;          // 抗直接命中伤害值
    public int viewrange;       // 视野范围
    public float critical;      // 暴击倍数
    public float aireaction;    // 限制时长
    public int isboss;          // 是否为boss类型
    public string nickname;     // 用户昵称
    public int turretid;        // 炮塔形象id
    public int cannonid;        // 炮管资源id
    public int userlevel;       // 玩家等级

    ///
    /// @brief 填充坦克数据
    ///
    /// @param data 数据
    ///
    public void ParseData(TKData.SCBattleTank data)
    {
        puid = data.uid;
        tankid = data.tankid;               // 坦克id
        hp = data.hp;                       // 生命值
        damage = data.damage;               // 穿深
        armor = data.armor;                 // 装甲
        speed = data.speed;                 // 车体最大移动速度m/s
        // Server sends hundredths of a second: 250 becomes 2.5 s.
        reloadcd = data.reloadcd / 100.0f;          // 重新装填时间 s
        aimmingtime = data.aimmingtime / 100.0f;    // 瞄准时间  s
        turrettraversespeed = data.turrettraversespeed; // 炮塔旋转速度
        // Acceleration time comes from the server's power field.
        acctime = data.power / 100.0f;      // 加速时间 s
        traversespeed = data.traversespeed; // 转向速度 ° / s
        // Aim radii come in thousandths of a metre: 1500 becomes 1.5 m.
        maxaim = data.maxaim / 1000.0f;     // 瞄准最大半径 m 
        minaim = data.minaim / 1000.0f;     // 瞄准最小半径 m
        ricochet = data.ricochet / 1000.0f; // 跳弹角度 °
        penetration = data.penetration;     // 炮弹穿甲值
        resist = data.resist;               // 抗直接命中伤害值
        viewrange = data.viewrange;         // 视野范围
        // Thousandths: 1500 gives a 1.5x critical multiplier.
        critical = data.critical / 1000.0f; // 暴击倍数
        aireaction = data.aireaction / 100.0f; // 限制时长
        isboss = data.isboss;               // 是否为boss类型
        nickname = data.nickname;           // 用户昵称
        turretid = data.turretid;           // 炮塔形象id
        cannonid = data.cannonid;           // 炮管资源id
        userlevel = data.userLevel;         // 玩家等级
    }
}
