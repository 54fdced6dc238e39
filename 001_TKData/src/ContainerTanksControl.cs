/*
 * Shows the player's garage tanks as a scrolling grid of clickable elements built from a hidden
 * template. Awake sets the shared NeedRefreshTank flag so that the next Init rebuilds the grid.
 * InitTanks clears that flag after building, so later Inits keep the existing children until the
 * flag is set again. Each element is named and tagged with its uniqueTankID, which links it to
 * UserTanks, the remembered selection and the new-tank set. RefreshUI only updates badges on
 * existing elements: the tip badge for new parts and the lock badge for tanks on an expedition.
 * Clicks forward the selection to the UI manager, center the grid on the element and move the
 * highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using TKBaseValue;
using TKData;

public class ContainerTanksControl : GameUIControlBase
{

    UIGrid m_gridTanks = null;

    /// <summary>
    /// Template element, hidden in Awake and cloned once for each configured tank.
    /// </summary>
    GameObject m_tankElement = null;

    /// <summary>
    /// Scrolls the clicked element to the centre of the grid.
    /// </summary>
    UICenterOnChild m_UICenterOnChild = null;

    protected override void Awake()
    {
        m_gridTanks = QuickTool.FindChildRecursively(transform, "Grid_Tanks").GetComponent<UIGrid>();
        m_UICenterOnChild = m_gridTanks.GetComponent<UICenterOnChild>();

        m_tankElement = QuickTool.FindChildRecursively(transform, "Button_TankElement").gameObject;
        m_tankElement.SetActive(false);
		// Makes the first Init after Awake build the grid even if an earlier instance cleared the
		// flag.
		Singleton<GameDataCenter>.Instance.UIInternalCache.NeedRefreshTank = true;
        base.Awake();
    }

    public override void Init()
    {
        // Shows the grid before it is rebuilt.
        HideTanks(false);
        InitTanks();
        base.Init();
    }

    /// <summary>
    /// Orders tanks by config tankid, ascending. List.Sort is not stable, so tanks that share a
    /// tankid can come out in any order.
    /// </summary>
    System.Comparison<TKData.UserTank> s_comparison = (a, b) => {
                                                          return a.tankid.CompareTo(b.tankid);
                                                      };

    protected override void RefreshUI()
    {
        for (int i = 0; i < m_gridTanks.transform.childCount; ++i)
        {
            // Each child is read through its IntHelperBehaviour, so every child must be an element
            // built by InitTanks.
            var tankTrans = m_gridTanks.transform.GetChild(i);
            var id = tankTrans.GetComponent<IntHelperBehaviour>().m_intValue;
            var userTank = Singleton<GameDataCenter>.Instance.UserTanks.DataHandler.GetValue(id);
            var IsNew = false;

            // A tank gets the tip badge if any new part matches its turret, cannon, engine, track
            // or armor; the loop stops at the first match.
            for (int j = 0; j < Singleton<GameDataCenter>.Instance.NewParts.Count; j++)
            {
                if (Common.HasNewAssembly(TankEquipType.turret, userTank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                {
                    IsNew = true;
                    break;
                }
                else if(Common.HasNewAssembly(TankEquipType.cannon, userTank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                {
                    IsNew = true;
                    break;
                }
                else if(Common.HasNewAssembly(TankEquipType.engine, userTank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                {
                    IsNew = true;
                    break;
                }
                else if(Common.HasNewAssembly(TankEquipType.track, userTank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                {
                    IsNew = true;
                    break;
                }
                else if(Common.HasNewAssembly(TankEquipType.armor, userTank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                {
                    IsNew = true;
                    break;
                }
            }
            var newSp = QuickTool.FindChildRecursively(tankTrans, "Sprite_Tip").gameObject;
            if(IsNew)
            {
                newSp.SetActive(true);
            }
            else
            {
                newSp.SetActive(false);
            }


            var lockSprite = QuickTool.FindChildRecursively(tankTrans.transform, "Sprite_State").gameObject;
            // The lock badge shows when the tank sits in any slot of an expedition in an active
            // state.
            if(FindTankInExpedition(userTank.uniqueTankID))
            {
                lockSprite.SetActive(true);
            }
            else
            {
                lockSprite.SetActive(false);
            }
        }

        base.RefreshUI();
    }

    /// <summary>
    /// true hides the grid and false shows it.
    /// </summary>
    public void HideTanks(bool pValue) {
        m_gridTanks.gameObject.SetActive(!pValue);
    }

    /// <summary>
    /// 初始化车库
    /// </summary>
    void InitTanks()
    {
		// Skips the rebuild when no refresh was requested, which also skips SelectDefaultTank.
		if(!Singleton<GameDataCenter>.Instance.UIInternalCache.NeedRefreshTank)
		{
			return;
		}
        // 排序坦克
        MapArray<int, TKData.TankCfg> tankCfglist = Singleton<TKData.GameDataCenter>.Instance.TankCfglist;
        var valDict =
            Singleton<TKData.GameDataCenter>.Instance.UserTanks.DataHandler.MapValue;
        List<TKData.UserTank> sortedTanks = new List<TKData.UserTank>();
        // Copies the map's values into a list so they can be sorted.
        foreach (var item in valDict)
        {
            sortedTanks.Add(item.Value);
        }
        sortedTanks.Sort(s_comparison);

        //排序结束
        var grid = m_gridTanks.GetComponent<UIGrid>();
        // DestroyImmediate empties the grid at once; with deferred Destroy, childCount would not
        // fall and the loop would not end.
        while (m_gridTanks.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_gridTanks.GetChild(0).gameObject);
        }
        for (int i = 0; i < sortedTanks.Count; i++)
        {
            var tank = sortedTanks[i];
            // A tank without a config entry gets no element, only a warning, so the grid can hold
            // fewer children than UserTanks.
            if (tankCfglist.MapValue.ContainsKey(tank.tankid))
            {
                var cfg = tankCfglist.GetValue(tank.tankid);
                string tankName = cfg.tankname;
                var iconname = Common.GetTankIconURL(cfg.tankurl);

                var go = NGUITools.AddChild(m_gridTanks.gameObject, m_tankElement);
                var sprite = QuickTool.FindChildRecursively(go.transform, "Sprite_Icon").GetComponent<UISprite>();
                // Assigns the icon and resizes it only when the sprite name actually changes.
                if (sprite.spriteName != iconname)
                {
                    sprite.spriteName = iconname;
                    sprite.MakePixelPerfect();
                }
                QuickTool.FindChildRecursively(go.transform, "Label_m_TankName").GetComponent<UILabel>().text = tankName;
                QuickTool.FindChildRecursively(go.transform, "Sprite_m_Nation").GetComponent<UISprite>().spriteName = Common.GetTankNationIcon(cfg.nation);

                // An icon name missing from the atlas leaves the sprite invalid; clearing the name
                // blanks the sprite, and the warning logs the missing name.
                if (!sprite.isValid)
                {
					sprite.spriteName = null;
                    LogManager.LogWarning(iconname + " missing!");
                }
                var selectedSp = QuickTool.FindChildRecursively(go.transform, "Sprite_Selected").GetComponent<UISprite>();
                selectedSp.gameObject.SetActive(false);
                // The element name is the uniqueTankID as a string, e.g. 1024 gives "1024";
                // SelectDefaultTank and LastTankIdxName find elements by this name.
                go.name = tank.uniqueTankID.ToString();
                
                // If the template already carries an IntHelperBehaviour, the clone has one too and
                // it is reused.
                var idHelper = go.GetComponent<IntHelperBehaviour>();
                if(idHelper == null) {
                    idHelper = go.AddComponent<IntHelperBehaviour>();
                }

                idHelper.m_intValue = tank.uniqueTankID;

                go.SetActive(true);

                var newTankSp = QuickTool.FindChildRecursively(go.transform, "Sprite_New").gameObject;
                // Sprite_New marks tanks listed in NewTanks; clicking the tank clears the badge.
                if(Singleton<GameDataCenter>.Instance.NewTanks.Contains(tank.uniqueTankID))
                {
                    newTankSp.SetActive(true);
                }
                else
                {
                    newTankSp.SetActive(false);
                }

                var IsNew = false;

                for (int j = 0; j < Singleton<GameDataCenter>.Instance.NewParts.Count; j++)
                {
                    if (Common.HasNewAssembly(TankEquipType.turret, tank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                    {
                        IsNew = true;
                        break;
                    }
                    else if (Common.HasNewAssembly(TankEquipType.cannon, tank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                    {
                        IsNew = true;
                        break;
                    }
                    else if (Common.HasNewAssembly(TankEquipType.engine, tank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                    {
                        IsNew = true;
                        break;
                    }
                    else if (Common.HasNewAssembly(TankEquipType.track, tank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                    {
                        IsNew = true;
                        break;
                    }
                    else if (Common.HasNewAssembly(TankEquipType.armor, tank, Singleton<GameDataCenter>.Instance.NewParts[j]))
                    {
                        IsNew = true;
                        break;
                    }
                }


                var newSp = QuickTool.FindChildRecursively(go.transform, "Sprite_Tip").gameObject;
                if(IsNew)
                {
                    newSp.SetActive(true);
                }
                else
                {
                    newSp.SetActive(false);
                }
            }
            else
            {
                LogManager.LogWarning("tankcfg not find id:" + tank.tankid);
            }
        }
        // Layout, the flag reset and the default selection run only after every element exists.
        m_gridTanks.Reposition();
        Singleton<GameDataCenter>.Instance.UIInternalCache.NeedRefreshTank = false;
        SelectDefaultTank();
    }
	
	/// <summary>
	/// Chooses the default tank from LeeUtility when no name is remembered, otherwise the last
	/// clicked element. The click is queued on TKActionManager and sent as an "OnClick" message to
	/// the element found by name.
	/// </summary>
	private void SelectDefaultTank()
	{
		if (Singleton<GameDataCenter>.Instance.UIInternalCache.LastTankIdxName == null) {
            Singleton<TKActionManager>.Instance.AddAction(() =>
                {
                    m_gridTanks.transform.FindChild(LeeUtility.Instance.GetDefaultTank().uniqueTankID.ToString()).SendMessage("OnClick");
                });
		}
		else
		{
            Singleton<TKActionManager>.Instance.AddAction(() =>
                {
                    m_gridTanks.transform.FindChild(Singleton<GameDataCenter>.Instance.UIInternalCache.LastTankIdxName).SendMessage("OnClick");
                });
		}
	}
    /// <summary>
    /// Called when a tank element is clicked.
    /// </summary>
    public void OnButtonTankElementClick(Transform buttonTrans)
    {
		// Keeps the name in the shared cache so a rebuilt grid reselects this tank.
		Singleton<GameDataCenter>.Instance.UIInternalCache.LastTankIdxName = buttonTrans.name;
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlMsgID.SelectTank, (int)GarageControlEvent.TankElement_Click, buttonTrans);
        m_UICenterOnChild.CenterOn(buttonTrans);

        // Unity's overloaded comparison treats a destroyed sprite as null, so a highlight from a
        // grid that was already rebuilt is skipped.
        if (null != mLastSelected)
        {
            mLastSelected.gameObject.SetActive(false);
        }
        var selectedSp = QuickTool.FindChildRecursively(buttonTrans.transform, "Sprite_Selected").GetComponent<UISprite>();
        selectedSp.gameObject.SetActive(true);
        mLastSelected = selectedSp;
        var idHelper = buttonTrans.GetComponent<IntHelperBehaviour>();

        // Viewing a new tank removes it from NewTanks, sends the client-data request and hides the
        // tank's badge.
        if(Singleton<GameDataCenter>.Instance.NewTanks.Contains(idHelper.m_intValue))
        {
            Singleton<GameDataCenter>.Instance.NewTanks.Remove(idHelper.m_intValue);
            TKMsg.TKMsgManager.MsgHandler.ClientReq_SetUserClientData();
            var newTankSp = QuickTool.FindChildRecursively(buttonTrans.transform, "Sprite_New").gameObject;
            newTankSp.SetActive(false);
        }
    }

#region SelectTank
    /// <summary>
    /// Highlight of the last clicked element; clicks turn on only one highlight at a time.
    /// </summary>
    private UISprite mLastSelected;
#endregion

    /// <summary>
    /// Finds the tank in expedition.
    /// </summary>
    /// <returns><c>true</c>, if tank in expedition was found, <c>false</c> otherwise.</returns>
    /// <param name="tankId">Tank identifier.</param>
    bool FindTankInExpedition(int tankId)
    {
        // Checks all four tank slots of every expedition record. A match counts only in the Ready,
        // Recovering or WaitRecvReward state, e.g. tankid3 == 17 with status Recovering returns
        // true for tank 17.
        for (int i = 0; i < Singleton<GameDataCenter>.Instance.ExpeditionList.Count; i++)
        {
            var record = Singleton<GameDataCenter>.Instance.ExpeditionList[i];
            if(record.tankid1 == tankId)
            {
                if((record.status == ExpeditionStatus.Ready) || (record.status == ExpeditionStatus.Recovering) || (record.status == ExpeditionStatus.WaitRecvReward))
                {
                    return true;
                }
            }
            if(record.tankid2 == tankId)
            {
                if((record.status == ExpeditionStatus.Ready) || (record.status == ExpeditionStatus.Recovering) || (record.status == ExpeditionStatus.WaitRecvReward))
                {
                    return true;
                }
            }
            if(record.tankid3 == tankId)
            {
                if((record.status == ExpeditionStatus.Ready) || (record.status == ExpeditionStatus.Recovering) || (record.status == ExpeditionStatus.WaitRecvReward))
                {
                    return true;
                }
            }
            if(record.tankid4 == tankId)
            {
                if((record.status == ExpeditionStatus.Ready) || (record.status == ExpeditionStatus.Recovering) || (record.status == ExpeditionStatus.WaitRecvReward))
                {
                    return true;
                }
            }
        }
        // Reached when no record holds the tank, or only records in other states do.
        return false;
    }
}
