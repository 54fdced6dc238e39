using UnityEngine;

/// <summary>
/// Carries a string on a UI object, e.g. the localization key of a tip that a click handler receives.
/// </summary>
public class StringHelperBehaviour : MonoBehaviour
{
    public string m_StringValue;
}
