/*
 * Spawns one instance of the assigned object at this object's position and rotation when the scene
 * starts.
 */
using UnityEngine;

public class AutoSpawn : MonoBehaviour
{
    public GameObject m_objToSpawn;

    void Start()
    {
        Instantiate(m_objToSpawn, transform.position, transform.rotation);
    }
}
