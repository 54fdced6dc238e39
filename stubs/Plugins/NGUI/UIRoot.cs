// Stands in for NGUI's UIRoot, the top of a UI tree that scales it to the screen.
using System;
using UnityEngine;

/// <summary>
/// Scales the UI so that a design of manualWidth x 720 pixels fits the screen's width, height or both.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public bool fitWidth;
    public bool fitHeight = true;

    private int m_ManualHeight = 720;

    /// <summary>
    /// The UI height in design pixels that fills the screen.
    /// </summary>
    public int activeHeight
    {
        get
        {
            float aspect = (float)Screen.width / Screen.height;
            float designAspect = (float)manualWidth / m_ManualHeight;
            int widthFitted = (int)Math.Round(manualWidth / aspect);
            if (fitWidth && fitHeight)
            {
                return designAspect > aspect ? widthFitted : m_ManualHeight;
            }
            if (fitWidth)
            {
                return widthFitted;
            }
            if (fitHeight)
            {
                return m_ManualHeight;
            }
            return designAspect < aspect ? widthFitted : m_ManualHeight;
        }
    }
}
