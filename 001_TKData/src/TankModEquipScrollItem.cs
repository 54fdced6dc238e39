/*
 * Renders one installable equipment entry on the tank mod screen and handles picking it. SetDetail
 * reads the equip id from TankModControl.m_EquipsCanInstall and the active slot from
 * m_SelectedEquipIdx, then shows level, icon and name. It marks the row if the row holds the
 * slot's installed equip and shows the new badge once. OnClickItem selects and centres the row,
 * clears the new flag, previews the model with the chosen part and sends the change to the server.
 */
using TKData;

    public class TankModEquipScrollItem : ScrollViewItem
    {
        TankequipCfg mSelectedTankEquip;
        TankequipCfg mTankEquip;

        UISprite m_Selected;
        UISprite m_ItemIcon;
        UILabel m_Level;
        UILabel m_PartsName;
        UnityEngine.GameObject m_NewPart;

        int m_Index = -1;
        int m_ItemId = -1;
        int mSelectedIdx;
        /// <summary>
        /// Set only in SetDetail; OnClickItem depends on it.
        /// </summary>
        UserTank m_UserTank = null;

        void Awake()
        {
            m_Selected = QuickTool.FindChildRecursively(transform, "Sprite_Selected").gameObject.GetComponent<UISprite>();
            m_ItemIcon = QuickTool.FindChildRecursively(transform, "Sprite_m_PartsIconSelect").gameObject.GetComponent<UISprite>();
            m_Level = QuickTool.FindChildRecursively(transform, "Label_LV").gameObject.GetComponent<UILabel>();
            m_PartsName = QuickTool.FindChildRecursively(transform, "Label_m_PartsName").gameObject.GetComponent<UILabel>();
            m_NewPart = QuickTool.FindChildRecursively(transform, "Sprite_New").gameObject;
          
        }

        public override void SetDetail(int pIndex)
        {
            base.SetDetail(pIndex);
            m_Index = pIndex;
            mSelectedIdx = Singleton<GameUIControlManager>.Instance.GetUIControl<TankModControl>(UIControlName.UI_TankMod).m_SelectedEquipIdx;
            m_UserTank = LeeUtility.Instance.GetDefaultTank();
            mSelectedTankEquip = m_UserTank.GetTankEquipCfg(mSelectedIdx);

            m_ItemId = Singleton<GameUIControlManager>.Instance.GetUIControl<TankModControl>(UIControlName.UI_TankMod).m_EquipsCanInstall[m_Index];

            // The object is renamed to the equip id, so id 305 names it "305".
            this.name = m_ItemId.ToString();

            mTankEquip = Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(m_ItemId);
            m_Level.text = "LV " + mTankEquip.equiplv;
            m_ItemIcon.spriteName = mTankEquip.tankequipurl;
            m_PartsName.text = mTankEquip.equipname;
            // The callback receives the control's current selection. This row is marked and made
            // the selection if it holds the slot's installed equip or is already selected;
            // otherwise its marker is turned off.
            m_ScrollViewControl.EffectSelectedItem(v =>
            {
                if (m_ItemId == mSelectedTankEquip.tankequipid || this == v)
                {
                    m_Selected.enabled = true;
                    m_ScrollViewControl.OnSelected(this);
                }
                else
                {
                    m_Selected.enabled = false;
                }
            });

            // The id is dropped from the cache once shown, so the badge appears on the first draw
            // only and a later Refresh hides it.
            if (Singleton<TKData.GameDataCenter>.Instance.UIInternalCache.NewEquip.Contains(m_ItemId))
            {
                m_NewPart.SetActive(true);
                Singleton<TKData.GameDataCenter>.Instance.UIInternalCache.NewEquip.Remove(m_ItemId);
            }
            else
            {
                m_NewPart.SetActive(false);
            }
        }

        public override void Selected(bool pValue)
        {
            base.Selected(pValue);
            m_Selected.enabled = pValue;
        }

        public void OnClickItem()
        {
            // Id and slot are read again so the click uses the control's current values rather
            // than those from the last draw.
            m_ItemId = Singleton<GameUIControlManager>.Instance.GetUIControl<TankModControl>(UIControlName.UI_TankMod).m_EquipsCanInstall[m_Index];

            mSelectedIdx = Singleton<GameUIControlManager>.Instance.GetUIControl<TankModControl>(UIControlName.UI_TankMod).m_SelectedEquipIdx;
            mSelectedTankEquip = m_UserTank.GetTankEquipCfg(mSelectedIdx);
            m_ScrollViewControl.OnSelected(this);
            m_ScrollViewControl.CenterChild(this);
            
            //装备设为已读
            if (m_NewPart.activeSelf && Singleton<TKData.GameDataCenter>.Instance.NewParts.Contains(m_ItemId))
            {
                // Runs only when the badge is visible and NewParts still holds the id; the updated
                // client data is then sent.
                Singleton<TKData.GameDataCenter>.Instance.NewParts.Remove(m_ItemId);
                TKMsg.TKMsgManager.MsgHandler.ClientReq_SetUserClientData();
                m_NewPart.SetActive(false);
            }

            // Picking the equip already in the slot stops here, with no preview and no request.
            if (mSelectedTankEquip.tankequipid == m_ItemId)
            {
                return;
            }

            // A resource id of "0" becomes null for ModifyTank. The other part comes from the
            // tank's installed equip, so choosing a turret keeps the current cannon.
            string turret = "0";
            string cannon = "0";

            // Other slots skip the model preview but still send the request.
            if (mSelectedIdx == (int)TankEquipType.turret)
            {
                turret = Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(m_ItemId).resourceid;
                cannon = Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(m_UserTank.cannon_equipid).resourceid;

                MonoSingleton<GarageSceneControl>.Instance.m_TankModel.GetComponent <EasyUnitRPG>().ModifyTank(turret=="0"? null : turret,cannon=="0" ? null :cannon);
            }
            else if (mSelectedIdx == (int)TankEquipType.cannon)
            {
                turret = Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(m_UserTank.turret_equipid).resourceid;
                cannon = Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(m_ItemId).resourceid;
               
                MonoSingleton<GarageSceneControl>.Instance.m_TankModel.GetComponent<EasyUnitRPG>().ModifyTank(turret == "0" ? null : turret, cannon == "0" ? null : cannon);
            }

            // Arguments are the tank id, the slot, the equip being replaced and the new equip.
            TKMsg.TKMsgManager.MsgHandler.ClientReq_ResetTankEquip(
                        m_UserTank.uniqueTankID,
                        mSelectedIdx,
                        mSelectedTankEquip.tankequipid,
                        m_ItemId);

            //已经发送至服务器，更新本地数据
            Singleton<GameDataCenter>.Instance.ChangeEquipId = mSelectedTankEquip.tankequipid;
        }
    }
