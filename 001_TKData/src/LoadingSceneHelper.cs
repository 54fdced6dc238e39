/*
 * Loads the scene named in GameDataCenter.LevelToLoad while showing a loading or PVP team view and
 * reporting progress. If that level is listed in CachedScene, its asset bundle is read from the
 * data path first and then unloaded after the level loads. The static BackPreScene and NewScene
 * swap the current and previous UI state dictionaries and then open the "Loading" scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TKData;

public class LoadingSceneHelper : MonoBehaviour
{
    AsyncOperation m_async;

    /// <summary>
    /// The bundle download stays in a static field until OnLevelWasLoaded unloads and disposes it.
    /// </summary>
    static WWW m_www;

    void Awake()
    {
        // Both progress messages start at zero before anything loads.
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg.SET_LOADING_PROGRESS, 0, new object[] { 0.0f });
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg2.SET_PERCENT, 0, new object[] { 0.0f });
    }

    // Use this for initialization
    void Start()
    {
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP)
        {
            Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_PVPTeamView);
        }
        else
        {
            Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Loading);
        }
        StartCoroutine(LoadingSceneAsync());
    }

    IEnumerator LoadingSceneAsync()
    {
        // 读取AssetBundle
        if (Singleton<GameDataCenter>.Instance.CachedScene.Contains(Singleton<GameDataCenter>.Instance.LevelToLoad))
        {
            // The bundle path is the data path plus the level name plus ".scene", fetched through
            // a file URL.
            string bundleUrl = "file://" + TKResourceManager.DataPath + Singleton<GameDataCenter>.Instance.LevelToLoad + ".scene";
            m_www = new WWW(bundleUrl);
            yield return m_www;
            // The bundle contents are loaded before the level load starts, so the scene can use
            // them.
            m_www.assetBundle.LoadAll();
        }

        m_async = Application.LoadLevelAsync(Singleton<GameDataCenter>.Instance.LevelToLoad);

        while (!m_async.isDone)
        {
            yield return m_async;
        }
        Debug.Log("loading done!");
    }

    // Update is called once per frame
    void Update()
    {
        // Progress is pushed every frame, and it stays 0 until the async load has started.
        if (m_async != null)
        {
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg.SET_LOADING_PROGRESS, 0, new object[] { m_async.progress });
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg2.SET_PERCENT, 0, new object[] { m_async.progress });
        }
        else
        {
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg.SET_LOADING_PROGRESS, 0, new object[] { 0f });
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg2.SET_PERCENT, 0, new object[] { 0f });
        }
    }

    public static void BackPreScene()
    {
        // Swaps the current and previous UI state so the previous one becomes active again.
        Dictionary<string, bool> tempState = Singleton<GameDataCenter>.Instance.CurUIState;
        Singleton<GameDataCenter>.Instance.CurUIState = Singleton<GameDataCenter>.Instance.PreUIState;
        Singleton<GameDataCenter>.Instance.PreUIState = tempState;
        Application.LoadLevel("Loading");
    }

    public static void NewScene()
    {
        // The old current state becomes the previous one, and the old previous dictionary is
        // cleared and reused as the new, empty current state.
        Dictionary<string, bool> tempState = Singleton<GameDataCenter>.Instance.PreUIState;
        Singleton<GameDataCenter>.Instance.PreUIState = Singleton<GameDataCenter>.Instance.CurUIState;
        Singleton<GameDataCenter>.Instance.CurUIState = tempState;
        tempState.Clear();
        Application.LoadLevel("Loading");
    }

    void OnDestroy()
    {
        // Showing the active UI is queued on TKActionManager rather than run during destruction.
        Singleton<TKActionManager>.Instance.AddAction(() =>
        {
            Singleton<GameUIControlManager>.Instance.ShowActiveUI();
        });
    }

    void OnLevelWasLoaded(int level)
    {
        LogManager.Log("OnLevelWasLoaded: " + level);
        if (m_www != null)
        {
            // Unload(false) frees the bundle but keeps the objects loaded from it, which the
            // scene uses.
            m_www.assetBundle.Unload(false);
            m_www.Dispose();
            m_www = null;
        }
    }
}
