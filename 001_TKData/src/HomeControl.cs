using UnityEngine;

/// <summary>
/// Home screen; each button hides this screen and its 3D scene, then shows the UI named in the
/// inspector.
/// </summary>
public class HomeControl : GameUIControlBase
{
    public GameObject m_home3DRoot;

    public string m_buttonEnterTankFactoryTo = string.Empty;
    public string m_buttonEnterHeadquartersTo = string.Empty;
    public string m_buttonEnterBattleSelectTo = string.Empty;
    public string m_enterScreen = string.Empty;

    /// <summary>
    /// Raises the button enter tank factory click event.
    /// </summary>
    public void OnButttonEnterTankFactoryClick()
    {
        UIHideSelf();
        GameUIControlManager.Instance.ShowUI(m_buttonEnterTankFactoryTo);
    }
    /// <summary>
    /// Raises the button enter headquarters click event.
    /// </summary>
    public void OnButttonEnterHeadquartersClick()
    {
        UIHideSelf();
        GameUIControlManager.Instance.ShowUI(m_buttonEnterHeadquartersTo);
    }
    /// <summary>
    /// Raises the button enter battle select click event.
    /// </summary>
    public void OnButttonEnterBattleSelectClick()
    {
        UIHideSelf();
        GameUIControlManager.Instance.ShowUI(m_buttonEnterBattleSelectTo);
    }

    /// <summary>
    /// Raises the button back click event.
    /// </summary>
    public void OnButtonBackClick()
    {
        UIHideSelf();
        GameUIControlManager.Instance.ShowUI(m_enterScreen);
    }

    protected override void OnEnable()
    {
        // The 3D scene follows this screen's visibility: shown on enable, hidden in UIHideSelf.
        m_home3DRoot.SetActive(true);
        base.OnEnable();
    }

    /// <summary>
    /// Hides the base UIHideSelf, so the 3D root is turned off only when called through this class.
    /// </summary>
    private void UIHideSelf()
    {
        m_home3DRoot.SetActive(false);
        base.UIHideSelf();
    }
}
