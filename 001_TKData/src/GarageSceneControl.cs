/*
 * Holds inspector references to the garage scene's model root, camera, particle effects and tank
 * model for other code to use.
 */
using UnityEngine;

using TKData;

public class GarageSceneControl : MonoSingleton<GarageSceneControl>
{
    public Transform m_modelRoot;

    public CameraLookAtControl m_cameraLookAtControl;

    public ParticleSystem m_ptlSparks;

    public ParticleSystem m_ptlLevelUp;

    public Camera m_sceneCamera;

    public GameObject m_TankModel;
}
