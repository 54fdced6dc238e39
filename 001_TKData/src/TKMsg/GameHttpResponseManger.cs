using System;
using System.Collections.Generic;
using LitJson;
using TKMsg;
using TKNetwork;

/// <summary>
/// Hands the HTTP answers that TKWebRequest receives on its worker thread to the main thread, and runs
/// there the handlers registered for each response id.
/// </summary>
public class GameHttpResponseManger : Singleton<GameHttpResponseManger>
{
    public delegate void HttpResponseNofity(JsonData data);

    private Dictionary<TKMsgHandler.ResponseID, List<HttpResponseNofity>> m_maps = new Dictionary<TKMsgHandler.ResponseID, List<HttpResponseNofity>>();

    /// <summary>
    /// Work queued by the worker thread; every access holds a lock on the list.
    /// </summary>
    private List<Action> m_queue = new List<Action>();

    private TKWebRequest m_webRequest;

    public GameHttpResponseManger()
    {
        Attach(Singleton<TKNetworkManager>.Instance.WebRequest);
    }

    /// <summary>
    /// Wires the web request's notifications, errors and every-response hook to the main thread;
    /// the constructor does it for the game's own.
    /// </summary>
    public void Attach(TKWebRequest webRequest)
    {
        m_webRequest = webRequest;
        webRequest.WebRequestNotify = code => Post(() => OnWebRequestNotify(code));
        webRequest.ProcessError = data => Post(() => OnProcessError(data));
        webRequest.ProcessResponseEvery = data =>
        {
            // The Every handlers read data.Keys, which only an object has.
            if (data.IsObject)
            {
                Dispatch(TKMsgHandler.ResponseID.Every, data);
            }
        };
    }

    public void AddMap(TKMsgHandler.ResponseID id, HttpResponseNofity handler)
    {
        List<HttpResponseNofity> handlers;
        if (!m_maps.TryGetValue(id, out handlers))
        {
            handlers = new List<HttpResponseNofity>();
            m_maps.Add(id, handlers);
        }
        handlers.Add(handler);
    }

    public void RemoveMap(TKMsgHandler.ResponseID id, HttpResponseNofity handler)
    {
        List<HttpResponseNofity> handlers;
        if (m_maps.TryGetValue(id, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    /// <summary>
    /// Thread-safe; only queues. Update later runs parse(data), then the handlers of id.
    /// </summary>
    public void Dispatch(TKMsgHandler.ResponseID id, JsonData data, Action<JsonData> parse = null)
    {
        Post(() => Run(id, data, parse));
    }

    /// <summary>
    /// Runs on the main thread once a frame: everything queued so far, in order.
    /// </summary>
    public void Update()
    {
        List<Action> acts;
        lock (m_queue)
        {
            if (m_queue.Count == 0)
            {
                return;
            }
            acts = new List<Action>(m_queue);
            m_queue.Clear();
        }
        for (int i = 0; i < acts.Count; i++)
        {
            acts[i]();
        }
    }

    public void NetHttpRetry()
    {
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_Http_Retry_Root);
        m_webRequest.ReSendWebRequestAsyn();
    }

    /// <summary>
    /// The failed request is dropped.
    /// </summary>
    public void NetHttpErrorCancel()
    {
        LogManager.LogWarning("http request cancelled");
    }

    private void Post(Action act)
    {
        lock (m_queue)
        {
            m_queue.Add(act);
        }
    }

    private void Run(TKMsgHandler.ResponseID id, JsonData data, Action<JsonData> parse)
    {
        if (parse != null)
        {
            parse(data);
        }
        List<HttpResponseNofity> handlers;
        if (m_maps.TryGetValue(id, out handlers))
        {
            // A copy: handlers show and hide screens, which add and remove handlers.
            foreach (HttpResponseNofity handler in handlers.ToArray())
            {
                handler(data);
            }
        }
    }

    private void OnWebRequestNotify(NetWebRequestCode code)
    {
        GameUIControlManager uiMgr = Singleton<GameUIControlManager>.Instance;
        switch (code)
        {
            case NetWebRequestCode.start:
                uiMgr.ShowUI(UIControlName.UI_Waiting);
                break;
            case NetWebRequestCode.end:
                uiMgr.HideUI(UIControlName.UI_Waiting);
                break;
            default:
                uiMgr.ShowUI(UIControlName.UI_Http_Retry_Root);
                break;
        }
    }

    /// <summary>
    /// An error envelope {"status":N,"msg":"text"}: the text goes to the message box.
    /// </summary>
    private void OnProcessError(JsonData data)
    {
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlName.UI_MessageBox, (int)MSGUI.MSGUI_MessageBox, (string)data["msg"]);
    }
}
