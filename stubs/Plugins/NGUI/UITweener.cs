// Stands in for NGUI's tweens: UITweener, TweenAlpha, TweenPosition and TweenScale. A tween runs while it is
// enabled, one second from start to end, a step each frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from its start to its end (forward) or back (reverse) over a second, then disables itself and
/// runs its onFinished delegates.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float m_Duration = 1f;
    private float m_Factor;
    private float m_Direction = 1f;

    public void PlayForward()
    {
        m_Direction = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        m_Direction = -1f;
        enabled = true;
    }

    /// <summary>
    /// Puts the value back at the start of the current direction.
    /// </summary>
    public void ResetToBeginning()
    {
        m_Factor = m_Direction > 0f ? 0f : 1f;
        OnUpdate(m_Factor);
    }

    protected void Update()
    {
        m_Factor = Mathf.Max(0f, Mathf.Min(1f, m_Factor + m_Direction * Time.deltaTime / m_Duration));
        OnUpdate(m_Factor);
        if (m_Factor == (m_Direction > 0f ? 1f : 0f))
        {
            enabled = false;
            foreach (EventDelegate call in onFinished.ToArray())
            {
                call.Execute();
            }
        }
    }

    /// <summary>
    /// From the prefab loader: `onFinished=Method`, as EventDelegate.FromSetting reads it.
    /// </summary>
    private void OnPrefabSetting(string name, string value)
    {
        EventDelegate call = name == "onFinished" ? EventDelegate.FromSetting(this, value) : null;
        if (call != null)
        {
            onFinished.Add(call);
        }
    }

    /// <summary>
    /// Applies the value at factor (0 start, 1 end).
    /// </summary>
    protected abstract void OnUpdate(float factor);
}

/// <summary>
/// Tweens the alpha of the UIRect on its object, from 1 to 1 (NGUI's default; views set no other).
/// </summary>
public class TweenAlpha : UITweener
{
    private float m_From = 1f;
    private float m_To = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = Mathf.Lerp(m_From, m_To, factor);
        }
    }
}

/// <summary>
/// Tweens the local position, from and to where the object first stood (views set no other).
/// </summary>
public class TweenPosition : UITweener
{
    private Vector3 m_From;
    private Vector3 m_To;

    protected void Awake()
    {
        m_From = m_To = transform.localPosition;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(m_From, m_To, factor);
    }
}

/// <summary>
/// Tweens the local scale, from 1 to 1 (NGUI's default; views set no other).
/// </summary>
public class TweenScale : UITweener
{
    private Vector3 m_From = Vector3.one;
    private Vector3 m_To = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(m_From, m_To, factor);
    }
}
