/*
 * Hides itself on close, and opens the panel named by m_buttonEnterSettingTo only when the pointer
 * is over no object.
 */
using UnityEngine;

public class DialogCloseControl : GameUIControlBase
{
    public string m_buttonEnterSettingTo = string.Empty;

    public void OnButttonEnterUI_CloseClick()
    {
        UIHideSelf();
        if (UICamera.hoveredObject == null)
        {
            Singleton<GameUIControlManager>.Instance.ShowUI(m_buttonEnterSettingTo);
        }
    }
    
}
