/*
 * Holds a scene-assigned list of optional level objects. All of them are hidden on Awake, and a
 * caller later enables just the listed subset.
 */
using UnityEngine;

public class DynamicLevelControl : MonoSingleton<DynamicLevelControl>
{
    public GameObject[] m_dynamicObjs;    

    void Awake()
    {
        DisableAll();
    }

    void DisableAll()
    {
        if (m_dynamicObjs == null)
            return;
            
        for (int i = 0; i < m_dynamicObjs.Length; ++i)
        {
            m_dynamicObjs[i].SetActive(false);
        }
    }

    /// <summary>
    /// Resets every object to inactive first, so objects from an earlier group do not stay visible.
    /// For example, with three objects and {0, 5}, only object 0 ends up active and an error is
    /// logged for 5.
    /// </summary>
    public void ActiveByIdxGroup(int[] idxGroup)
    {
        DisableAll();

        if (idxGroup == null || m_dynamicObjs == null)
            return;

        for (int i = 0; i < idxGroup.Length; ++i)
        {
            int activeIdx = idxGroup[i];
            if (activeIdx < m_dynamicObjs.Length)
            {
                m_dynamicObjs[activeIdx].SetActive(true);
            }
            else
            {
                LogManager.LogError("dynamic level idx missing: " + activeIdx);
            }
        }
    }
}
