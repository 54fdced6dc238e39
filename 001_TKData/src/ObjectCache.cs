using UnityEngine;

/// <summary>
/// One prefab's pool for Spawner: m_cacheSize inactive copies, handed out in turn. When all are in
/// use, the oldest is taken again.
/// </summary>
[System.Serializable]
public class ObjectCache
{
    public GameObject m_prefab;

    public int m_cacheSize = 10;

    GameObject[] m_objects;

    int m_cacheIndex;

    public void Initialize()
    {
        m_objects = new GameObject[m_cacheSize];
        for (int i = 0; i < m_cacheSize; i++)
        {
            m_objects[i] = Object.Instantiate(m_prefab) as GameObject;
            m_objects[i].SetActive(false);
            m_objects[i].name = m_objects[i].name + i;
        }
    }

    /// <summary>
    /// The first inactive copy after the last one handed out, or the next in turn if all are active.
    /// </summary>
    public GameObject GetNextObjectInCache()
    {
        GameObject obj = null;
        for (int i = 0; i < m_cacheSize; i++)
        {
            obj = m_objects[m_cacheIndex];
            m_cacheIndex = (m_cacheIndex + 1) % m_cacheSize;
            if (!obj.activeSelf)
            {
                break;
            }
        }
        return obj;
    }
}
