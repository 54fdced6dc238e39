/*
 * Relays hits on this collider to a parent handler with its part type attached; Init needs
 * UnderFireMsgId set beforehand.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class UnitSubpart : MonoBehaviour
{
    public E_UnitSubpartType m_partType;
    MsgHandler m_msgHandler;

    MsgHandler m_parentMsgHandler;

    public int UnderFireMsgId;

    public void Init(MsgHandler parentMsgHandlder)
    {
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction(UnderFireMsgId, MsgUnderFire);
        QuickTool.SetMsgHandlerBhv(gameObject, m_msgHandler);

        m_parentMsgHandler = parentMsgHandlder;
    }

    void MsgUnderFire(object[] objs)
    {
        // The incoming items are copied and m_partType is appended last, then sent to the parent
        // under the same id.
        ArrayList data = new ArrayList(objs);
        data.Add(m_partType);

        m_parentMsgHandler.ProcessMsg(UnderFireMsgId, data.ToArray());
    }
}
