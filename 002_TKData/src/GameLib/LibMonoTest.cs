/*
 * Unity component that logs two fixed messages to the console when it wakes.
 */
using UnityEngine;


namespace GameLib
{
    class LibMonoTest : MonoBehaviour
    {
        void Awake()
        {
            Debug.Log("LibMonoTest");
            Debug.Log("Release");
        }

    }
}
