// Stands in for NGUI's UIInput and UITextList: text typed in, and lines of text shown in a label.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text field: value is what was typed, and label shows it.
/// </summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;

    private string m_Value = string.Empty;

    public string value
    {
        get { return m_Value; }
        set
        {
            m_Value = value;
            if (label != null)
            {
                label.text = value;
            }
        }
    }
}

/// <summary>
/// Shows its last 100 lines in the UILabel on its object or below it.
/// </summary>
public class UITextList : MonoBehaviour
{
    private List<string> m_Lines = new List<string>();

    public void Add(string text)
    {
        m_Lines.Add(text);
        if (m_Lines.Count > 100)
        {
            m_Lines.RemoveAt(0);
        }
        UILabel label = gameObject.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = string.Join("\n", m_Lines);
        }
    }
}
