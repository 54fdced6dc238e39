/*
 * A debug panel that shows a frame rate on each Update and toggles sending and receiving on the
 * TCP client from two switches, writing each flag's state into its toggle's label.
 */
using UnityEngine;
using System;

public class DebugControl : GameUIControlBase
{
    UILabel m_fps;
    double m_lastFrame;
    UIToggle m_sendSwith;
    UIToggle m_recvSwith;

    protected override void Awake()
    {
        m_fps = QuickTool.FindChildRecursively(transform, "Label_m_fps").GetComponent<UILabel>();
        m_sendSwith = QuickTool.FindChildRecursively(transform, "SendSwitch").GetComponent<UIToggle>();
        m_recvSwith = QuickTool.FindChildRecursively(transform, "RecvSwitch").GetComponent<UIToggle>();
     
        base.Awake();
    }

    public override void Init()
    {
        m_fps.text = string.Empty;
        base.Init();
    }
    protected override void Update()
    {
        // The rate is the inverse of the wall-clock gap since the previous Update, so a gap of
        // 0.02 s shows 50.0.
        double fps = 1f / (DateTime.UtcNow.TimeOfDay.TotalSeconds - m_lastFrame);
        m_lastFrame = DateTime.UtcNow.TimeOfDay.TotalSeconds;
        m_fps.text = fps.ToString("0.0");
        base.Update();
    }

    public void OnSendSwitchClick() 
    {
        // The toggle's current value is copied straight into the client flag, and the label then
        // reads the flag back.
        TKNetwork.TKTCPClient.EnableSend = m_sendSwith.value;
        m_sendSwith.GetComponent<UILabel>().text = "Send: " + TKNetwork.TKTCPClient.EnableSend;
    }
    public void OnRecvSwitchClick()
    {
        TKNetwork.TKTCPClient.EnableRecv = m_recvSwith.value;
        m_recvSwith.GetComponent<UILabel>().text = "Recv: " + TKNetwork.TKTCPClient.EnableRecv;
    }
}
