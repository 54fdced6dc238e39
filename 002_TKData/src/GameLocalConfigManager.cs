/*
 * Stores the tutorial step in a JSON file under persistentDataPath. The constructor sets the step
 * to 0 and then LoadConfig replaces it if the file exists and has the key. SaveConfig writes a
 * one-key object that replaces the whole file. Errors in both directions are only logged.
 */
using System;
using System.IO;
using LitJson;

public class GameLocalConfigManager : Singleton<GameLocalConfigManager>
{
    public int TurotialCurrentStep;

    string ConfigFilePath
    {
        get
        {
            return UnityEngine.Application.persistentDataPath + "/GameConfig.bin";
        }
    }

    public GameLocalConfigManager()
    {
        TurotialCurrentStep = 0;
        // The step stays 0 if the file is missing, unreadable or lacks the key.
        LoadConfig();
    }

    public void SaveConfig()
    {
        JsonWriter jsw = new JsonWriter(new System.Text.StringBuilder(1024));
        jsw.WriteObjectStart();	//{
        jsw.WritePropertyName("TurotialCurrentStep");
        jsw.Write(TurotialCurrentStep);
        jsw.WriteObjectEnd();	//}

        try
        {
            // File.CreateText overwrites any existing file.
            using (StreamWriter sw = File.CreateText(ConfigFilePath))
            {
                sw.Write(jsw.TextWriter.ToString());
                sw.Close();
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.Message);
        }
    }

    void LoadConfig()
    {
        try
        {
            if (File.Exists(ConfigFilePath))
            {
                using (StreamReader sr = File.OpenText(ConfigFilePath))
                {
                    JsonData jsd = JsonMapper.ToObject(sr.ReadToEnd());
                    // If the value is not a JSON integer, the cast throws; the catch logs it and
                    // the step keeps its earlier value.
                    TurotialCurrentStep = jsd.Keys.Contains("TurotialCurrentStep") ? (int)jsd["TurotialCurrentStep"] : 0;
                    sr.Close();
                }
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.Message);
        }
    }
}
