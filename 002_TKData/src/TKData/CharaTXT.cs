/*
 * Loads tab-separated key/value lines from two Unity text resources into one dictionary and looks
 * strings up by key. Init must run before lookups. It clears the table, then loads the prefab
 * resource, then the script resource, so a key present in both ends with the script value.
 * Separately, callers can register parameterless callbacks, and each one runs once as soon as it
 * is registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace TKData
{
public class CharaTXT : Singleton<CharaTXT>
{
    public CharaTXT()
    {
        m_valuesDic             =   new Dictionary<string, string>();
        m_DelegateUpdateLocalizationList    = new List<DelegateUpdateLocalization>();
    }

    private Dictionary<string, string> m_valuesDic              = null;


    public delegate void DelegateUpdateLocalization();

    private List<DelegateUpdateLocalization> m_DelegateUpdateLocalizationList;

    /// <summary>
    /// Calls the callback right after storing it, so the registering object picks up the current
    /// strings at once. Adding the same delegate twice stores it twice.
    /// </summary>
    public void AddUpdateLocalization(DelegateUpdateLocalization cb)
    {
        m_DelegateUpdateLocalizationList.Add(cb);
        cb();
    }

    /// <summary>
    /// Removes only the first match, and returning straight after Remove means the foreach never
    /// continues over the changed list.
    /// </summary>
    public void RemoveUpdateLocalization(DelegateUpdateLocalization cb)
    {
        foreach (var del in m_DelegateUpdateLocalizationList)
        {
            if (del == cb)
            {
                m_DelegateUpdateLocalizationList.Remove(cb);
                return;
            }
        }
    }

    private void ChangeLocalization()
    {
        for (int i = 0; i < m_DelegateUpdateLocalizationList.Count; i++)
        {
            m_DelegateUpdateLocalizationList[i]();
        }
    }

    public void Init()
    {
        m_valuesDic.Clear();
        // A missing resource yields null and is skipped without any log.
        TextAsset textAsset = Resources.Load(m_prefabxml) as TextAsset;
        if (textAsset)
        {
            LoadData(textAsset.bytes); 
        }
        textAsset = Resources.Load(m_scriptxml) as TextAsset;
        if (textAsset)
        {
            LoadData(textAsset.bytes);
        }
    }

    private string m_scriptxml      = "Data/Charat/chara_script";
    public static string m_prefabxml= "Data/Charat/chara_prefab" ;

    /// <summary>
    /// An absent key comes back unchanged, so untranslated text shows the key instead of failing.
    /// </summary>
    public string Value(string key)
    {
        if (m_valuesDic != null && m_valuesDic.ContainsKey(key))
        {
            return m_valuesDic[key];
        }

        return key;
    }

    void Deserialize(string data)
    {
        // Only the first two columns are used. A line without a tab throws on columns[1], and the
        // catch logs it and skips it. A repeated key is logged, and the later line overwrites the
        // earlier one.
        string[] columns = data.Split('\t');
        if (m_valuesDic.ContainsKey(columns[0]))
            LogManager.Log(columns[0] + " is exit more than once!");

        try
        {
            m_valuesDic[columns[0]] = columns[1];
        }
        catch (System.Exception ex)
        {
            LogManager.Log(columns[0]);
            LogManager.Log(ex.ToString());
        }

    }

    void LoadData(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            StreamReader reader = new StreamReader(stream);
            // The first line of each file is a header and never becomes an entry.
            reader.ReadLine(); // skip first line.
            while (!reader.EndOfStream)
            {
                Deserialize(reader.ReadLine());
            }
            reader.Close();
        }
    }

    public Dictionary<string, string> Values
    {
        get { return m_valuesDic; }
    }
};
}
