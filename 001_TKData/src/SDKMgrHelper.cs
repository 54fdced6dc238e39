/*
 * Receives string callbacks on the SDK GameObject and forwards them into localization, device
 * info, SDKMgr login state, and a cash refresh after payment.
 */
using UnityEngine;

public class SDKMgrHelper : MonoBehaviour 
{
    public void SetLanguage( string language )
    {
		// The input is lowered before comparing, so "ZH" or "Zh" is ignored too. Any other code
		// updates localization first, then the UI.
		if( language.ToLower() == "zh" )
		{
			return;
		}
		Singleton<TKLocalization>.Instance.SetLanguage(language);
		Singleton<GameUIControlManager>.Instance.SetLanguage(language);
	}
	
	public void GetSysInfo(string info)
	{
		// Expects at least five pipe-separated fields: AndroidID, Googleaid, OS version, app
		// version and device model. Fewer fields throw IndexOutOfRangeException, and OSType is
		// always set to "android".
		string[] infos = info.Split( '|' );
		Singleton<TKData.GameDataCenter>.Instance.SysInfo.AndroidID = infos[0];
		Singleton<TKData.GameDataCenter>.Instance.SysInfo.Googleaid = infos[1];
		Singleton<TKData.GameDataCenter>.Instance.SysInfo.OSType = "android";
		Singleton<TKData.GameDataCenter>.Instance.SysInfo.OSVersion = infos[2];
		Singleton<TKData.GameDataCenter>.Instance.SysInfo.AppVersion = infos[3];
		Singleton<TKData.GameDataCenter>.Instance.SysInfo.DeviceModel = infos[4];
	}
	
	public void OnLoginFinish(string uid)
	{
		// SDKMgr is updated before the login panel is hidden; on non-mobile platforms SDKMgr drops
		// this message.
		Singleton<SDKMgr>.Instance.ProcessMsg( ( int )SDK_MSG_Id.LoginFinish, new object[] { uid } );
		Singleton<GameUIControlManager>.Instance.ProcessMsg( ( int )GameUIControlManager.GameUIMsg.HideWindow, GameUIWindows.SDKLoginPanel );
	}
	
	public void OnLoginFailed()
	{
		LogManager.LogError("LoginFailed");
	}

	public void OnPaySuccess()
	{
		TKMsg.TKMsgManager.MsgHandler.ClientReq_GetUserCash();
	}
}
