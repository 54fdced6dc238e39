using UnityEngine;

using TKData;
using TKNetwork;

/// <summary>
/// The game's bootstrap in GameStartMenu: it lives across scenes, creates the managers, ticks the
/// update driver and hands queued HTTP answers to the main thread each frame, and shows UI_Login.
/// It also hosts the download coroutines and the SDK object.
/// </summary>
public class GameAppManagerHelper : MonoSingleton<GameAppManagerHelper>
{
    /// <summary>
    /// GameStartMenu is loaded again on the way back from a battle; the first helper lives on and
    /// the new one goes.
    /// </summary>
    void Awake()
    {
        if (Instance == this)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            enabled = false;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs once the whole scene is built, since UI_Login's Init reads GarageSceneControl.
    /// </summary>
    void Start()
    {
        // The language comes first: TKWebRequest sends it and the static tables are named by it.
        Singleton<TKLocalization>.Instance.SetLanguage("en");
        // Reads sdata.bin and registers every data section's response handlers.
        Singleton<GameDataCenter>.Instance.Create();
        // Starts the HTTP worker and hooks itself into UpdateDelegateManager.
        Singleton<TKNetworkManager>.Instance.Create();
        // Off a phone every SDK message is dropped, so the game's own account screen is used there.
        Singleton<SDKMgr>.Instance.EnableSDK = Application.isMobilePlatform;
        Singleton<GameTutorialManager>.Instance.Create();

        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Login);
    }

    void Update()
    {
        Singleton<UpdateDelegateManager>.Instance.Update();
        GameHttpResponseManger.Instance.Update();

        // The phone's back key: nothing else opens the quit screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_QuitGame);
        }
    }
}
