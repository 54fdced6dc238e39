using UnityEngine;

/// <summary>
/// Base of the game's own behaviours, such as the UI controls.
/// </summary>
public class GameMonoBehaviour : MonoBehaviour
{
}
