/// <summary>
/// Scene singleton component exposing one public EnablePhysics flag.
/// </summary>
public class TKLevelFeature : MonoSingleton<TKLevelFeature> 
{
	public bool EnablePhysics;
}
