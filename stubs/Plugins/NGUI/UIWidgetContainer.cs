// Stands in for NGUI's containers: UIWidgetContainer, UIGrid, UITable, UIToggle, UIProgressBar, UISlider and
// UIScrollBar.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the NGUI controls that hold widgets.
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
    /// <summary>
    /// Places the children in their order, child i at i steps from this object's origin.
    /// </summary>
    protected void LayOut(Vector3 step)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.localPosition = new Vector3(step.x * i, step.y * i, child.localPosition.z);
        }
    }
}

/// <summary>
/// Lays its children out in a row of 200-pixel cells, in their order.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    /// <summary>
    /// The children, inactive ones included, in their order.
    /// </summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            list.Add(transform.GetChild(i));
        }
        return list;
    }

    /// <summary>
    /// Child index of GetChildList, or null past its end.
    /// </summary>
    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public virtual void Reposition()
    {
        LayOut(new Vector3(200f, 0f, 0f));
    }

    /// <summary>
    /// Index in GetChildList of the cell that holds trans (the cell itself or an object inside it), or -1.
    /// </summary>
    public int GetIndex(Transform trans)
    {
        while (trans != null && trans.parent != transform)
        {
            trans = trans.parent;
        }
        return GetChildList().IndexOf(trans);
    }
}

/// <summary>
/// Lays its children out in one column, in their order.
/// </summary>
public class UITable : UIWidgetContainer
{
    public virtual void Reposition()
    {
        LayOut(new Vector3(0f, -100f, 0f));
    }
}

/// <summary>
/// A check box. Toggles that share a group are exclusive: setting one clears the others, and the one that is
/// set cannot be cleared by a click.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    /// <summary>
    /// The enabled toggles.
    /// </summary>
    private static List<UIToggle> s_List = new List<UIToggle>();

    /// <summary>
    /// NGUI's name, which a view's `group=N` setting sets; 0 is no group.
    /// </summary>
    private int group = 0;
    private bool m_Value;

    public bool value
    {
        get { return m_Value; }
        set
        {
            if (group == 0 || value)
            {
                if (value && group != 0)
                {
                    s_List.FindAll(t => t != this && t.group == group).ForEach(t => t.m_Value = false);
                }
                m_Value = value;
            }
        }
    }

    /// <summary>
    /// The enabled toggle of group that is set, or null. A destroyed toggle is passed over.
    /// </summary>
    public static UIToggle GetActiveToggle_Lee(int group)
    {
        return s_List.Find(t => t != null && t.group == group && t.m_Value);
    }

    protected void OnEnable()
    {
        s_List.Add(this);
    }

    protected void OnDisable()
    {
        s_List.Remove(this);
    }

    protected void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}

/// <summary>
/// A bar filled from 0 to 1.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    private float m_Value = 1f;

    /// <summary>
    /// Values outside 0..1 are clamped.
    /// </summary>
    public float value
    {
        get { return m_Value; }
        set { m_Value = Mathf.Max(0f, Mathf.Min(1f, value)); }
    }
}

/// <summary>
/// A progress bar that the player can drag.
/// </summary>
public class UISlider : UIProgressBar
{
}

/// <summary>
/// The slider beside a scroll view.
/// </summary>
public class UIScrollBar : UISlider
{
}
