// Stands in for NGUI's UIScrollView and UICenterOnChild. There is no clip area on screen: a scroll view moves
// its content by moving itself, and centring puts a child at the scroll view's origin.
using UnityEngine;

/// <summary>
/// A panel whose content scrolls.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    private Vector3 m_StartPosition;
    private bool m_Moved;

    /// <summary>
    /// Scrolls back to where the view started.
    /// </summary>
    public void ResetPosition()
    {
        Remember();
        transform.localPosition = m_StartPosition;
    }

    /// <summary>
    /// Scrolls so that target sits at the view's origin.
    /// </summary>
    internal void Show(Transform target)
    {
        Remember();
        transform.localPosition -= transform.InverseTransformPoint(target.position);
    }

    private void Remember()
    {
        if (!m_Moved)
        {
            m_StartPosition = transform.localPosition;
            m_Moved = true;
        }
    }
}

/// <summary>
/// Scrolls the scroll view above it to one of its children and reports that child through onCenter.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    private Transform m_TopTarget;
    private float m_TopTime;

    public void CenterOn(Transform target)
    {
        NGUITools.FindInParents<UIScrollView>(transform.parent).Show(target);
        if (onCenter != null)
        {
            onCenter(target.gameObject);
        }
    }

    /// <summary>
    /// Brings target to the top of the view after strength seconds, then reports it through onCenter, so a
    /// handler set right after this call still hears of it. Runs while this component is enabled.
    /// </summary>
    public void TopOn(Transform target, float strength)
    {
        m_TopTarget = target;
        m_TopTime = strength;
    }

    protected void Update()
    {
        if (m_TopTarget != null && (m_TopTime -= Time.deltaTime) <= 0f)
        {
            Transform target = m_TopTarget;
            m_TopTarget = null;
            CenterOn(target);
        }
    }
}
