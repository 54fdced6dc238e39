/*
 * Bridges game messages to an Android SDK through the current Unity activity. The constructor
 * registers one handler per SDK_MSG_Id. It also creates an "SDK" GameObject carrying SDKMgrHelper
 * under the GameAppManagerHelper object and, on mobile platforms, fetches the activity. ProcessMsg
 * then routes each message to a handler that calls a same-named Java method on that activity.
 * OnLoginFinish instead stores the returned uid and marks the state as logged in.
 */
using UnityEngine;
using TKMsg;
using TKData;

public enum SDK_State
{
	UnLogin,
	Login
}

public class SDKMgr : Singleton<SDKMgr>, IMsgHandler
{
	/// <summary>Messages the login screen sends: start the SDK login, switch account, show the conversation.</summary>
	public static class Msg
	{
		public const int init = (int)SDK_MSG_Id.Login;
		public const int logout = (int)SDK_MSG_Id.SwitchAccout;
		public const int conversion = (int)SDK_MSG_Id.ShowConversation;
	}

    private MsgHandler m_msgHandler = null;
	private AndroidJavaObject m_jo = null;

	/// <summary>
	/// Stays "0" until a LoginFinish message supplies the uid.
	/// </summary>
	private string m_appUid = "0";
	public string AppUid
	{
		get{ return m_appUid; }
	}

	public bool EnableSDK{ get; set; }

	public SDK_State SDKState{ get; set; }

	public SDKMgr()
	{
		m_msgHandler = new MsgHandler();
		m_msgHandler.RegisterAction((int)SDK_MSG_Id.Login,Login);
		m_msgHandler.RegisterAction((int)SDK_MSG_Id.LoginFinish,OnLoginFinish);
		m_msgHandler.RegisterAction((int)SDK_MSG_Id.SwitchAccout,SwitchAccount);
		m_msgHandler.RegisterAction( ( int )SDK_MSG_Id.ShowConversation, ShowConversation );
		m_msgHandler.RegisterAction((int)SDK_MSG_Id.Report,Report);
		m_msgHandler.RegisterAction((int)SDK_MSG_Id.Pay,Pay);

		EnableSDK = true;
		SDKState = SDK_State.UnLogin;
		
		GameObject sdkGo = new GameObject( "SDK" );
		sdkGo.AddComponent<SDKMgrHelper>();
		QuickTool.AttachParent( sdkGo.transform, MonoSingleton<GameAppManagerHelper>.Instance.transform );

		if( Application.isMobilePlatform )
		{
			// Only fetched on mobile. Elsewhere m_jo stays null, but ProcessMsg never dispatches
			// there, so no handler reaches it.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	public void ProcessMsg(int msgId, params object[] objs)
	{
		if( !Application.isMobilePlatform )
		{
			return;
		}
		m_msgHandler.ProcessMsg(msgId, objs);
	}

	private void Login(params object[] objs)
	{
		m_jo.Call( "Login" );
	}

	private void OnLoginFinish(params object[] objs)
	{
		SDKState = SDK_State.Login;
		// The uid arrives as objs[0]; a value that is not a string becomes null through the as
		// cast.
		m_appUid = objs[0] as string;
	}

	private void SwitchAccount(params object[] objs)
	{
		SDKState = SDK_State.UnLogin;
		m_jo.Call("SwitchAccount");
	}

	private void ShowConversation( params object[] objs )
	{
		bool fromFacebook = ( bool )objs[0];
		// Sends eight strings in this order: PUID, nickname, server id, level, four fixed fields,
		// and "Yes" or "No" taken from objs[0].
		m_jo.Call( "ShowConversation", new object[] {
			Singleton<GameDataCenter>.Instance.UserInfo.PUID,
			Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.nickname,
			Singleton<GameDataCenter>.Instance.ServerId.ToString(),
			Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.level.ToString(),
			"0",
			string.Empty, string.Empty,
			fromFacebook ? "Yes" : "No" } );
	}

	private void Report(params object[] objs)
	{
		// Expects three arguments, each cast to string, so a non-string value throws
		// InvalidCastException.
		m_jo.Call("Report", new object[]
			{
				( string )objs[0], ( string )objs[1], ( string )objs[2]
			}
		);
	}

	private void Pay(params object[] objs)
	{
		// The second argument joins server id and UID with a pipe, so server 3 and UID 1001 give
		// "3|1001".
		m_jo.Call("Pay", new object[]
			{
				( string )objs[0],
				Singleton<GameDataCenter>.Instance.ServerId.ToString() + "|" + Singleton<GameDataCenter>.Instance.UserInfo.UID.ToString()
			}
		);
	}
}
