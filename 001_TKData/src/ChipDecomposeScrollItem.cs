/*
 * Renders one row of the decompose list from PartsDevelopControl.m_EquipsForDeCompose, using the
 * user's equipment instead of chips. Name, count and icon come from the UserEquip and its
 * TankequipCfg, and the description is left empty. Clicking the row passes the equip id to the
 * decompose dialog.
 */
using UnityEngine;
using TKMsg;
using TKData;

    public class ChipDecomposeScrollItem : ScrollViewItem
    {
        /// <summary>
        /// Equip id cached by SetDetail for OnClickItem; it is 0 until SetDetail runs.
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
            // pIndex indexes m_EquipsForDeCompose, and the value found there is the equip id used
            // for the data lookup.
            m_ItemId = Singleton<GameUIControlManager>.Instance.GetUIControl<PartsDevelopControl>(UIControlName.UI_PartsDevelop).m_EquipsForDeCompose[m_Index];

            UserEquip userEquip = Singleton<GameDataCenter>.Instance.UserEquips.GetValue(m_ItemId);
            TankequipCfg equipCfg = userEquip.EquipCfg;

            m_PartsName.text = equipCfg.equipname;
            // Equipment has no description here, and the text is cleared on every draw, so a
            // reused row shows nothing left over.
            m_PartsDescription.text = string.Empty;
            // Count is shown with an x prefix; num 2 gives "x2".
            m_Number.text = "x" + userEquip.num;
            m_Sprite_PartsIcon.spriteName = equipCfg.tankequipurl;
        }

        public override void Selected(bool pValue)
        {
            base.Selected(pValue);
        }

        public void OnClickItem()
        {
            Singleton<GameUIControlManager>.Instance.GetUIControl<PartsDevelopControl>(UIControlName.UI_PartsDevelop).SetDetail_DeComposeDialog(m_ItemId);
        }

    }
