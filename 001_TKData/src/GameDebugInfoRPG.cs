/*
 * When m_showDebugInfo is set, OnGUI draws a frame-rate estimate (1 / Time.deltaTime) and the
 * seconds since startup.
 */
using UnityEngine;

public class GameDebugInfoRPG : MonoBehaviour
{
    public bool m_showDebugInfo = false;

    void OnGUI()
    {
        if (!m_showDebugInfo)
        {
            return;
        }

        GUI.contentColor = Color.black;
        GUI.skin.button.fontSize = Screen.height / 30;

        GUILayout.Label("FPS: " + 1.0f / Time.deltaTime);
        GUILayout.Label(Time.realtimeSinceStartup.ToString());
    }
}
