/*
 * Each time the object is enabled, rewinds every UITweener on it and its children and plays it
 * forward, so the animations restart on every show.
 */
using UnityEngine;


public class TweenReset : MonoBehaviour
{
    void OnEnable()
    {
        UITweener[] tweenList = GetComponentsInChildren<UITweener>();
        for (int i = 0; i < tweenList.Length; i++)
        {
            tweenList[i].ResetToBeginning();
            tweenList[i].PlayForward();
        }
    }
}
