/*
 * Fills a dialog's title, description and count labels for one owned chip, item or tank, reading
 * user data and config from the game data center; the dialog button hides the panel.
 */
using UnityEngine;
using TKData;
public class DialogControl : GameUIControlBase 
{
   
    public UILabel titlelabel;
    public UILabel deslabel;
    public UILabel numLabel;

    /// <summary>
    /// id is the key into the user collection, but config names come from the record's own id
    /// field, not from id itself; item types other than the three handled leave the labels
    /// unchanged.
    /// </summary>
    public void UpdateDataInfo(WareHouseItemBaseControl ctr ,int id, int num, ItemType type) 
    {
        TKBaseValue.MapArray<int, TKData.UserChip> userChips = Singleton<TKData.GameDataCenter>.Instance.UserChips.DataHandler;
        TKBaseValue.MapArray<int, TKData.UserItem> userItems = Singleton<TKData.GameDataCenter>.Instance.UserItems.DataHandler;
        if (type == ItemType.tankchip)
        {
            TKData.UserChip tankchip = userChips.GetValue(id);
            numLabel.text = tankchip.num.ToString();
            titlelabel.text = Singleton<TKData.GameDataCenter>.Instance.ChipCfg[tankchip.id].name;
            deslabel.text = Singleton<TKData.GameDataCenter>.Instance.ChipCfg[tankchip.id].des;
        }
        else if (type == ItemType.item)
        {
            TKData.UserItem userItem = userItems.GetValue(id);
            numLabel.text = userItem.num.ToString();
            titlelabel.text = Singleton<TKData.GameDataCenter>.Instance.ItemCfg[userItem.id].name;
            deslabel.text = Singleton<TKData.GameDataCenter>.Instance.ItemCfg[userItem.id].des;
        }
        else if (type == ItemType.tank)
        {
            TKBaseValue.MapArray<int, TKData.UserTank> tanks = Singleton<TKData.GameDataCenter>.Instance.UserTanks.DataHandler;
            TKData.TankCfg tankCfg = tanks.GetValue(id).tankcfg;
            // A tank record is a single tank, so the count is fixed at one and the text comes from
            // its tank config.
            numLabel.text = "1";
            titlelabel.text = tankCfg.tankname;
            deslabel.text = tankCfg.desc;
        }
    }

	public void  Btn_DialogClick(){
		UIHideSelf ();
	}
}
