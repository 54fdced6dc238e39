/*
 * Drives a loading progress bar from message 0, whose first argument must be a boxed float, or the
 * unboxing cast throws.
 */
using UnityEngine;

#pragma warning disable
public class LoadingControl : GameUIControlBase
{
    UISlider m_sliderGauge; // 进度条

    protected override void Awake()
    {
        m_sliderGauge = QuickTool.FindChildRecursively(transform, "Slider_Gauge").GetComponent<UISlider>();
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction(0, SetProcess);
        base.Awake();
    }

    void SetProcess(params object[] objs)
    {
        m_sliderGauge.value = (float)objs[0];
    }
}
