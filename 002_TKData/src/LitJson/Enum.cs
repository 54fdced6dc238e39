namespace LitJson
{
internal enum ParserToken
{
	/// <summary>
	/// 65536 is one past the largest char value, so a token never equals a character code. Each
	/// following member is one higher, so Number = 65537.
	/// </summary>
	None = 65536, 
	Number, 
	True, 
	False, 
	Null, 
	CharSeq, 
	Char, 
	Text, 
	Object, 
	ObjectPrime, 
	Pair, 
	PairRest, 
	Array, 
	ArrayPrime, 
	Value, 
	ValueRest, 
	String, 
	End, 
	Epsilon
}
internal enum Condition
{
	InArray, 
	InObject, 
	NotAProperty, 
	Property, 
	Value
}
/// <summary>
/// Kinds of token a JSON reader reports while walking the text.
/// </summary>
public enum JsonToken
{
	None, 
	ObjectStart, 
	PropertyName, 
	ObjectEnd, 
	ArrayStart, 
	ArrayEnd, 
	Int, 
	Long, 
	Double, 
	String, 
	Boolean, 
	Null
}
/// <summary>
/// None is the default (0), meaning the value has no type set yet.
/// </summary>
public enum JsonType
{
	None, 
	Object, 
	Array, 
	String, 
	Int, 
	Long, 
	Double, 
	Boolean
}
}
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
/// <summary>
/// Unlike IAudioAction, Play takes a delay before the sound starts.
/// </summary>
public interface IAudioSourceControl
{
    /// <summary>
    /// 播放背景声音
    /// </summary>
    /// <param name='name'>
    /// 声音名称
    /// </param>
    void PlayMusic(string name);

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name='name'>
    /// 声音名称
    /// </param>
    void Play(string name, float delay);
    /// <summary>
    /// 停止
    /// </summary>
    /// <param name='name'>
    /// 声音名称
    /// </param>
    void Stop(string name);
}
public interface IAudioPlayer
{
    /// <summary>
    /// 播放
    /// </summary>
    void Play();
    /// <summary>
    /// 停止
    /// </summary>
    void Stop();
}
