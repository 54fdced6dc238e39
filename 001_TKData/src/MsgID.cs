/// <summary>
/// Messages to soldiers and trees. Damage is the hit id a tank's shells carry
/// (E_Msg_EasyUnitRPG.UnderFire); Collision is E_MSG.DESTROY_SELF.
/// </summary>
public enum MsgID
{
    Damage = 0,
    Collision = 1,
}
