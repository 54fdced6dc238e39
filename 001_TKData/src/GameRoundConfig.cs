/*
 * Runs one battle round. Init creates the round timer and hooks up the cut-scene events,
 * PrepareBattle and StartBattle bring up the player and enemy fronts, occupied areas and timer for
 * the current game mode, and RoundUpdate is then polled to get the result. ClearBattle shuts the
 * round down. The game mode is read from GameDataCenter each time, so it picks the timer length,
 * which occupied areas go live, whether the timer starts and what a time-out means.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using TKData;

[Serializable]
public class GameRoundConfig
{
    /// <summary>
    /// Both timer properties read m_roundTimer, which is only created in Init, so they need Init to
    /// have run first.
    /// </summary>
    public float TimerInterval
    {
        get
        {
            return m_roundTimer.Interval;
        }
    }

    public float TimerStep
    {
        get
        {
            return m_roundTimer.CurStep;
        }
    }

    /// <summary>
    /// Player and enemy fronts are set in the inspector; Init registers them under UnitType.Player
    /// and UnitType.Enemy in m_frontHandler.
    /// </summary>
    public FrontManager m_playerFrontMgr;

    public FrontManager m_enemyFrontMgr;

    public GameObject m_roundTrigger;

    public CutSceneData[] m_cutScenes;

    public OccupiedArea[] m_occupiedArea;

    public int[] m_dynamicLevelIdxGroup;

    // 阵营对象控制
    Dictionary<UnitType, FrontManager> m_frontHandler;

    /// <summary>
    /// Time.time of the last full RoundUpdate check; it starts at 0, so the first check happens
    /// once Time.time passes 1.
    /// </summary>
    float m_roundUpdateTime;

    TKTimer m_roundTimer;

    /// <summary>
    /// Set only by the TimeOut callback and cleared by Init; RoundUpdate reads it.
    /// </summary>
    bool m_isTimeOut;

    bool m_battleStart;

    /// <summary>
    /// True after PlayerStartBattle has started the player front, so StartBattle does not start
    /// that front a second time.
    /// </summary>
    bool m_playerStart;

    /// <summary>
    /// 当前波数
    /// </summary>
    int m_roundIdx;

    /// <summary>
    /// Callback given to PlayCutScene; it runs when the cut-scene sequence finishes or is skipped.
    /// </summary>
    Action m_onCutSceneDone;

    /// <summary>
    /// Index of the cut scene whose start event comes next; OnCutSceneStart reads it and then moves
    /// it on.
    /// </summary>
    int m_cutSceneIdx;

    #region 初始化

    public GameRoundConfig()
    {
        m_frontHandler = new Dictionary<UnitType, FrontManager>();
    }

    // Should be called in the very starting of every round.
    public void Init()
    {
        // In PVP the timer gets interval 180 and no callback, so the timer never sets m_isTimeOut;
        // other modes get 300 and call TimeOut.
        m_roundTimer = Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP ?
            new TKTimer(180f, null) : new TKTimer(300f, TimeOut);
        m_isTimeOut = false;
        m_battleStart = false;
        m_playerStart = false;

        if (m_cutScenes != null && m_cutScenes.Length > 0)
        {
            // Every cut scene's start event goes to OnCutSceneStart, but only the last one's
            // finish event goes to OnCutSceneFinished, so one sequence ends with one finish call.
            for (int i = 0; i < m_cutScenes.Length; i++)
            {
                m_cutScenes[i].CameraPathAni.AnimationStartedEvent += OnCutSceneStart;
            }

            m_cutScenes[m_cutScenes.Length - 1].CameraPathAni.AnimationFinishedEvent += OnCutSceneFinished;
        }

        m_frontHandler.Add(UnitType.Player, m_playerFrontMgr);
        m_frontHandler.Add(UnitType.Enemy, m_enemyFrontMgr);
    }

    public void PrepareBattle(int roundIdx, UnitType type)
    {
        m_roundIdx = roundIdx;

        // Only the front for the given side is prepared; a missing side is logged and preparation
        // carries on.
        if (m_frontHandler.ContainsKey(type))
        {
            m_frontHandler[type].PrepareBattle(type, m_roundIdx);
        }
        else
        {
            LogManager.LogError(" m_frontHandler[type] missing");
        }

        // Normal and tutorial battles turn on every occupied area with a reset and a running
        // timer; PVP only makes the first area's object active, and only when the PVPMgr flag is
        // set.
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.BattleNormal ||
            Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
        {
            for (int i = 0; i < m_occupiedArea.Length; i++)
            {
                m_occupiedArea[i].ActiveOccupiedArea();
            }
        }
        else if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP &&
                 Singleton<PVPMgr>.Instance.m_occupy_1)
        {
            m_occupiedArea[0].gameObject.SetActive(true);
        }

        MonoSingleton<DynamicLevelControl>.Instance.ActiveByIdxGroup(m_dynamicLevelIdxGroup);
    }

    public void StartBattle(int clock = 0)
    {
        m_battleStart = true;
        // BattleTutorial matches neither branch, so its round timer never starts and it cannot
        // time out.
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.BattleNormal || Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.TimeTrial)
        {
            // 开始计时
            m_roundTimer.Start();
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg.START_COUNTDOWN, 11, null);
        }
        else if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP)
        {
            Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_PVPTeamView);
            // PVP starts the timer with the clock value passed in rather than from the beginning.
            m_roundTimer.Start(clock);
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg.START_COUNTDOWN, 11, null);
        }
        // If PlayerStartBattle already ran, only the enemy front is started here.
        if (!m_playerStart)
        {
            m_playerFrontMgr.StartBattle();
        }
        m_enemyFrontMgr.StartBattle();
    }

    public void PlayerStartBattle()
    {
        m_playerFrontMgr.StartBattle();
        m_playerStart = true;
    }

    // Some additional operation when the round ends
    public void ClearBattle()
    {
        // Every occupied area is reset and switched off, and enemy units are cleared, but the
        // player front is left as it is.
        for (int i = 0; i < m_occupiedArea.Length; i++)
        {
            m_occupiedArea[i].DeactiveOccupiedArea();
        }

        m_enemyFrontMgr.ClearBattle();

        Singleton<EntityManagerRPG>.Instance.Clear(UnitType.Enemy);

        // The timer is paused rather than stopped.
        m_roundTimer.Pause();
    }

    /// <summary>
    /// Returns the unit list of the front for that side, or null with a warning when the side has
    /// no front.
    /// </summary>
    public List<EasyUnitRPG> GetUnitList(UnitType utype)
    {
        FrontManager fm;
        if (m_frontHandler.TryGetValue(utype, out fm))
        {
            return fm.UnitList;
        }

        LogManager.LogWarning("frontmgr missing: " + utype);

        return null;
    }

    // What we should do in every tick of the round?
    public E_BattleResult RoundUpdate()
    {
        // Checks run at most about once per second. The checks are ordered, and the first one that
        // holds decides the result, so if both sides are wiped out in the same check the result is
        // Win.
        if (m_battleStart && Time.time - m_roundUpdateTime > 1f)
        {
            m_roundUpdateTime = Time.time;

            // If player win the game.
            if (m_enemyFrontMgr.AllDestroyed() || m_enemyFrontMgr.AllBossDestroyed())
            {
                m_roundTimer.Stop();
                return E_BattleResult.Win;
            }

            // If player lose the game.
            if (m_playerFrontMgr.AllDestroyed() || m_playerFrontMgr.PlayerDead())
            {
                m_roundTimer.Stop();
                return E_BattleResult.Lose;
            }

            // If battle time is out.
            if (m_isTimeOut)
            {
                // A time-out counts as a win only in TimeTrial. For example, a BattleNormal round
                // whose timer ran out returns Lose.
                m_roundTimer.Stop();

                // If use time trial mode, time out is win the game.
                if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.TimeTrial)
                {
                    return E_BattleResult.Win;
                }
                else            // Other modes all lose
                {
                    return E_BattleResult.Lose;
                }
            }
            // The first area fully held by one side decides the round: held by the Player is Win,
            // held by the Enemy is Lose, and areas still being taken (UnitType.All) are skipped.
            if (m_occupiedArea != null)
            {
                for (int i = 0; i < m_occupiedArea.Length; i++)
                {
                    UnitType owner = m_occupiedArea[i].OccupiedType();
                    if (owner == UnitType.Player)
                    {
                        return E_BattleResult.Win;
                    }
                    else if (owner == UnitType.Enemy)
                    {
                        return E_BattleResult.Lose;
                    }
                }
            }
        }

        // None is returned between throttled checks and whenever no condition holds, so the caller
        // keeps polling.
        return E_BattleResult.None;
    }

    void TimeOut()
    {
        m_isTimeOut = true;
    }

    #endregion 初始化

    #region CUTSCENE
    /// <summary>
    /// Resets the start-event index and stores the handler, then shows and plays only the first cut
    /// scene.
    /// </summary>
    public void PlayCutScene(Action handler)
    {
        m_cutSceneIdx = 0;
        m_onCutSceneDone = handler;

        m_cutScenes[0].CameraPathAni.animationObject.gameObject.SetActive(true);
        m_cutScenes[0].CameraPathAni.Play();
    }

    void OnCutSceneFinished()
    {
        // Hides the first cut scene's animation object and runs the stored handler, which
        // PlayCutScene must have set.
        m_cutScenes[0].CameraPathAni.animationObject.gameObject.SetActive(false);
        m_onCutSceneDone();
    }

    void OnCutSceneStart()
    {
        // Cut scenes with null Content send no message and open no UI, but they still move the
        // index on so later scenes show their own text.
        if (m_cutScenes[m_cutSceneIdx].Content != null)
        {
            // Show cut scene content.
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsg.SHOW_CUTSCENE_MSG, 0, new object[] { m_cutScenes[m_cutSceneIdx].Content });
            Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_CutScene);
        }

        m_cutSceneIdx++;
    }

    public void SkipCutScene()
    {
        // Stops every animator and then calls the finish handler directly instead of waiting for
        // the last animator's finish event.
        for (int i = 0; i < m_cutScenes.Length; i++)
        {
            m_cutScenes[i].CameraPathAni.Stop();
        }

        OnCutSceneFinished();
    }
    #endregion CUTSCENE
}

[Serializable]
public class CutSceneData
{
    /// <summary>
    /// Camera path played for this cut scene; its start and finish events drive the sequence.
    /// </summary>
    public CameraPathAnimator CameraPathAni;

    /// <summary>
    /// Text sent to the cut-scene UI when this scene starts; null means no text is shown.
    /// </summary>
    public string Content;
}
