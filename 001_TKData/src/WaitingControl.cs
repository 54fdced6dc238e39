/*
 * Waiting screen whose text stays hidden on each show until m_timerShowDelay calls ShowContent.
 * Init hides the label and restarts the timer, Deinit stops it, and the Set_Waiting_Content
 * message replaces the text with a localized string.
 */
using UnityEngine;


/// <summary>
/// 加载等待界面
/// <para>公共扩展界面</para>
/// </summary>
public class WaitingControl : GameUIControlBase
{
    private UILabel m_content;
    private TKTimer m_timerShowDelay;

    protected override void Awake()
    {
        m_content = QuickTool.FindChildRecursively(this.transform, "Label_Content").GetComponent<UILabel>();
        m_timerShowDelay = new TKTimer(0.5f, ShowContent, 1);
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)MainUIMsgDef.MsgID.Set_Waiting_Content, SetContent);

        base.Awake();
    }

    /*
     * 界面初始化
     */
    public override void Init()
    {
        m_content.gameObject.SetActive(false);
        m_timerShowDelay.Restart();

        base.Init();
    }

    /*
     * 关闭界面清理资源
     */
    public override void Deinit()
    {
        m_timerShowDelay.Stop();

        base.Deinit();
    }

    /*
     * 显示提示文字
     */
    void ShowContent()
    {
        m_content.gameObject.SetActive(true);
    }

    /*
     * 设置描述文字内容
     */
    void SetContent(object[] objs)
    {
        // objs[0] is a localization key.
        m_content.text = TKLocalization.Localize(objs[0] as string);
    }

}
