/*
 * Makes an object swap from its normal look to a crashed one the first time it is hit. A COLLISION
 * message takes the same path as a physical hit.
 */
using UnityEngine;

public class ObjectCrashControl : CollisionObjControl
{
    public GameObject m_normalObj;
    public GameObject m_crashObj;
    public ParticleSystem m_crachParticle;
    public GameObject m_legacyParticle;
    private void Awake()
    {
        gameObject.layer = GameContants.LayerMask_DynamicObj;
        // The collider is made solid, not a trigger, so OnCollisionEnter gets physical hits.
        collider.isTrigger = false;
        m_normalObj.SetActive(true);
        m_crashObj.SetActive(false);

        if (m_legacyParticle != null)
            m_legacyParticle.SetActive(false);

        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)RuntimeObjectMsg.COLLISION, MsgOnCollision);
    }

    private void MsgOnCollision(object[] objs)
    {
        // Null is passed because the crash step does not read the collision.
        OnCollisionEnter(null);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The collider is disabled first, so no further physical hit reaches this object.
        collider.enabled = false;
        m_normalObj.SetActive(false);
        m_crashObj.SetActive(true);
        if (m_crachParticle != null)
        {
            m_crachParticle.Play();
        }
        if (m_legacyParticle != null)
            m_legacyParticle.SetActive(true);
    }
}
