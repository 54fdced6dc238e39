/*
 * Base class for rows managed by ScrollViewControl. SetDetail activates the row, Selected is an
 * empty hook, and SetControl returns this so calls can chain.
 */
using UnityEngine;

public class ScrollViewItem : MonoBehaviour
{
    public ScrollViewControl m_ScrollViewControl;

    public virtual void SetDetail(int pIndex)
    {
        gameObject.SetActive(true);
    }

    public virtual void Selected(bool pValue)
    {

    }

    public ScrollViewItem SetControl(ScrollViewControl pScrollViewControl)
    {
        m_ScrollViewControl = pScrollViewControl;
        return this;
    }
}
