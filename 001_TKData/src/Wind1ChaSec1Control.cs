/*
 * Drives one selectable entry with a star row, a title label and a selection marker. A static
 * field tracks the selected entry across all instances, so clicking one clears the previous one.
 */
using UnityEngine;

public class Wind1ChaSec1Control : GameMonoBehaviour
{
    public GameObject[] m_star;
    public GameObject m_titleLabel;
    public GameObject m_SelectObj;

    /// <summary>
    /// Shared by every instance and null until the first ChangeSelect.
    /// </summary>
    private static Wind1ChaSec1Control currentSelectItem = null;

    public void Selected()
    {
        m_SelectObj.SetActive(true);
        GetComponent<UIButton>().isEnabled = true;
    }

    public void UnSelected()
    {
        m_SelectObj.SetActive(false);
        GetComponent<UIButton>().isEnabled = true;
    }

    public void SetTouchEnable(bool enable)
    {
        GetComponent<UIButton>().isEnabled = enable;
    }

    /// <summary>
    /// Shows the first star objects: with star 2 and three objects, 0 and 1 are shown and 2 is
    /// hidden; zero or less hides all.
    /// </summary>
    public void SetStar(int star)
    {
        for (int i = 0; i < m_star.Length; i++)
        {
            m_star[i].SetActive(star > i);
        }
    }


    public void ModeUpdateStar(int modestar)
    {
        for (int i = 0; i < m_star.Length; i++)
        {
            m_star[i].SetActive(modestar > i);
        }
    }

    public void SetName(string name)
    {
        m_titleLabel.GetComponent<UILabel>().text = name;
    }

    public static void ChangeSelect(Wind1ChaSec1Control item)
    {
        if (currentSelectItem != null)
            currentSelectItem.UnSelected();
        // The previous entry is unselected before the new one is stored, so at most one marker
        // stays visible.
        currentSelectItem = item;
        currentSelectItem.Selected();
    }

	public void OnClick () 
	{
        ChangeSelect(this);
	}
}
