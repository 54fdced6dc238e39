using System;
using System.Collections.Generic;
using UnityEngine;
using TKData;

/// <summary>
/// Opens and closes the screens. A screen is loaded the first time it is needed, from Resources
/// "UI/&lt;name&gt;", under the scene's UIRoot. GameDataCenter.CurUIState records which screens are
/// open, so that ShowActiveUI can reopen them after a scene load.
/// </summary>
public class GameUIControlManager : Singleton<GameUIControlManager>
{
    /// <summary>
    /// Older message ids: each is the UIControlName value of the screen that handles it.
    /// </summary>
    public enum GameUIMsg
    {
        /// <summary>
        /// Not a game screen: the SDK's windows hide themselves.
        /// </summary>
        HideWindow = UIControlName.None,
        /// <summary>
        /// Message 1 shows the download counts on the login screen.
        /// </summary>
        UpdateText = UIControlName.UI_Login,
    }

    /// <summary>
    /// Every live screen, whether loaded here or placed in a scene.
    /// </summary>
    private List<GameUIControlBase> m_controls = new List<GameUIControlBase>();

    /// <summary>
    /// The pushed screens; the last one is on top.
    /// </summary>
    private List<string> m_stack = new List<string>();

    public void Register(GameUIControlBase control)
    {
        m_controls.Add(control);
    }

    /// <summary>
    /// A destroyed screen is closed: after a scene load it is not reopened unless its state is
    /// set again.
    /// </summary>
    public void Unregister(GameUIControlBase control)
    {
        m_controls.Remove(control);
        Dictionary<string, bool> state = Singleton<GameDataCenter>.Instance.CurUIState;
        if (state.ContainsKey(control.name))
        {
            state[control.name] = false;
        }
    }

    public void ShowUI(UIControlName name)
    {
        ShowUI(name.ToString());
    }

    public void ShowUI(string name)
    {
        GameUIControlBase control = Load(name);
        if (control == null)
        {
            return;
        }
        Singleton<GameDataCenter>.Instance.CurUIState[name] = true;
        control.gameObject.SetActive(true);
        control.Init();
    }

    public void HideUI(UIControlName name)
    {
        HideUI(name.ToString());
    }

    public void HideUI(string name)
    {
        Singleton<GameDataCenter>.Instance.CurUIState[name] = false;
        GameUIControlBase control = Find(name);
        if (control != null && control.gameObject.activeSelf)
        {
            control.Deinit();
            control.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the screen on top of the stack and shows this one over it.
    /// </summary>
    public void PushUI(UIControlName name)
    {
        if (m_stack.Count > 0)
        {
            HideUI(m_stack[m_stack.Count - 1]);
        }
        PushAdd(name);
        ShowUI(name);
    }

    /// <summary>
    /// Puts the screen on the stack without showing it, e.g. before a scene load that reopens it.
    /// </summary>
    public void PushAdd(UIControlName name)
    {
        m_stack.Add(name.ToString());
    }

    /// <summary>
    /// Hides the screen on top of the stack and shows the one below.
    /// </summary>
    public void PopUI()
    {
        if (m_stack.Count == 0)
        {
            return;
        }
        HideUI(m_stack[m_stack.Count - 1]);
        m_stack.RemoveAt(m_stack.Count - 1);
        if (m_stack.Count > 0)
        {
            ShowUI(m_stack[m_stack.Count - 1]);
        }
    }

    /// <summary>
    /// Reopens the screens that GameDataCenter.CurUIState marks open.
    /// </summary>
    public void ShowActiveUI()
    {
        foreach (KeyValuePair<string, bool> state in new List<KeyValuePair<string, bool>>(Singleton<GameDataCenter>.Instance.CurUIState))
        {
            if (state.Value)
            {
                ShowUI(state.Key);
            }
        }
    }

    /// <summary>
    /// Every screen redraws on its next Update while it is open.
    /// </summary>
    public void RefreshAll()
    {
        foreach (GameUIControlBase control in m_controls)
        {
            control.SetDirty();
        }
    }

    /// <summary>
    /// Called after TKLocalization switched language: the screens redraw their texts.
    /// </summary>
    public void SetLanguage(string language)
    {
        RefreshAll();
    }

    /// <summary>
    /// A live screen of that type, or null; nothing is loaded.
    /// </summary>
    public T GetControl<T>() where T : GameUIControlBase
    {
        foreach (GameUIControlBase control in m_controls)
        {
            if (control != null && control is T)
            {
                return (T)control;
            }
        }
        return null;
    }

    /// <summary>
    /// The screen, loaded (hidden) if it is not yet.
    /// </summary>
    public T GetUIControl<T>(UIControlName name) where T : GameUIControlBase
    {
        return Load(name.ToString()) as T;
    }

    public GameUIControlBase GetUIControl(int id)
    {
        return Load(((UIControlName)id).ToString());
    }

    /// <summary>
    /// Message param, with objs, to the screen whose UIControlName value is msgId.
    /// </summary>
    public void ProcessMsg(int msgId, int param, params object[] objs)
    {
        GameUIControlBase control = GetUIControl(msgId);
        MsgHandlerBhv handler = control == null ? null : control.GetComponent<MsgHandlerBhv>();
        if (handler == null)
        {
            LogManager.LogWarning("no screen handles message " + msgId + "," + param);
            return;
        }
        handler.ProcessMsg(param, objs);
    }

    /// <summary>
    /// Message 0, with obj, to the screen whose UIControlName value is msgId.
    /// </summary>
    public void ProcessMsg(int msgId, object obj)
    {
        ProcessMsg(msgId, 0, obj);
    }

    public void ProcessMsg(uint msgId, int param, params object[] objs)
    {
        ProcessMsg((int)msgId, param, objs);
    }

    public void ProcessMsg(Enum msgId, Enum param, params object[] objs)
    {
        ProcessMsg(Convert.ToInt32(msgId), Convert.ToInt32(param), objs);
    }

    public void ProcessMsg(Enum msgId, int param, params object[] objs)
    {
        ProcessMsg(Convert.ToInt32(msgId), param, objs);
    }

    private GameUIControlBase Find(string name)
    {
        // Screens destroyed without OnDestroy (compare equal to null) are dropped.
        m_controls.RemoveAll(c => c == null);
        return m_controls.Find(c => c.name == name);
    }

    private GameUIControlBase Load(string name)
    {
        GameUIControlBase control = Find(name);
        if (control != null)
        {
            return control;
        }
        GameObject prefab = Resources.Load("UI/" + name) as GameObject;
        UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
        if (prefab == null || root == null)
        {
            LogManager.LogError("cannot load screen " + name);
            return null;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = name;
        go.transform.parent = root.transform;
        go.SetActive(false);
        return go.GetComponent<GameUIControlBase>();
    }
}
