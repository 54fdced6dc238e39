/*
 * Runs the login screen from account entry to entering the game. A Reg or Login reply, or message
 * 0 followed by an sLogin reply, leads to a CDN-list request. That reply starts a resource
 * download shown on a slider. When the download finishes, the server list and the announcement are
 * requested, and the server-list reply builds the server buttons and picks a server. Pressing
 * enter sends the two game logins, and the Spp reply either loads the tutorial scene or opens the
 * main UI.
 */
using UnityEngine;
using System.Text;
using TKData;
using LitJson;
using System;
using System.Collections.Generic;
using TKMsg;

#pragma warning disable
public class LoginUIControl : GameUIControlBase
{
    GameObject m_register;
    GameObject m_enterGame;
    GameObject m_serverContainer;
    UIGrid m_serverListRoot;
    GameObject m_serverElement;
    UILabel m_labelVer;
    GameObject m_block;

    UILabel m_AccountContent;
    UIInput m_PasswordContent;
    UILabel m_CurrentServer;
    UILabel m_LastServer;

    UISlider m_resDownloading;
    UILabel m_downloadNow;
    UILabel m_downloadAll;

    /// <summary>
    /// Awake hides the enter panel, server panel, server button template and block. Handler action
    /// 0 sends the sLogin request and action 1 updates the download counts.
    /// </summary>
    protected override void Awake()
    {
        m_register = QuickTool.FindChildRecursively(transform, "Container_Register").gameObject;
        m_enterGame = QuickTool.FindChildRecursively(transform, "Container_EnterGame").gameObject;
        m_enterGame.SetActive(false);
        m_serverContainer = QuickTool.FindChildRecursively(transform, "Container_Servers").gameObject;
        m_serverContainer.SetActive(false);
        m_serverListRoot = QuickTool.FindChildRecursively(m_serverContainer.transform, "Grid_ServerList").GetComponent<UIGrid>();
        m_serverElement = QuickTool.FindChildRecursively(m_serverContainer.transform, "Btn_ServerElement").gameObject;
        m_serverElement.SetActive(false);
        m_labelVer = QuickTool.FindChildRecursively(transform, "Label_Ver").GetComponent<UILabel>();
        m_block = QuickTool.FindChildRecursively(transform, "Container_Block").gameObject;
        m_block.SetActive(false);

        m_labelVer.text = GameDataCenter.Instance.GameVersionCfg.channel + " " + GameDataCenter.Instance.GameVersionCfg.ver + "Release";
        m_AccountContent = QuickTool.FindChildRecursively(transform, "Label_m_AccountContent").gameObject.GetComponent<UILabel>();
        m_PasswordContent = QuickTool.FindChildRecursively(transform, "Label_m_PasswordContent").gameObject.GetComponent<UIInput>();
        m_CurrentServer = QuickTool.FindChildRecursively(transform, "Label_m_CurrentServer").gameObject.GetComponent<UILabel>();
        m_LastServer = QuickTool.FindChildRecursively(transform, "Label_m_LastServer").gameObject.GetComponent<UILabel>();

        m_resDownloading = QuickTool.FindChildRecursively(transform, "Slider_Downloading").gameObject.GetComponent<UISlider>();
        m_downloadNow = QuickTool.FindChildRecursively(m_resDownloading.transform, "Label_m_DownNow").GetComponent<UILabel>();
        m_downloadAll = QuickTool.FindChildRecursively(m_resDownloading.transform, "Label_m_DownAll").GetComponent<UILabel>();

        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction(0, OnLoginFinish);
        m_msgHandler.RegisterAction(1, SetDownloadInfo);

        base.Awake();
    }

    /// <summary>
    /// With the SDK enabled, the register area stays hidden and the SDK is told to init; otherwise
    /// the register area is shown. The later panels are hidden again each time.
    /// </summary>
    public override void Init()
    {
        // 账号注册初始化
        if (SDKMgr.Instance.EnableSDK)
        {
            m_register.SetActive(false);
            SDKMgr.Instance.ProcessMsg(SDKMgr.Msg.init, null);
        }
        else
        {
            m_register.SetActive(true);
        }
        // 输入账号密码初始化
        m_enterGame.SetActive(false);
        m_serverContainer.SetActive(false);
        m_resDownloading.gameObject.SetActive(false);

        // Started here and stopped in Deinit.
        GarageSceneControl.Instance.m_ptlSparks.Play();

        // An absent key reads back as an empty string, which clears the account field.
        var userName = PlayerPrefs.GetString(PlayerData.UserName.ToString());
        if (userName != null && userName != string.Empty)
        {
            m_AccountContent.text = userName;
        }
        else
        {
            m_AccountContent.text = string.Empty;
        }
        m_CurrentServer.text = string.Empty;
        // Both the input's shown label and its value are cleared.
        m_PasswordContent.label.text = string.Empty;
        m_PasswordContent.value = string.Empty;

        base.Init();
    }

    public override void Deinit()
    {
        GarageSceneControl.Instance.m_ptlSparks.Stop();

        base.Deinit();
    }

    /// <summary>
    /// The slider polls DownloadProcess each frame only while it is visible. OnResponse_GetCDNList
    /// shows it and OnDownloadFinishedCallback hides it.
    /// </summary>
    protected override void Update()
    {
        if(m_resDownloading.gameObject.activeSelf)
            m_resDownloading.value = TKResourceManager.Instance.DownloadProcess;
        base.Update();
    }

    #region OnResponse
    /// <summary>
    /// Reg and Login share one handler. RemoveResponse must mirror this list entry for entry, so
    /// every mapping added here is removed again.
    /// </summary>
    public override void AddResponse()
    {
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Reg, OnResponse_Login);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Login, OnResponse_Login);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.SLogin, OnResponse_SLogin);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.ServerList, OnResponse_ServerList);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.SppLogin, OnResponse_SppLogin);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetAnnouncement, OnResponse_GetAnnouncement);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetCDNList, OnResponse_GetCDNList);
        base.AddResponse();
    }

    public override void RemoveResponse()
    {
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.Reg, OnResponse_Login);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.Login, OnResponse_Login);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.SLogin, OnResponse_SLogin);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.ServerList, OnResponse_ServerList);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.SppLogin, OnResponse_SppLogin);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.GetAnnouncement, OnResponse_GetAnnouncement);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.GetCDNList, OnResponse_GetCDNList);
        base.RemoveResponse();
    }

    /// <summary>
    /// The callbacks are assigned before the download starts. Plain assignment replaces any
    /// callbacks the resource manager held.
    /// </summary>
    void OnResponse_GetCDNList(object data)
    {
        m_resDownloading.gameObject.SetActive(true);
        TKResourceManager.Instance.OnDownloadFinishedCallback = OnDownloadFinishedCallback;
        TKResourceManager.Instance.OnDownloadErrorCallback = OnDownloadErrorCallback;
        TKResourceManager.Instance.DownloadResource();
    }

    void OnResponse_GetAnnouncement(object data)
    {
        GameUIControlManager.Instance.ShowUI(UIControlName.UI_Announcement);
    }

    /// <summary>
    /// Saves the typed account name so Init can restore it, then hides the register area.
    /// </summary>
    void OnResponse_Login(object data)
    {
        PlayerPrefs.SetString(PlayerData.UserName.ToString(), m_AccountContent.text);
        m_register.SetActive(false);
        // 账号登陆成功 下载资源
        TKMsgManager.MsgHandler.ClientReq_GetCDNList();
    }

    /// <summary>
    /// Reaches the same CDN-list request as the Login reply, but saves no account name.
    /// </summary>
    void OnResponse_SLogin(object data)
    {
        // 下载资源
        TKMsgManager.MsgHandler.ClientReq_GetCDNList();
    }

    /// <summary>
    /// CheckBattleTutorial runs before the branch because the branch reads the mode it may set.
    /// </summary>
    void OnResponse_SppLogin(object data)
    {
        GameTutorialManager.Instance.FixIdx();
        CheckBattleTutorial();
        if (GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
        {
            // In tutorial mode the UI state is recorded: login off, and main UI, top bar and
            // garage on. The garage is pushed and the Terrain_00 scene is then loaded.
            GameDataCenter.Instance.CurUIState[UIControlName.UI_Login.ToString()] = false;
            GameDataCenter.Instance.CurUIState[UIControlName.UI_MainUI.ToString()] = true;
            GameDataCenter.Instance.CurUIState[UIControlName.UI_Top.ToString()] = true;
            GameDataCenter.Instance.CurUIState[UIControlName.UI_Garage.ToString()] = true;
            GameUIControlManager.Instance.PushAdd(UIControlName.UI_Garage);
            GameDataCenter.Instance.LevelToLoad = "Terrain_00";
            LoadingSceneHelper.NewScene();
        }
        else
        {
            UIHideSelf();
            GameUIControlManager.Instance.ShowUI(UIControlName.UI_MainUI);
            GameUIControlManager.Instance.ShowUI(UIControlName.UI_Top);
            GameUIControlManager.Instance.PushUI(UIControlName.UI_Garage);
        }
    }

    /// <summary>
    /// Sets the mode only when the account's BattleTutorial is 0 and tutorials are enabled. It
    /// never resets the mode.
    /// </summary>
    void CheckBattleTutorial()
    {
        if (GameDataCenter.Instance.UserAccountInfo.DataHandler.BattleTutorial == 0 && GameTutorialManager.Instance.Enabled)
        {
            GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.BattleTutorial;
        }
    }

    /// <summary>
    /// The list is read from GameDataCenter, not from data. Old buttons are removed first. With an
    /// empty list the method only logs and returns, leaving the enter panel and the block as they
    /// were.
    /// </summary>
    void OnResponse_ServerList(JsonData data)
    {
        Dictionary<int, ServerDescription> serverList = GameDataCenter.Instance.ServerList;
        QuickTool.RemoveChildren(m_serverListRoot.transform);
        if (serverList.Count == 0)
        {
            LogManager.Log("Server list error");
            return;
        }
        foreach (var serverkey in serverList.Keys)
        {
            if (serverList[serverkey].ServerStatus == 0)
                continue;
            // Each button is cloned from the hidden template; key 5, for example, gives the name
            // Server_5.
            GameObject serverElement = NGUITools.AddChild(m_serverListRoot.gameObject, m_serverElement);
            ServerItem serverItem = serverElement.GetComponent<ServerItem>();
            serverItem.InitUIComponent();
            serverItem.UpdateInfo(serverList[serverkey], serverkey);
            serverElement.SetActive(true);
            serverElement.name = "Server_" + serverkey;
        }
        m_serverListRoot.Reposition();
        // A LastServerId of 0 counts as none recorded. For example, LastServerId 0 and
        // DefaultServerId 2 with keys {1, 2} select 2; with keys {1, 3}, 2 is absent and the first
        // key enumerated is used.
        int lastLogInServerId = GameDataCenter.Instance.LastServerId == 0 ? GameDataCenter.Instance.DefaultServerId : GameDataCenter.Instance.LastServerId;
        // A server that is no longer listed falls back to the first one listed.
        int curSeverId = serverList.ContainsKey(lastLogInServerId) ? lastLogInServerId : new List<int>(serverList.Keys)[0];
        SetCurrentServer(curSeverId);
        m_enterGame.SetActive(true);
        // SDK 模式下由SDK控制服务器选择
        if (SDKMgr.Instance.EnableSDK)
        {
            QuickTool.FindChildRecursively(transform, "Btn_ShowServerList").gameObject.SetActive(false);
        }
        m_block.SetActive(false);
    }

    #endregion
    #region OnDataButtonCallBack
    public void OnButtonRegisterClick()
    {
        TKMsgManager.MsgHandler.ClientReq_Reg(m_AccountContent.text, m_PasswordContent.value);
    }

    public void OnButtonLoginClick()
    {
        TKMsgManager.MsgHandler.ClientReq_Login(m_AccountContent.text, m_PasswordContent.value);
    }

    public void OnButttonEnterClick()
    {
        CheckGameVersionThenLogin();
    }

    public void OnBtnLogoutClick()
    {
        m_enterGame.SetActive(false);
        if (SDKMgr.Instance.EnableSDK)
        {
            // 账号注销
            SDKMgr.Instance.ProcessMsg(SDKMgr.Msg.logout, null);
        }
        else
        {
            m_register.SetActive(true);
        }
    }

    public void OnBtnConversionClick()
    {
        SDKMgr.Instance.ProcessMsg(SDKMgr.Msg.conversion, true);
    }

    public void OnButtonServerItemClick(ServerItem serverItem)
    {
        SetCurrentServer(serverItem.m_idx);
    }

    /// <summary>
    /// The id must be a key of ServerList, or the indexer throws KeyNotFoundException. The server's
    /// id, web URL and PVP host and port are copied into GameDataCenter.
    /// </summary>
    void SetCurrentServer(int serverId)
    {
        Dictionary<int, ServerDescription> serverList = GameDataCenter.Instance.ServerList;
        ServerDescription server = serverList[serverId];
        GameDataCenter.Instance.ServerId = serverList[serverId].ServerId;
        GameDataCenter.Instance.CurWebServer = server.ServerUrl;
        m_CurrentServer.text = m_LastServer.text = server.ServerName;
        GameDataCenter.Instance.PVPHost = server.PVPHost;
        GameDataCenter.Instance.PVPPort = server.PVPPort;
    }

	/// <summary>
	/// Sends the game-server login, then the Spp login. Of these, only the Spp reply is mapped on
	/// this screen.
	/// </summary>
	private void EnterGame()
	{
        TKMsgManager.MsgHandler.ClientReq_LoginGameServer();
        TKMsgManager.MsgHandler.ClientReq_SppLogin();
	}

    /// <summary>
    /// Shows the block and loads the static data version before the login requests go out.
    /// </summary>
    void CheckGameVersionThenLogin()
    {
        m_block.SetActive(true);
        TKDataStaticDataVersion.Instance.LoadDataFromResource();
        EnterGame();
    }

    void OnLoginFinish(params object[] objs)
    {
        TKMsgManager.MsgHandler.ClientReq_sLogin();
    }

    /// <summary>
    /// Both arguments must be boxed Int32 values, or the cast throws.
    /// </summary>
    void SetDownloadInfo(params object[] objs)
    {
        m_downloadNow.text = ((Int32)objs[0]).ToString();
        m_downloadAll.text = ((Int32)objs[1]).ToString();
    }

	/// <summary>
	/// Hiding the slider also stops Update from polling it.
	/// </summary>
	private void OnDownloadFinishedCallback()
	{
        m_resDownloading.gameObject.SetActive(false);
		
		TKMsgManager.MsgHandler.ClientReq_serverlist();
        TKMsgManager.MsgHandler.ClientReq_GetAnnouncement();
	}

	/// <summary>
	/// Passes a need-download-checksums message with code 0 to the UI manager; the slider stays
	/// visible.
	/// </summary>
	private void OnDownloadErrorCallback()
	{
		GameUIControlManager.Instance.ProcessMsg(GameUIControlBase.MsgType.MSG_NotifyNeedDownloadChecksums, 0, "Download checksum error.");
	}
    #endregion
}
