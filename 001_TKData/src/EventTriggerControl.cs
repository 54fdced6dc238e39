/*
 * Acts as a one-shot trigger volume that fires when a unit under player control enters it. On
 * firing it runs its callback, either at once or after a delay through the action manager, posts
 * an optional dialog message, and then deactivates itself. Awake puts the object on the trigger
 * layer and turns its collider into a trigger. ActiveTrigger re-arms the volume with a new
 * callback.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class EventTriggerControl : MonoBehaviour {
    public bool m_enableOnAwake = false;

    System.Action m_triggerAction;

    public float m_actionDelay;

    public string m_message;

    bool m_alreadyTriggered = false;

    void Awake() {
        // The trigger layer is fixed here, overriding whatever layer the prefab has.
        gameObject.layer = GameContants.LayerMask_Trigger;
        gameObject.SetActive(!m_enableOnAwake);
        collider.isTrigger = true;
        m_alreadyTriggered = false;
    }

    /// <summary>
    /// Re-arms the trigger: it reactivates the object, re-enables the collider that firing turned
    /// off, replaces the callback and clears the fired flag.
    /// </summary>
    public void ActiveTrigger(System.Action action) {
        gameObject.SetActive(true);
        collider.enabled = true;
        m_triggerAction = action;
        m_alreadyTriggered = false;
    }

    void OnTriggerEnter(Collider other) {
        if (m_alreadyTriggered) {
            return;
        }
        EasyUnitRPG unit = other.GetComponent<EasyUnitRPG>();
        // Units that are not under control are ignored, and the trigger stays armed for later
        // entries.
        if (unit == null || !unit.m_underControl) {
            return;
        }

        // The flag is set and the collider is turned off before the callback runs, so a second
        // entry cannot fire the trigger again.
        m_alreadyTriggered = true;
        this.collider.enabled = false;

        if (m_triggerAction != null) {
            // A delay of zero or less runs the callback immediately.
            if (m_actionDelay > 0f) {
                Singleton<TKActionManager>.Instance.AddAction(m_triggerAction, m_actionDelay);
            } else {
                m_triggerAction();
            }
        }

        if (!string.IsNullOrEmpty(m_message)) {
            Singleton<GameMessageCenter>.Instance.AddDialog(m_message);
        }

        // The object stays inactive until ActiveTrigger is called again.
        gameObject.SetActive(false);
    }
}
