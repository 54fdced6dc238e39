// Stands in for NGUI's NGUITools and NGUIText helpers.
using UnityEngine;

/// <summary>
/// NGUI helper functions the game calls.
/// </summary>
public static class NGUITools
{
    /// <summary>
    /// Instantiates prefab under parent with a zero local position, identity rotation, unit scale and the
    /// parent's layer. The clone keeps the prefab's active state.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// <summary>
    /// The first T on t's object or one above it, or null.
    /// </summary>
    internal static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}

/// <summary>
/// NGUI's text helpers.
/// </summary>
public static class NGUIText
{
    /// <summary>
    /// Escapes '[' so that text from a player is not read as a colour or url tag.
    /// </summary>
    public static string EscapeSymbols(string text)
    {
        return text.Replace("[", "[[]");
    }
}
