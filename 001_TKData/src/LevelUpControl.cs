/*
 * Shows a level-up comparison. The level the player had before, read from the UI cache, sits
 * beside the account's current level, and each has its rank sprite, military name and maxgas
 * value.
 */
using UnityEngine;
using TKData;

public class LevelUpControl : GameUIControlBase
{
    UILabel m_LevelNow;
    UILabel m_LevelNext;
    UILabel m_MilitaryNow;
    UILabel m_MilitaryNext;
    UILabel m_CurrencyNow;
    UILabel m_CurrencyGasNext;
    UISprite m_RankNow;
    UISprite m_RankNext;

    /// <summary>
    /// Every named child must exist, or calling .gameObject on the null lookup result throws. The
    /// lookups run before base.Awake.
    /// </summary>
    protected override void Awake()
    {
        m_LevelNow = QuickTool.FindChildRecursively(transform, "Label_m_LevelNow").gameObject.GetComponent<UILabel>();
        m_LevelNext = QuickTool.FindChildRecursively(transform, "Label_m_LevelNext").gameObject.GetComponent<UILabel>();
        m_MilitaryNow = QuickTool.FindChildRecursively(transform, "Label_m_MilitaryNow").gameObject.GetComponent<UILabel>();
        m_MilitaryNext = QuickTool.FindChildRecursively(transform, "Label_m_MilitaryNext").gameObject.GetComponent<UILabel>();
        m_CurrencyNow = QuickTool.FindChildRecursively(transform, "Label_m_CurrencyNow").gameObject.GetComponent<UILabel>();
        m_CurrencyGasNext = QuickTool.FindChildRecursively(transform, "Label_m_CurrencyGasNext").gameObject.GetComponent<UILabel>();
        m_RankNow = QuickTool.FindChildRecursively(transform, "Sprite_m_RankNow").gameObject.GetComponent<UISprite>();
        m_RankNext = QuickTool.FindChildRecursively(transform, "Sprite_m_RankNext").gameObject.GetComponent<UISprite>();
        base.Awake();
    }

    protected override void RefreshUI()
    {
        //旧状态
        int LastLv = GameDataCenter.Instance.UIInternalCache.LastLv;
        // Both config lists are indexed directly by level, so each must hold entries at LastLv and
        // at the current level; a missing index throws.
        MilitaryCfg militaryCfg = GameDataCenter.Instance.MilitaryCfgList[LastLv];
        UserexpCfg userexpCfg = GameDataCenter.Instance.UserexpCfgList[LastLv];
        m_LevelNow.text = LastLv.ToString();
        m_RankNow.spriteName = Common.GetMilitaryRankUrl(LastLv);
        m_MilitaryNow.text = militaryCfg.militaryName;
        m_CurrencyNow.text = userexpCfg.maxgas.ToString();

        //新状态
        int curLv = GameDataCenter.Instance.UserAccountInfo.DataHandler.level;
        // The two config locals are reused for the new level, since the old-level labels have
        // already been written.
        militaryCfg = GameDataCenter.Instance.MilitaryCfgList[curLv];
        userexpCfg = GameDataCenter.Instance.UserexpCfgList[curLv];
        m_LevelNext.text = curLv.ToString();
        m_RankNext.spriteName = Common.GetMilitaryRankUrl(curLv);
        m_MilitaryNext.text = militaryCfg.militaryName;
        m_CurrencyGasNext.text =userexpCfg.maxgas.ToString();

        // All labels are filled before base.RefreshUI runs.
        base.RefreshUI();
    }
}
