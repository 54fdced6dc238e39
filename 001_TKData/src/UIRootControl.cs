/*
 * Picks the NGUI root's fitting once, on Awake. It fits width when the screen, measured in root
 * units, is narrower than 1280, and fits height otherwise.
 */
using UnityEngine;

/// <summary>
/// UI根控制器
/// <para>负责自动调整宽高适应比例</para>
/// </summary>
public class UIRootControl : MonoBehaviour {
    //最低宽度
    private const int m_pWidth = 1280;

    void Awake()
    {
        UIRoot root = transform.GetComponent<UIRoot>();

        float scale = (float)root.activeHeight / (float)Screen.height;
        // Example: activeHeight 720 on a 1024x768 screen gives 0.9375 × 1024 = 960, which is below
        // 1280, so width fitting is used.
        int width = Mathf.CeilToInt(Screen.width * scale);

        if (width < m_pWidth)
        {
            root.fitHeight = false;
            root.fitWidth = true;
        }
        else
        {
            root.fitHeight = true;
            root.fitWidth = false;
        }
    }

}
