using UnityEngine;

/// <summary>
/// 碰撞物控制
/// </summary>
public class CollisionObjControl : MonoBehaviour, IMsgHandler
{
	/// <summary>
	/// 消息处理器
	/// </summary>
	protected MsgHandler m_msgHandler;

	/// <summary>
	/// 信息处理
	/// </summary>
	/// <param name="msgId"></param>
	/// <param name="objs"></param>
	public void ProcessMsg(int msgId, object[] objs = null)
	{
		m_msgHandler.ProcessMsg(msgId, objs);
	}
}
