/*
 * Tracks tutorial progress against configs loaded from a JSON resource. Each entry is grouped by
 * its gid, which serves as a step number, and m_stepIdx points at an entry inside the current
 * step's group. SetStep picks the step, FixIdx moves past placeholder entries, TargetUI and
 * ApplyTutorial expose the current entry to the UI, and IncreaseIdx moves forward, saving the step
 * number locally when a group ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameTutorialManager : Singleton<GameTutorialManager>
{
    const string TutorialConfigFilePath = "Data/TutorialConfig";

    private bool m_enabled;

    private int m_curStep;

    private int m_stepIdx;

    /// <summary>
    /// Compared with TargetStatus values; NONE and WAS_DONE hide the target.
    /// </summary>
    private int m_status;

    /// <summary>
    /// Maps gid to that step's entries in file order.
    /// </summary>
    private Dictionary<int, List<GameTutorialConfig>> m_tutorialCfgs = new Dictionary<int, List<GameTutorialConfig>> { };

    public GameTutorialManager()
    {
        m_curStep = 0;
        m_stepIdx = 0;

        LoadConfig();
    }

    public bool Enabled
    {
        set
        {
            m_enabled = value;
        }
        get
        {
            return m_enabled;
        }
    }

    public void SetStep(int targetStep, int status)
    {
        // The server keeps no step that the client reaches; GameConfig.bin does.
        targetStep = Math.Max(targetStep, Singleton<GameLocalConfigManager>.Instance.TurotialCurrentStep);
        // Moving to another step starts at its first entry; setting the same step again keeps the
        // current index.
        if (m_curStep != targetStep)
        {
            m_curStep = targetStep;

            m_stepIdx = 0;
        }

        // Reset target step
        m_status = status;

        if (!m_tutorialCfgs.ContainsKey(m_curStep))
        {
            LogManager.LogError("tutorial step missing!");
            return;
        }
    }

    public void FixIdx()
    {
        if (m_tutorialCfgs.ContainsKey(m_curStep))
        {
            GameTutorialConfig cfg;
            
            // Entries whose Id is -1 are skipped. For example, with Ids [-1, -1, 7] the index ends
            // at 2; if every entry is -1 it ends at Count.
            while(m_stepIdx < m_tutorialCfgs[m_curStep].Count)
            {
                cfg = m_tutorialCfgs[m_curStep][m_stepIdx];
                if (cfg.Id == -1)
                {
                    m_stepIdx++;
                }
                else
                {
                    break;
                }
            }
        }
    }

    void LoadConfig()
    {
        TextAsset conf = Resources.Load(TutorialConfigFilePath) as TextAsset;
        LitJson.JsonData jsonConf = LitJson.JsonMapper.ToObject(conf.text);
        // The tutorial is enabled only when the JSON field "enabled" is exactly 1.
        Enabled = ((int)jsonConf["enabled"]) == 1;

        // tutorial configs
        LitJson.JsonData cfgs = jsonConf["configs"];
        for (int i = 0; i < cfgs.Count; ++i)
        {
            LitJson.JsonData configData = cfgs[i];
            GameTutorialConfig tutorialCfg = new GameTutorialConfig();

            tutorialCfg.Id = (int)configData["id"];
            tutorialCfg.GId = (int)configData["gid"];
            // "R" maps to 1, and any other value maps to -1.
            tutorialCfg.Pos = (string)configData["pos"] == "R" ? 1 : -1;
            tutorialCfg.TargetUI = (string)configData["ui"];
            tutorialCfg.TargetUIComponent = (string)configData["target"];
            tutorialCfg.Text = (string)configData["text"];

            if (!m_tutorialCfgs.ContainsKey(tutorialCfg.GId))
            {
                m_tutorialCfgs.Add(tutorialCfg.GId, new List<GameTutorialConfig>());
            }
            m_tutorialCfgs[tutorialCfg.GId].Add(tutorialCfg);
        }
    }

    /// <summary>
    /// 目标UI
    /// </summary>
    public string TargetUI
    {
        get
        {
            // Step 0, a step past the last and an index past the end give an empty string, which means no target.
            if (m_status == (int)TargetStatus.NONE
                || m_status == (int)TargetStatus.WAS_DONE
                || m_curStep == 0 || !m_tutorialCfgs.ContainsKey(m_curStep) || m_stepIdx > m_tutorialCfgs[m_curStep].Count - 1)
            {
                return String.Empty;
            }

            return m_tutorialCfgs[m_curStep][m_stepIdx].TargetUI;
        }
    }

    public void ApplyTutorial(int targetId)
    {
        // Reads the current entry with no range check, so the step must exist and the index must
        // be below its Count.
        GameTutorialConfig curCfg = m_tutorialCfgs[m_curStep][m_stepIdx];
        // Sends the target id, text, component name and side to the tutorial UI, then shows it.
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg.SET_TUTORIAL_TARGET, 0,
            new object[] { targetId, curCfg.Text, curCfg.TargetUIComponent, curCfg.Pos});
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Tutorial);
    }

    /// <summary>
    /// Past the step's last entry the next step begins and is saved in GameConfig.bin; after the
    /// last step the tutorial is done.
    /// </summary>
    public void IncreaseIdx()
    {
        // For example, in a group of 3 entries, calling this at index 2 gives 3, which equals
        // Count, so step+1 is saved and the index goes back to 0.
        m_stepIdx++;
        if (m_stepIdx < m_tutorialCfgs[m_curStep].Count)
        {
            return;
        }
        Singleton<GameLocalConfigManager>.Instance.TurotialCurrentStep = m_curStep + 1;
        Singleton<GameLocalConfigManager>.Instance.SaveConfig();
        m_curStep++;
        m_stepIdx = 0;
    }

    /// <summary>
    /// Done once the step has no group of its own, past the last; step 0 without a group means none
    /// yet.
    /// </summary>
    public bool IsFinished()
    {
        // For example, with groups 1 to 3 the tutorial is finished at step 4, while step 0 counts
        // as not started.
        return m_curStep > 0 && !m_tutorialCfgs.ContainsKey(m_curStep);
    }
}

public class GameTutorialConfig
{
    public int Id;

    public string TargetUI;

    public string TargetUIComponent;
    
    public string Text;

    public int Pos;

    public int GId;
}
