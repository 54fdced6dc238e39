using TKData;

/// <summary>
/// Sprite names of icons, and small rules on tanks and their parts that several screens share.
/// </summary>
public static class Common
{
    /// <summary>
    /// The icon of a kind of reward, e.g. "icon_diamond".
    /// </summary>
    public static string IconURL(ItemType type)
    {
        return "icon_" + type.ToString().ToLower();
    }

    /// <summary>
    /// The icon of one reward: a tank, part, chip or item has its own from its config; any other
    /// kind has the icon of its kind.
    /// </summary>
    public static string IconURL(ItemType type, int id)
    {
        GameDataCenter data = Singleton<GameDataCenter>.Instance;
        switch (type)
        {
            case ItemType.tank:
                return GetTankIconURL(data.TankCfglist.GetValue(id).tankurl);
            case ItemType.tankequip:
                return data.TankequipCfglist.GetValue(id).tankequipurl;
            case ItemType.tankchip:
                return data.ChipCfg[id].url;
            case ItemType.item:
                return data.ItemCfg[id].url;
        }
        return IconURL(type);
    }

    /// <summary>
    /// A shop entry's icon_type is an ItemType.
    /// </summary>
    public static string GetIconUrl(int iconType)
    {
        return IconURL((ItemType)iconType);
    }

    public static string GetIconUrl(int type, int typeid)
    {
        return IconURL((ItemType)type, typeid);
    }

    public static string GetMilitaryRankUrl(int level)
    {
        return "icon_rank" + level;
    }

    /// <summary>
    /// The icon is named after the tank's model, the last part of its url: "Lv05/Tiger" gives "Tiger".
    /// </summary>
    public static string GetTankIconURL(string tankurl)
    {
        return tankurl.Substring(tankurl.LastIndexOf('/') + 1);
    }

    public static string GetTankNationIcon(int nation)
    {
        return "icon_nation" + nation;
    }

    /// <summary>
    /// A part works on a tank at most at the tank's top level: above it, the part counts as the part
    /// of its upgrade line at that level.
    /// </summary>
    public static TankequipCfg GetRealLevelTankEquipCfg(TankequipCfg cfg, TankCfg tankcfg)
    {
        while (cfg.equiplv > tankcfg.toplevel)
        {
            TankequipCfg lower = null;
            foreach (TankequipCfg c in Singleton<GameDataCenter>.Instance.TankequipCfglist.MapValue.Values)
            {
                if (c.nexttankequipid == cfg.tankequipid)
                {
                    lower = c;
                    break;
                }
            }
            if (lower == null)
            {
                break;
            }
            cfg = lower;
        }
        return cfg;
    }

    /// <summary>
    /// Whether the new part equipId is of that type and fits the tank.
    /// </summary>
    public static bool HasNewAssembly(TankEquipType type, UserTank tank, int equipId)
    {
        TankequipCfg cfg;
        if (!Singleton<GameDataCenter>.Instance.TankequipCfglist.MapValue.TryGetValue(equipId, out cfg))
        {
            return false;
        }
        return cfg.equiptype == (int)type && cfg.matchtankids.Contains(tank.tankcfg.inittankid);
    }

    /// <summary>
    /// Whether s is a dotted IPv4 address such as "127.0.0.1".
    /// </summary>
    public static bool IsIP(string s)
    {
        string[] parts = s.Split('.');
        return parts.Length == 4 && System.Array.TrueForAll(parts, p => byte.TryParse(p, out _));
    }
}
