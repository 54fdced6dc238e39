/*
 * Holds shared constants: physics layer indices, raycast bit masks built from them, battle
 * settings and tank stat maximums.
 */
using UnityEngine;

public class GameContants
{
    /// //Layer标志
    public const int LayerMask_Terrain = 10; ///地形
    public const int LayerMask_Trigger = 11; ///触发器
    public const int LayerMask_DynamicObj = 12; ///动态物体
    public const int LayerMask_StaticObj = 13; ///静态物体
    public const int LayerMask_DynamicSeeThrough = 14; ///动态不遮挡视线物体

    //Ray检查环境碰撞体用的LayerMask标志
    public const int RaycastLayerMask = 1 << LayerMask_StaticObj | 1 << LayerMask_Terrain | 1; //检测默认层、静态物体、地形
    public const int RaycastLayerMaskCamera = 1 << LayerMask_StaticObj | 1 << LayerMask_Terrain; //Camera视线射线，会检测静态物体，地形,不包含凯旋模式下可以穿透的物体

    /// //碰撞用到的相关设置
    public const int RaycastLayerMaskTerrain = 1 << LayerMask_Terrain; //只检测地形
    public const int RaycastLayerMaskSeeThrough = 1 << LayerMask_DynamicSeeThrough; //只检测可穿透视线的动态物体
    /// <summary>
    /// Unlike RaycastLayerMask, this mask also sets bit 12, so cannon rays hit dynamic objects too.
    /// </summary>
    public const int RaycastLayerMaskCannon = 1 << LayerMask_StaticObj | 1 << LayerMask_DynamicObj | 1 << LayerMask_Terrain | 1; //检测默认层、环境及动态物体

    // 战斗相关
    public const int BattleCannonLimit = 16; // 战斗中自动填充的炮弹数
    public const int CannonballSpeed = 1500; // 炮弹飘扬速度

    // 坦克属性最大值定义
    public const float CannonballGravity = -0.5f; // 炮弹自然下坠设置
    public const int TANK_MAX_HP = 5000;
    public const int TANK_MAX_ATK = 1000;
    public const int TANK_MAX_DEF = 1000;
    public const int TANK_MAX_SPEED = 100;
    public const int TANK_MAX_RELOAD = 100;
    public const int TANK_MAX_AUTOLOCK = 1000;
}
