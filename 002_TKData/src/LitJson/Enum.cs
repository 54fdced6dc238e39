public enum TurretState
{
    Rotate,                 //旋转中
    Stop,                   //静止
}
public enum E_Msg_CannonballBhv                 //炮弹自身行为
{
    Fly,                    //飞行
}
/// <summary>
/// Members take values 0 to 8 in order. Inserting or reordering changes the meaning of any stored
/// numeric value.
/// </summary>
public enum E_UnitSubpartType
{
    Body_Front,             //车身前面
    Body_Side,              //车身侧面
    Body_Back,              //车身后面
    Track_Left,             //左履带
    Track_Right,            //右履带
    Turret_Front,           //炮塔前面
    Turret_Side,            //炮塔侧面
    Turret_Back,            //炮塔后面
    Cannon,                 //火炮
}
public enum E_ParticleTypeBattleUI
{
    RankUpgrade,
    BattleWin,
    BattleLose,
}
public enum E_Msg_CollisionObj
{
    OnCollision,            //碰到任意对象时
}

/// <summary>
/// objs defaults to null, so implementers must handle a call made without arguments.
/// </summary>
public interface IMsgHandler
{
    /// <summary>
    /// 消息处理函数
    /// </summary>
    void ProcessMsg(int id, object[] objs = null);
}

public interface IAudioAction
{
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name='name'>
    /// 音乐名称
    /// </param>
    void PlayMusic(string name);
    /// <summary>
    /// 播放
    /// </summary>
    /// <param name='name'>
    /// 声音名称
    /// </param>
    void Play(string name);
    /// <summary>
    /// 停止
    /// </summary>
    /// <param name='name'>
    /// 声音名称
    /// </param>
    void Stop(string name);
}
