/*
 * Marks a tutorial step object with the kind of trigger that ends it and a UI path; on wake it
 * only checks that the trigger type is known.
 */
using UnityEngine;

/// <summary>
/// Components used under RPGTerrain prefab.
/// </summary>
public class BattleTutorialStep : MonoBehaviour
{
    public E_TutorialTriggerType m_type;
    public string m_UIpath;


    void Awake()
    {
        // The listed trigger types do nothing here; any other value only logs an error.
        switch (m_type)
        {
            case E_TutorialTriggerType.Collider:
                break;
            case E_TutorialTriggerType.Click:

                break;
            case E_TutorialTriggerType.DestroyEnemy:
                
                break;
            default:
                LogManager.LogError("E_TutorialTriggerType missing");
                break;
        }
    }
}
