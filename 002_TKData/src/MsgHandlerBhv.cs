/*
 * A component that passes messages on to its MsgHandler; Sethandler must be called before
 * ProcessMsg.
 */
using UnityEngine;

public class MsgHandlerBhv : MonoBehaviour,IMsgHandler
{
    private MsgHandler m_msgHandler;

    public void Sethandler(MsgHandler msgHandler)
    {
        m_msgHandler = msgHandler;

    }

    public void ProcessMsg(int msgId, object[] objs = null)
    {
        m_msgHandler.ProcessMsg(msgId, objs);
    }

}
