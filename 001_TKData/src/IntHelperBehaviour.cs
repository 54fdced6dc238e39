using UnityEngine;

/// <summary>
/// Carries an int on a UI object, e.g. the id of a list cell that a click handler receives.
/// </summary>
public class IntHelperBehaviour : MonoBehaviour
{
    public int m_intValue;
}
