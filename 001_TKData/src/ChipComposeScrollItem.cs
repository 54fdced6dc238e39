/*
 * Renders one row of the chip-compose list. SetDetail takes the row index, looks up the chip id in
 * PartsDevelopControl.m_ChipsForCompose, and then fills the name, description, count and icon from
 * the user's chip and its ChipCfg. Clicking the row passes that id to the control's compose
 * dialog.
 */
using UnityEngine;
using TKMsg;
using TKData;

    public class ChipComposeScrollItem : ScrollViewItem
    {
        /// <summary>
        /// Chip id cached by SetDetail for OnClickItem; a click before any SetDetail passes the
        /// default 0.
        /// </summary>
        int m_ItemId;
        int m_Index = -1;

        UILabel m_PartsName;
        UILabel m_PartsDescription;
        UILabel m_Number;

        UISprite m_Sprite_PartsIcon;

        void Awake()
        {
            m_PartsName = QuickTool.FindChildRecursively(transform, "Label_m_PartsName").gameObject.GetComponent<UILabel>();
            m_PartsDescription = QuickTool.FindChildRecursively(transform, "Label_m_PartsDescription").gameObject.GetComponent<UILabel>();
            m_Number = QuickTool.FindChildRecursively(transform, "Label_m_Number").gameObject.GetComponent<UILabel>();
            m_Sprite_PartsIcon = QuickTool.FindChildRecursively(transform, "Sprite_PartsIcon").gameObject.GetComponent<UISprite>();
        }

        public override void SetDetail(int pIndex)
        {
            base.SetDetail(pIndex);
            m_Index = pIndex;
            // pIndex is a position in the control's list, not a chip id; the stored value at that
            // position is the id used for the lookup and the click.
            m_ItemId = Singleton<GameUIControlManager>.Instance.GetUIControl<PartsDevelopControl>(UIControlName.UI_PartsDevelop).m_ChipsForCompose[m_Index];

            UserChip userChip = Singleton<GameDataCenter>.Instance.UserChips.GetUserChip(m_ItemId);
            ChipCfg chipCfg = userChip.chipCfg;

            m_PartsName.text = chipCfg.name;
            m_PartsDescription.text = chipCfg.des;
            // Count is prefixed with x, so num 3 shows "x3".
            m_Number.text = "x" + userChip.num;
            m_Sprite_PartsIcon.spriteName = chipCfg.url;
        }

        public override void Selected(bool pValue)
        {
            base.Selected(pValue);
        }

        public void OnClickItem()
        {
            Singleton<GameUIControlManager>.Instance.GetUIControl<PartsDevelopControl>(UIControlName.UI_PartsDevelop).SetDetail_ComposeDialog(m_ItemId);
        }

    }
