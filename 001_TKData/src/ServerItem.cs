using TKData;
using UnityEngine;

/// <summary>
/// One row of the server list; m_idx keeps the row's position for click handling.
/// </summary>
public class ServerItem : GameMonoBehaviour {
	UILabel m_serverName;

	public int m_idx;

	/// <summary>
	/// Must be called before UpdateInfo, which writes to the label found here.
	/// </summary>
	public void InitUIComponent()
	{
		m_serverName = QuickTool.FindChildRecursively(transform, "Label_m_ServerName").GetComponent<UILabel>();

	}

	public void UpdateInfo(ServerDescription sInfo, int idx)
	{
		m_idx = idx;
		m_serverName.text = sInfo.ServerName;
	}
}
