using UnityEngine;

/// <summary>
/// Headquarters screen; fills a row of general entries once and links back to home and the tank
/// factory.
/// </summary>
public class HeadquartersControl : GameUIControlBase
{
    public GameObject m_generalObj;
    public Transform m_generalRowRoot;

    /// <summary>
    /// UI names set in the inspector; an empty name opens nothing useful.
    /// </summary>
    public string m_home = string.Empty;

    public string m_tankFactory = string.Empty;
    private void Awake()
    {
        base.Awake();
        InitUI();
    }

    /// <summary>
    /// Inits the user interface.
    /// </summary>
    public void InitUI()
    {
        InitGeneralData();
    }

    /// <summary>
    /// Inits the general data.
    /// </summary>
    private void InitGeneralData()
    {
        // Always builds six copies from the template, so calling InitUI again adds six more.
        for (int i = 0; i < 6; i++)
        {
            var general = Instantiate(m_generalObj) as GameObject;
            // Scale reset after parenting, because setting the parent keeps world scale and can
            // distort NGUI widgets.
            general.transform.parent = m_generalRowRoot;
            general.transform.localScale = Vector3.one;
            general.SetActive(true);
            general.GetComponentInChildren<UILabel>().text = "将领" + (i + 1);
        }
    }

    /// <summary>
    /// Raises the button back click event.
    /// </summary>
    public void OnButtonBackClick()
    {
        UIHideSelf();
        GameUIControlManager.Instance.ShowUI(m_home);
    }

    /// <summary>
    /// Raises the button tank factory click event.
    /// </summary>
    public void OnButtonTankFactoryClick()
    {
        UIHideSelf();
        GameUIControlManager.Instance.ShowUI(m_tankFactory);
    }
}
