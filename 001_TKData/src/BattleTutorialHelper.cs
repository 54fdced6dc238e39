/*
 * Treats this object's children as ordered tutorial steps, hides them all, and registers itself
 * with the tutorial manager, whose Update it then drives every frame. Each NextStep call hides the
 * current step and shows the next child, so the step order is the child order in the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// !!!MUST be used under RPGTerrain prefab.
/// </summary>
public class BattleTutorialHelper : MonoBehaviour
{
    /// <summary>
    /// Filled once in Awake, so children added later are never shown as steps.
    /// </summary>
    List<GameObject> m_steps;
	public GameObject m_curStep;

    void Awake()
    {
        m_steps = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            var step = transform.GetChild(i).gameObject;
            step.SetActive(false);
            m_steps.Add(step);
        }

        // Registered in Awake so the manager can advance steps as soon as any trigger fires.
        Singleton<BattleTutorialMgr>.Instance.Helper = this;
    }

    void Update()
    {

        // The manager has no loop of its own; it polls its trigger condition only while this
        // helper is active.
        Singleton<BattleTutorialMgr>.Instance.Update();
    }
    

	public void NextStep()
	{
        if (m_curStep != null)
		{
            // An m_curStep that is not one of the children gives -1 here, so the increment below
            // moves to child 0.
            int idx = m_steps.IndexOf(m_curStep);
            m_curStep.SetActive(false);

			idx++;
            // With 3 children, calls show child 0, then 1, then 2; a fourth call hides child 2 and
            // logs a warning. That leaves no step visible and m_curStep on the hidden last child,
            // so later calls repeat the warning.
            if (idx < m_steps.Count)
			{
                m_curStep = m_steps[idx];
                m_curStep.SetActive(true);
			}
			else
			{
				LogManager.LogWarning("idx out of range");
			}
		}
		else
		{
			// The first call needs at least one child, since the list is indexed without a check.
			m_curStep = m_steps[0];
			m_curStep.SetActive(true);
		}
	}
}
