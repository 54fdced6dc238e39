/*
 * Shows the result screen after a PVE battle. Init reports battle records to the server in normal
 * and endless modes; in the battle tutorial it shows the win panel and reports completion. The
 * PVEFightExit and GetPVPReward responses both run PVEFightResultResponse. That handler reads the
 * result and rewards from GameDataCenter, builds hidden reward icons in the grid, reveals them one
 * per ShowReward call and sets the stars.
 */
using System.Collections.Generic;
using UnityEngine;
using TKData;

public class PVEStatisticsControl : GameUIControlBase
{
    public UILabel[] m_NameLabel;
    public UILabel[] m_NumLabel;
    public UISprite[] m_IconSprite;

    public UISprite[] m_SpriteBg;//[Sprite_BlueBg, Sprite_GoldenBg, Sprite_BlueBg, Sprite_PinkBg, ];

    GameObject m_rootWin;
    GameObject m_rootLose;

    UILabel m_labelExpValue;

    UISprite m_spriteStarFront_1;
    UISprite m_spriteStarFront_2;
    UISprite m_spriteStarFront_3;

    UIGrid m_GridReward;
    GameObject m_rewardItem;
    /// <summary>
    /// Index of the next grid icon ShowReward will reveal; reset to 0 each time a result response
    /// builds icons.
    /// </summary>
    int m_rewardIdx = 0;
    protected override void Awake()
    {
        m_rootWin = QuickTool.FindChildRecursively(this.transform, "Container_Win").gameObject;
        m_rootWin.SetActive(false);
        m_rootLose = QuickTool.FindChildRecursively(this.transform, "Container_Lose").gameObject;
        m_rootLose.SetActive(false);
        m_labelExpValue = QuickTool.FindChildRecursively(this.transform, "Label_ExpValue").GetComponent<UILabel>();
        m_spriteStarFront_1 = QuickTool.FindChildRecursively(this.transform, "Sprite_StarFront_1").GetComponent<UISprite>();
        m_spriteStarFront_2 = QuickTool.FindChildRecursively(this.transform, "Sprite_StarFront_2").GetComponent<UISprite>();
        m_spriteStarFront_3 = QuickTool.FindChildRecursively(this.transform, "Sprite_StarFront_3").GetComponent<UISprite>();

        m_GridReward = QuickTool.FindChildRecursively(this.transform, "Grid_Reward").GetComponent<UIGrid>();
        // Template for reward icons, hidden so that only its clones appear.
        m_rewardItem = QuickTool.FindChildRecursively(this.transform, "Sprite_RewardItem").gameObject;
        m_rewardItem.SetActive(false);
        base.Awake();
    }

    public override void Init()
    {
        // Game modes other than these three send no request from Init.
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.SingleNormalMode
            || Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.EndlessMode)
        {
            TKMsg.TKMsgManager.MsgHandler.ClientReq_PVEFightExit(Singleton<BattleInfoManager>.Instance.Records);
        }
        else if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
        {
            // The tutorial path shows the win panel at once with an empty exp label.
            m_rootWin.SetActive(true);
            m_labelExpValue.text = string.Empty;
            TKMsg.TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial();
        }
       

        base.Init();

    }

    protected override void OnEnable()
    {
        Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.changeLevel.AddObserve(UpdateRank);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.changeLevel.RemoveObserve(UpdateRank);
        base.OnDisable();
    }

    public override void AddResponse()
    {
        // Both ids share one handler; RemoveResponse must remove the same pairs.
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.PVEFightExit, PVEFightResultResponse);
      
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetPVPReward, PVEFightResultResponse);
    }
    public override void RemoveResponse()
    {
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.PVEFightExit, PVEFightResultResponse);
      
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.GetPVPReward, PVEFightResultResponse);
        
    }

    protected override void OnDestroy()
    {

        base.OnDestroy();
    }

    void UpdateRank(bool newValue,bool oldValue)
    {
        if(newValue)
        {
            TKData.UserAccount userAccount = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler;

            if (userAccount.OldMilitary.militaryName != userAccount.Military.militaryName)
            {
            }
        }
    }

    void PVEFightResultResponse(object data)
    {
        // A result that is neither Win nor Lose leaves both panels hidden.
        if(Singleton<GameDataCenter>.Instance.BattleResult == E_BattleResult.Win )
        {
            m_rootWin.SetActive(true);
        }
        else if(Singleton<GameDataCenter>.Instance.BattleResult == E_BattleResult.Lose)
        {
            m_rootLose.SetActive(true);
        }

        UserReward exp = Singleton<GameDataCenter>.Instance.Reward.GetRewardByType(ItemType.Exp);

        if (exp!=null)
        {
            m_labelExpValue.text = exp.num.ToString();
        }
        else
        {
            m_labelExpValue.text = "0";
        }

        List<UserReward> rewards = Singleton<GameDataCenter>.Instance.Reward.RewardList;

        for (int i = 0; i < rewards.Count; i++)
        {
            exp = rewards[i];
            // Only item, tank-equipment and tank-chip rewards get an icon, each cloned hidden with
            // its sprite named by IconURL.
            if (exp.type == ItemType.item || exp.type == ItemType.tankequip || exp.type == ItemType.tankchip)
            {
                var rewardIcon = NGUITools.AddChild(m_GridReward.gameObject, m_rewardItem);
                QuickTool.FindChildRecursively(rewardIcon.transform, "Sprite_Icon").GetComponent<UISprite>().spriteName = rewards[i].IconURL;
                rewardIcon.SetActive(false);
            }

        }

        m_GridReward.Reposition();
        // Empties the shared reward list after the icons are built, so later reads of RewardList
        // see no entries. The index is then reset and the first icon is revealed.
        rewards.Clear();
        m_rewardIdx = 0;
        ShowReward();


        // Normal mode uses the star count of the last battled section, and other modes use 3; for
        // example, a stored 5 shows three stars.
        int star = Mathf.Clamp(Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.SingleNormalMode ? Singleton<GameDataCenter>.Instance.UserSectionlist.GetValue(Singleton<GameDataCenter>.Instance.CurrentSection.LastBattleSectionId).star : 3,0,3);//目前有难度可能超过无所所以用clamp限制

        // Star k shows when star exceeds k−1; with star = 2 the first two show and the third stays
        // hidden.
        m_spriteStarFront_1.gameObject.SetActive(star>0);
        m_spriteStarFront_2.gameObject.SetActive(star>1);
        m_spriteStarFront_3.gameObject.SetActive(star>2);



        SetDirty();


    }

    /// <summary>
    /// Each call reveals the next icon and advances the index; once every grid child is shown,
    /// further calls do nothing.
    /// </summary>
    public void ShowReward()
    {
        if (m_rewardIdx < m_GridReward.transform.childCount)
        {
            m_GridReward.GetChild(m_rewardIdx).gameObject.SetActive(true);
            m_rewardIdx++;
        }
    }

    public void OnButtonReturnClick()
    {
        MonoSingleton<GameFlowManager>.Instance.LeaveBattle();
    }

}
