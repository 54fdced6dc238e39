/*
 * Loads two CSV text assets of translated strings, each with a header row of language names after
 * a key column, and serves lookups for one chosen language. TankLocalization maps plain keys to
 * text; TankUILocalization keys are "Panel|key", grouped by the panel's UIControlName value.
 * ParseLine splits each row into cells, joining quoted cells that contain commas. SetLanguage must
 * run before any lookup, since it selects the current tables that LocalizeInternal and
 * GetUILocalInfo read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 1.本地化字符
/// </summary>
public class TKLocalization : Singleton<TKLocalization>
{
	private string FileTankLocalization = "Data/TankLocalization";
	private string FileTankUILocalization = "Data/TankUILocalization";

	/// <summary>
	/// Language name to key to text, one inner table per header column.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> m_localizeData = new Dictionary<string, Dictionary<string, string>>();
	/// <summary>
	/// Language name to UIControlName value to key to text.
	/// </summary>
	private Dictionary<string, Dictionary<int, Dictionary<string, string>>> m_localizeUIData = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();
	private string m_curLanguage;
	private Dictionary<string, string> m_curLocal;
	private Dictionary<int, Dictionary<string, string>> m_curUILocal;

	public TKLocalization()
	{
		LoadCfg();
	}

	public string Language
	{
		get { return m_curLanguage; }
	}

	public string LocalizeInternal(string key)
	{
		// A missing key is logged and the key itself comes back, so callers always get a string.
		string data;
		if (m_curLocal.TryGetValue(key, out data))
		{
			return data;
		}
		LogManager.LogWarning("key: " + key + " missing");
		return key;
	}

	public void SetLanguage(string language)
	{
		// An unknown language is logged and leaves the previous selection in place; a known
		// language also needs a column in the UI file, or the UI lookup throws.
		if (m_localizeData.ContainsKey(language))
		{
			m_curLanguage = language;
			m_curLocal = m_localizeData[language];
			m_curUILocal = m_localizeUIData[language];
			LogManager.Log("SetLanguage:" + m_curLanguage);
		}
		else
		{
			LogManager.LogError("language missing: " + language);
		}
	}

	private void LoadCfg()
	{
		#region Localization
		m_localizeData.Clear();

		TextAsset asset = Resources.Load(FileTankLocalization) as TextAsset;
		if (asset != null)
		{
			using (MemoryStream ms = new MemoryStream(asset.bytes))
			{
				StreamReader sr = new StreamReader(ms);
				string oneLine = sr.ReadLine();
				string[] parts = oneLine.Split(',');
				//添加列，从第二列开始。
				for (int i = 1; i < parts.Length; i++)
				{
					m_localizeData.Add(parts[i], new Dictionary<string, string>());
				}
				while (!sr.EndOfStream)
				{
					oneLine = sr.ReadLine();
					string[] info = ParseLine(oneLine);
					for (int i = 1; i < info.Length; i++)
					{
						// Cell i belongs to header column i, so each row may have no more cells
						// than the header; a duplicate key is logged and its first text kept.
						Dictionary<string, string> languageTable = m_localizeData[parts[i]];
						if (languageTable.ContainsKey(info[0]))
						{
							LogManager.LogError("duplicate key: " + info[0] + " in TankLocalization.csv");
						}
						else
						{
							languageTable.Add(info[0], info[i]);
						}
					}
				}
				sr.Close();
			}
		}
		#endregion
		#region UILocalization
		m_localizeUIData.Clear();

		asset = Resources.Load(FileTankUILocalization) as TextAsset;
		if (asset != null)
		{
			using (MemoryStream ms = new MemoryStream(asset.bytes))
			{
				StreamReader sr = new StreamReader(ms);
				string oneLine = sr.ReadLine();
				string[] title = oneLine.Split(',');
				for (int i = 1; i < title.Length; i++)
				{
					m_localizeUIData.Add(title[i], new Dictionary<int, Dictionary<string, string>>());
				}
				while (!sr.EndOfStream)
				{
					oneLine = sr.ReadLine();
					string[] info = ParseLine(oneLine);
					int separatorIndex = info[0].IndexOf('|');
					string uiPath = info[0].Substring(0, separatorIndex);
					string uiKey = info[0].Substring(separatorIndex + 1);
					// A UI key has the form "Panel|key". Panel must name a UIControlName value,
					// otherwise Enum.Parse throws. A missing '|' gives separatorIndex = -1, and
					// Substring then throws.
					int uiPathID = (int)Enum.Parse(typeof(UIControlName), uiPath);
					for (int i = 1; i < info.Length; i++)
					{
						Dictionary<int, Dictionary<string, string>> languagePanels = m_localizeUIData[title[i]];
						if (!languagePanels.ContainsKey(uiPathID))
						{
							languagePanels.Add(uiPathID, new Dictionary<string, string>());
						}
						// Add throws if the same key appears twice under one panel.
						languagePanels[uiPathID].Add(uiKey, info[i]);
					}
				}
				sr.Close();
			}
		}
		#endregion
	}

	private string[] ParseLine(string oneLine)
	{
		List<string> info = new List<string>();
		// The two-character sequence backslash-n in the CSV becomes a real line break before
		// splitting.
		oneLine = oneLine.Replace(@"\n", Environment.NewLine);
		string[] parts = oneLine.Split(',');
		try
		{
			string totalLine = string.Empty;
			bool multiLine = false;
			for (int j = 0; j < parts.Length; j++)
			{
				string part = parts[j];
				if (multiLine)
				{
					// A cell that opens with a quote joins the next pieces back together with
					// commas until one ends with a quote, so a quoted "a,b" comes back as a,b. An
					// empty piece inside the quotes is a comma of the cell.
					if (part.Length > 0 && part[part.Length - 1] == '"')
					{
						totalLine = totalLine + ',' + part.Substring(0, part.Length - 1);
						info.Add(totalLine.Clone() as string);
						multiLine = false;
					}
					else
					{
						totalLine = totalLine + ',' + part;
					}
				}
				else
				{
					// Example: k,"a,b",c splits into k, "a, b" and c; the second piece opens a
					// quoted cell and the third closes it, giving cells k, a,b and c. A quoted
					// cell that is never closed is not added.
					if (part.Length > 1 && part[0] == '"' && part[part.Length - 1] == '"')
					{
						// A quoted cell without a comma opens and closes in one piece.
						info.Add(part.Substring(1, part.Length - 2));
					}
					else if (part != string.Empty && part[0] == '"')
					{
						//这个分片标志多行字符开始
						totalLine = string.Empty;
						totalLine = part.Substring(1);
						multiLine = true;
					}
					else
					{
						info.Add(part);
					}
				}
			}
		}
		catch (Exception e)
		{
			// On an exception the cells gathered so far are returned.
			LogManager.LogWarning("Prase issue: " + e.Message);
		}
		return info.ToArray();
	}

	public static string Localize(string key)
	{
		return Instance.LocalizeInternal(key);
	}

	/// <summary>
	/// 返回本地化之后UI面板的所有字符串
	/// </summary>
	/// <param name="uiID">UI面板的ID</param>
	public Dictionary<string, string> GetUILocalInfo(int uiID)
	{
		Dictionary<string, string> uidata;
		if (m_curUILocal.TryGetValue(uiID, out uidata))
		{
			return uidata;
		}
		// A panel with no entries in the current language gives null; otherwise the returned table
		// is the stored one, not a copy.
		return null;
	}
}
