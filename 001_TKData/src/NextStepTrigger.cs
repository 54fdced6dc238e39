/*
 * Turns this object's collider into a trigger on the trigger-zone layer and advances the battle
 * tutorial one step the first time anything enters it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class NextStepTrigger : MonoBehaviour
{
    private bool m_alreadyTriggered;

    void Awake()
    {
        gameObject.layer = (int)CommonBattleGlobalValues.E_LAYER.TriggerZone;
        // As a trigger, entering objects raise OnTriggerEnter instead of colliding.
        collider.isTrigger = true;

        m_alreadyTriggered = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // The flag, not disabling the component, limits this to one advance, since Unity still
        // delivers trigger messages to disabled behaviours.
        if (m_alreadyTriggered)
        {
            return;
        }
        m_alreadyTriggered = true;

        enabled = false;
        Singleton<BattleTutorialMgr>.Instance.NextStep();
    }
}
