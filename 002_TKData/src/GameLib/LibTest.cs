/*
 * Plain class whose one method logs a single fixed message to the Unity console.
 */
using UnityEngine;


namespace GameLib
{
    public class LibTest
    {
        

        public void Log()
        {
            Debug.Log("test 2");
        }

    }
}
