// Stands in for Camera Path 3's CameraPathAnimator, which flies an object (the camera) along a path.
using UnityEngine;

/// <summary>
/// Plays a camera flight of ten seconds. Nothing flies: Play raises AnimationStartedEvent, and after the flight
/// time AnimationFinishedEvent follows. Stop ends the flight without that event.
/// </summary>
public class CameraPathAnimator : MonoBehaviour
{
    public delegate void AnimationStartedEventHandler();
    public delegate void AnimationFinishedEventHandler();

    public event AnimationStartedEventHandler AnimationStartedEvent;
    public event AnimationFinishedEventHandler AnimationFinishedEvent;

    /// <summary>The object that flies along the path.</summary>
    public Transform animationObject;

    private float m_AnimationTime = 10f;
    private float m_Played;
    private bool m_Playing;

    public void Play()
    {
        m_Playing = true;
        m_Played = 0f;
        if (AnimationStartedEvent != null)
        {
            AnimationStartedEvent();
        }
    }

    public void Stop()
    {
        m_Playing = false;
    }

    protected void Update()
    {
        if (m_Playing && (m_Played += Time.deltaTime) >= m_AnimationTime)
        {
            m_Playing = false;
            if (AnimationFinishedEvent != null)
            {
                AnimationFinishedEvent();
            }
        }
    }
}
