/// <summary>
/// Holds the build configuration name as a compile-time constant.
/// </summary>
public class LibInfo
{
    public const string BUILD_CFG = "Release";
}
