/*
 * Transform helpers: reparenting with a reset local transform, depth-first child search by exact
 * or partial name, removing all children, and attaching a MsgHandler to a GameObject.
 */
using System;
using UnityEngine;

public static class QuickTool
{
    public static void AttachParent(this Transform son,Transform parent)
    {
        son.parent = parent;
        son.transform.localPosition = Vector3.zero;
        son.transform.localEulerAngles = Vector3.zero;
        son.transform.localScale = Vector3.one;
    }

    public static Transform FindChildRecursively(Transform parent, string childName)
    {
        // Each child is checked and then its whole subtree before the next sibling, so a deep
        // match under an earlier sibling beats a later direct child. The parent itself is never
        // compared, and the result is null when nothing matches.
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == childName)
                return child;
            else
            {
                Transform result = FindChildRecursively(child, childName);
                if (result != null)
                    return result;
            }
        }
        return null;
    }

    public static Transform FindFirstMatchChildRecursively(Transform parent, string childName)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name.Contains(childName))
                return child;
            else
            {
                Transform result = FindFirstMatchChildRecursively(child, childName);
                if (result != null)
                    return result;
            }
        }
        return null;
    }

    public static void RemoveChildren(this Transform parent)
    {
        // DestroyImmediate removes the child at once, so index 0 always points to the next
        // remaining child.
        while(parent.childCount>0)
            UnityEngine.Object.DestroyImmediate(parent.GetChild(0).gameObject);
    }

    public static void SetMsgHandlerBhv(GameObject root, MsgHandler handler)
    {
        MsgHandlerBhv bhv = root.GetComponent<MsgHandlerBhv>();
        if (null == bhv)
            bhv = root.AddComponent<MsgHandlerBhv>();
        bhv.Sethandler(handler);
    }
}
