/*
 * Keeps a per-component table of particle systems keyed by battle-UI particle type. Each system is
 * hidden when it is added, then shown and played or stopped and hidden on request. On Awake the
 * component registers its GameObject with ParticleControlManager under its object name. On destroy
 * it empties its table and unregisters. Subclasses fill the table from their own Awake through
 * AddParticle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Particle
{
    public class ParticleControlBase : MonoSingleton<ParticleControlBase>
    {
        protected virtual void Awake()
        {
            // The manager keys controls by object name with Dictionary.Add, so a second live
            // control with the same name makes this call throw.
            Singleton<ParticleControlManager>.Instance.RegisterUIControl(this.name, this.gameObject);
        }

        protected void OnDestroy()
        {
            m_particles.Clear();
            Singleton<ParticleControlManager>.Instance.UnRegisterUIControl(this.name);
        }
        /// <summary>
        /// 添加需要操控的粒子特效
        /// </summary>
        /// <param name="pType">标识粒子特效</param>
        /// <param name="particle"></param>
        protected void AddParticle(E_ParticleTypeBattleUI pType, ParticleSystem particle)
        {
            // A type can be added once; a second call keeps the first ParticleSystem and only logs
            // a warning.
            if (m_particles.ContainsKey(pType))
            {
                LogManager.LogWarning("Particle type Already Added: " + pType);
                return;
            }

            m_particles.Add(pType, particle);
            // Added particles start inactive and stay hidden until Play enables them.
            particle.gameObject.SetActive(false);
        }

        /// <summary>
        /// 移除需要操控的粒子特效
        /// </summary>
        /// <param name="pType">粒子特效标识</param>
        protected void RemoveParticle(E_ParticleTypeBattleUI pType)
        {
            if (!m_particles.ContainsKey(pType))
            {
                LogManager.LogWarning("Particle type didn't exist: " + pType);
                return;
            }

            // Only the table entry is dropped; the ParticleSystem keeps whatever active and
            // playing state it had.
            m_particles.Remove(pType);
        }
        /// <summary>
        /// 播放指定类型的特效
        /// </summary>
        /// <param name="pType"></param>
        public void Play(E_ParticleTypeBattleUI pType)
        {
            if (!m_particles.ContainsKey(pType))
            {
                LogManager.LogWarning("Particle type didn't exist: " + pType);
                return;
            }

            ParticleSystem particle = m_particles[pType];
            // AddParticle and Stop leave the object inactive, so it is enabled before Play is
            // called on it.
            particle.gameObject.SetActive(true);
            particle.Play();
        }

        /// <summary>
        /// 停止播放指定类型的特效
        /// </summary>
        /// <param name="pType"></param>
        public void Stop(E_ParticleTypeBattleUI pType)
        {
            if (m_particles.ContainsKey(pType))
            {
                ParticleSystem particle = m_particles[pType];
                // Stopping and then deactivating returns the particle to the hidden state that
                // AddParticle set.
                particle.Stop();
                particle.gameObject.SetActive(false);
            }
            else
            {
                LogManager.LogWarning("Particle type didn't exist: " + pType);
            }
        }

        /// <summary>
        /// One ParticleSystem per type, held by this component instance and filled only through
        /// AddParticle.
        /// </summary>
        Dictionary<E_ParticleTypeBattleUI, ParticleSystem> m_particles = new Dictionary<E_ParticleTypeBattleUI, ParticleSystem>();
    }
}
