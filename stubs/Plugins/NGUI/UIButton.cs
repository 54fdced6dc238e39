// Stands in for NGUI's click handling: UIButtonColor, UIButton, UIButtonActivate, UIEventTrigger, UIEventListener and
// UICamera. A click is the message "OnClick" sent to the clicked object, as NGUI's UICamera sends it; a press
// OnPress(bool).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the visual state of a button.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    protected State m_State = State.Normal;

    public virtual void SetState(State state, bool instant)
    {
        m_State = state;
    }
}

/// <summary>
/// A button: on click, when enabled, it runs its onClick delegates.
/// </summary>
public class UIButton : UIButtonColor
{
    /// <summary>
    /// The button whose OnClick is running, else null.
    /// </summary>
    internal static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    private string m_NormalSprite;

    /// <summary>
    /// A disabled button ignores clicks and shows its Disabled state.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled; }
        set
        {
            enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    /// <summary>
    /// The sprite shown in the Normal state; setting it in that state changes the sprite on this object.
    /// </summary>
    public string normalSprite
    {
        get { return m_NormalSprite; }
        set
        {
            m_NormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (m_State == State.Normal && sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                foreach (EventDelegate call in onClick.ToArray())
                {
                    call.Execute();
                }
            }
            finally
            {
                current = null;
            }
        }
    }

    /// <summary>
    /// From the prefab loader: `onClick=Method` or `onClick=Method(values)`, as EventDelegate.FromSetting reads it.
    /// </summary>
    private void OnPrefabSetting(string name, string value)
    {
        EventDelegate call = name == "onClick" ? EventDelegate.FromSetting(this, value) : null;
        if (call != null)
        {
            onClick.Add(call);
        }
    }
}

/// <summary>
/// Sets target active (state true) or inactive on click.
/// </summary>
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    protected void OnClick()
    {
        target.SetActive(state);
    }
}

/// <summary>
/// Runs its onPress calls when its object is pressed and its onRelease calls when it is let go (NGUI sends
/// OnPress(true) and OnPress(false) to the pressed object).
/// </summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();

    public List<EventDelegate> onRelease = new List<EventDelegate>();

    protected void OnPress(bool pressed)
    {
        foreach (EventDelegate call in (pressed ? onPress : onRelease).ToArray())
        {
            call.Execute();
        }
    }

    /// <summary>
    /// From the prefab loader: `onPress=Method` and `onRelease=Method`, as EventDelegate.FromSetting reads them.
    /// </summary>
    private void OnPrefabSetting(string name, string value)
    {
        EventDelegate call = EventDelegate.FromSetting(this, value);
        if (call != null)
        {
            (name == "onPress" ? onPress : onRelease).Add(call);
        }
    }
}

/// <summary>
/// Passes this object's clicks to a delegate.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>
    /// The listener of go, added if it has none.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    protected void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

/// <summary>
/// NGUI's event source. Nothing points at the screen here: the last touch position and the hovered object stay
/// as set.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static Vector3 lastWorldPosition;
    public static GameObject hoveredObject;

    /// <summary>
    /// Sends funcName (with obj when given) to go's components, if go is active.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            if (obj == null)
            {
                go.SendMessage(funcName);
            }
            else
            {
                go.transform.SendMessage(funcName, obj);
            }
        }
    }
}
