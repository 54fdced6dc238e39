/// <summary>
/// Messages between a shell and what it meets. DESTROY_SELF has the value of RuntimeObjectMsg.COLLISION
/// and MsgID.Collision, so a shell that hits a crash object or a tree breaks it.
/// </summary>
public enum E_MSG
{
    GUN_FIRE_YES = 0,       //开火:发射者与炮口
    DESTROY_SELF = 1,       //被炮弹击中的碰撞物
}
