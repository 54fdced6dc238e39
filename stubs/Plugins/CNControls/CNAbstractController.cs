// Stands in for CN Controls' CNAbstractController, the base of its on-screen touch joysticks.
using UnityEngine;

/// <summary>
/// An on-screen joystick. There is no touch screen here, so the stick never leaves the centre: every axis
/// reads 0, and the game's keyboard input moves the tank instead.
/// </summary>
public abstract class CNAbstractController : MonoBehaviour
{
    public float GetAxis(string axisName)
    {
        return 0f;
    }

    public void Enable()
    {
        enabled = true;
    }

    public void Disable()
    {
        enabled = false;
    }
}
