/// <summary>
/// Messages to crash objects; COLLISION is E_MSG.DESTROY_SELF, the message of a shell's hit.
/// </summary>
public enum RuntimeObjectMsg
{
    COLLISION = 1,
}
