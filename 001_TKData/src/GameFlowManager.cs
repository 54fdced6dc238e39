/*
 * Prepares a battle scene and chooses which game-flow config object is active. Awake first sets up
 * the battle systems: the BattleBoot component, the camera prefab, and the cannonball and skill
 * managers. It then activates a flow config based on the game mode cached in GameDataCenter.
 * LeaveBattle resets that shared state and the timers and returns to the previous scene. Each
 * selection first deactivates every config, so only the chosen one is left active.
 */
using TKData;
using TKNetwork;
using UnityEngine;

public class GameFlowManager : MonoSingleton<GameFlowManager>
{
    public GameFlowConfig[] m_gameFlowConfigs;

    public int m_activeIdx = 0;

    public GameFlowConfig m_gameFlowConfigPVP;

    public GameFlowConfig ActiveGameFlow
    {
        get;
        set;
    }

    void Awake()
    {

        // Runs before the mode check, so the battle systems are set up for every mode, including
        // modes that select no flow.
        EnterBattle();
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.CampaignMode || Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.EndlessMode)
        {
            // With no user sections loaded, it falls back to m_activeIdx, which is 0 unless set in
            // the inspector.
            if (Singleton<GameDataCenter>.Instance.UserSectionlist.Count == 0)
            {
                SetActiveGameFlow(m_activeIdx);
            }
            else
            {
                // The section's groupid is treated as 1-based and turned into an array index, so
                // groupid 2 selects m_gameFlowConfigs[1]. The result must lie within the array.
                SetActiveGameFlow(Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue(Singleton<GameDataCenter>.Instance.CurrentSection.currentsectionid).groupid - 1);
            }
        }
        else if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
        {
            SetActiveGameFlow(0);
        }
        else if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP)
        {
            SetGameConfigPVP();
            // Only the PVP path registers the socket-close callback. LeaveBattle's TCP disconnect
            // applies to the same mode.
            Singleton<PVPMgr>.Instance.RegisterSocketCloseCallback();
        }

    }

    void AttachBattleBoot()
    {
        // Avoids adding a second BattleBoot if the object already carries one.
        if (GetComponent<BattleBoot>() == null)
        {
            this.gameObject.AddComponent<BattleBoot>();
        }
    }

    void LoadGameCamera()
    {
        // Creates a new camera-manager instance from Resources each time EnterBattle runs.
        Instantiate(Resources.Load("Camera/GameCameraManager"));
    }

    void EnterBattle()
    {
        AttachBattleBoot();
        LoadGameCamera();

        Singleton<BattleCannonballMgr>.Instance.EnterBattle();
        Singleton<SkillManager>.Instance.EnterBattle();
    }

    public void LeaveBattle()
    {
        Singleton<BattleInfoManager>.Instance.Clear();
        Singleton<GameDataCenter>.Instance.BattleResult = E_BattleResult.None;
        Singleton<BattleCannonballMgr>.Instance.LeaveBattle();
        Singleton<SkillManager>.Instance.LeaveBattle();
        Singleton<TKActionManager>.Instance.Clear();
        Singleton<TKTimerManager>.Instance.ClearAllTimer();
        // Restores normal game speed in case the battle changed Time.timeScale.
        Time.timeScale = 1.0f;
        // Must be checked before GameMode is reset to None below; otherwise the PVP disconnect
        // would never run.
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP)
        {
            Singleton<TKNetworkManager>.Instance.DisconnectTCP();
        }
        Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode = GameMode.None;
        Singleton<GameDataCenter>.Instance.LevelToLoad = "GameStartMenu";
        LoadingSceneHelper.BackPreScene();
    }

    /// <summary>
    /// Deactivates every config first, then enables the chosen one before Init, so its GameObject
    /// is active when Init runs. ActiveGameFlow is set only after Init.
    /// </summary>
    void SetActiveGameFlow( int idx )
    {
        ClearGameFlowConfigs();
        m_activeIdx = idx;
        m_gameFlowConfigs[ m_activeIdx ].gameObject.SetActive( true );
        m_gameFlowConfigs[ m_activeIdx ].Init();
        ActiveGameFlow = m_gameFlowConfigs[m_activeIdx];
    }

    void SetGameConfigPVP()
    {
        ClearGameFlowConfigs();
        m_gameFlowConfigPVP.gameObject.SetActive(true);
        m_gameFlowConfigPVP.Init();
        ActiveGameFlow = m_gameFlowConfigPVP;
    }

    void ClearGameFlowConfigs()
    {
        for ( int i = 0; i < m_gameFlowConfigs.Length; i++ )
        {
            m_gameFlowConfigs[ i ].gameObject.SetActive( false );
        }

		// The PVP config may be unassigned, so it is null-checked. The array entries are used
		// without a check.
		if (m_gameFlowConfigPVP != null)
		{
			m_gameFlowConfigPVP.gameObject.SetActive(false);
		}
    }
}
