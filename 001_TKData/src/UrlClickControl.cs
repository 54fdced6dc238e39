/*
 * On click, reads the link under the last touch point from this object's UILabel and passes it to
 * m_ActionUrlClick. Empty results, or no listener, do nothing.
 */
using UnityEngine;
using System;

public class UrlClickControl : MonoBehaviour
{
    UILabel m_Label;

    public Action<string> m_ActionUrlClick;

    void Awake()
    {
        m_Label = GetComponent<UILabel>();
    }

    void OnClick()
    {
        if (null != m_Label)
        {
            string tUrl = m_Label.GetUrlAtPosition(UICamera.lastWorldPosition);
            if (!string.IsNullOrEmpty(tUrl) && null != m_ActionUrlClick)
            {
                m_ActionUrlClick(tUrl);
            }
        }
    }
}
