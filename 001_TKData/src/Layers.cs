/// <summary>
/// Layer masks of the battle camera's rays (layers as in GameContants).
/// </summary>
public enum Layers
{
    /// <summary>Tanks on the default layer, terrain and static objects.</summary>
    TANK_PRE_IGNORE_COLLIDERS = GameContants.RaycastLayerMask,
    SCENE_STATIC_COLLDERS = GameContants.RaycastLayerMaskCamera,
    CAMERA_SEE_THROUGH_COLLIDERS = GameContants.RaycastLayerMaskSeeThrough,
}
