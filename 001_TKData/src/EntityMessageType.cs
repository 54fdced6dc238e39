/// <summary>
/// Messages a front sends to its unit through EasyUnitRPG.ProcessMsg.
/// </summary>
public enum EntityMessageType
{
    /// <summary>Raises the unit's max HP by the given percent (endless mode respawns).</summary>
    Hp = 0,
}
