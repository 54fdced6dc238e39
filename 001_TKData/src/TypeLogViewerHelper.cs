/*
 * Collects log messages by channel name, writes every message to a UTF-8 text file per channel
 * under Unity's persistent data path, and can show a channel's latest 30 lines on screen. Any code
 * can queue messages through the static WriteMsg. Each frame, the MonoBehaviour moves that queue
 * into GameLogPanel objects and then lets each panel append its pending lines to its file. The
 * overlay opens when a touch reaches the set tap count and closes with its X button.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class GameLogPanel
{
    /// <summary>
    /// WriteMsg drops the oldest on-screen line past this count; the file still gets every message.
    /// </summary>
    const int showLineNum = 30;
    List<string> mLines;

    List<string> mWriteTxt;

    /// <summary>
    /// Holds the channel name until init turns it into a full file path.
    /// </summary>
    string outpath;

    bool m_isInit;
    public GameLogPanel(string name)
    {
        outpath = name;
        mLines = new List<string>();
        mWriteTxt = new List<string>();
        m_isInit = false;
    }
    private void init()
    {
        if (m_isInit)
        {
            return;
        }
        m_isInit = true;
        // For example, name "net" becomes "<persistentDataPath>/net.txt"; deleting any old file
        // means the file holds only what this panel writes.
        this.outpath = string.Format("{0}/{1}.txt", Application.persistentDataPath, this.outpath);
        if (File.Exists(this.outpath))
        {
            File.Delete(this.outpath);
        }
    }
    public void Update()
    {
        if (!m_isInit)
        {
            init();
        }
        if (mWriteTxt.Count > 0)
        {
            string[]     msg = mWriteTxt.ToArray();
            for (int i = 0; i < msg.Length; i++)
            {
                // The file is opened in append mode and closed again for every single line.
                using (StreamWriter writer = new StreamWriter(this.outpath, true, Encoding.UTF8))
                {
                    writer.WriteLine(msg[i]);
                    writer.Flush();
                    writer.Close();
                }
                // Remove drops the first equal string, which is the current front entry, so
                // duplicate messages leave in order.
                mWriteTxt.Remove(msg[i]);
            }
            
        }
    }
    public void WriteMsg(string msg)
    {
        mLines.Add(msg);
        if (mLines.Count > showLineNum)
        {
            mLines.RemoveAt(0);
        }
        mWriteTxt.Add(msg);
    
    }
    public void OnGUI(float currentheight=0)
    {
        float curY = 3;
        for (int i = 0; i < mLines.Count; i++)
        {
            // Labels are 20 px tall and stack downward; with an offset of 50, the first sits at y
            // 53 and the second at y 73.
            Rect rect = new Rect(0, curY+ currentheight, 1000, 20);
            GUI.Label(rect, mLines[i]);
            currentheight += rect.height;
        }
    }
    public void Clear()
    {
        // Only the on-screen lines are cleared; lines still waiting for the file are kept.
        mLines.Clear();
    }
    public void Close()
    {
    }
}
public class TypeLogViewerHelper : MonoBehaviour
{
    Dictionary<string, GameLogPanel> m_logRecordList;
    /// <summary>
    /// Static, so messages can be queued before any component exists.
    /// </summary>
    private static Dictionary<string, List<string>> m_LogRecordValueList = new Dictionary<string, List<string>>();
    public static void WriteMsg(string file, string msg)
    {
        if (!m_LogRecordValueList.ContainsKey(file))
            m_LogRecordValueList[file] = new List<string>();
        m_LogRecordValueList[file].Add(msg);
    }

    string m_ShowKey;
    bool m_IsShow;
    void Awake()
    {
        init();
        this.m_IsShow = false;
    }
    void init()
    {
        m_ShowKey = string.Empty;
        if (m_logRecordList==null)
        {
            m_logRecordList = new Dictionary<string, GameLogPanel>();
        }
    }
    public int m_tapCount = 3;
    void takeRecords()//提取列表数据并且重置
    {
        foreach (var item in m_LogRecordValueList)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                this.LogToFile(item.Key, item.Value[i]);
            }

        }
        m_LogRecordValueList.Clear();
    }
    void Update()
    {
        if (!m_IsShow && isGestureDone())
        {
            m_IsShow = true;
        }
        // The queue is drained before the panels flush, so a message queued this frame reaches its
        // file this frame.
        takeRecords();
       
        foreach (var item in m_logRecordList)
        {
            item.Value.Update();
        }
    }

    public void LogToFile(string file, string msg)
    {
        GameLogPanel     log;
        if (m_logRecordList.ContainsKey(file))
        {
            log = m_logRecordList[file];
        }
        else
        {
            // A channel's panel, and so its file, is created on that channel's first message.
            log = new GameLogPanel(file);
            m_logRecordList[file] = log;
        }
        log.WriteMsg(msg);
    
    }
    public void Quit()
    {
        foreach (var item in m_logRecordList)
        {
            item.Value.Close();
        }
    }
    public void OnGUI()
    {
        if (!m_IsShow)
        {
            return;
        }
        float height = 50;
        float width = 50;
        float curX = 5;
        foreach (var item in m_logRecordList)
        {
            // curX grows before each use, so the first button sits at x 55, and each button is 50
            // px wide.
            if (GUI.Button(new Rect(curX = curX + width, 0, width, height), item.Key))
            {
                m_ShowKey = item.Key;

            }
        }
        // This acts only after a channel has been picked, because m_ShowKey starts empty.
        if (GUI.Button(new Rect(curX = curX + width, 0, width,height), "Clear") && m_logRecordList.ContainsKey(m_ShowKey))
        {
            m_logRecordList[m_ShowKey].Clear();
        }
        if (GUI.Button(new Rect(curX = curX + width, 0, width, height), "X"))
        {
            m_IsShow = false;
        }
        if (m_ShowKey.Length > 0)
        {
            // Passing the button height places the log lines below the button row.
            m_logRecordList[m_ShowKey].OnGUI(height);
        }
    }
    bool isGestureDone()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch counts; with the default of 3, a triple tap opens the overlay.
            int tapCount = Input.touches[0].tapCount;
            return (tapCount >= m_tapCount);
        }
        return false;
    }
}
