/*
 * Battle-UI particle control that registers through the base Awake and then adds three named child
 * particle systems, each starting hidden.
 */
using UnityEngine;

namespace Particle
{
    public class ParticleControlBattleUI : ParticleControlBase
    {
        protected override void Awake()
        {
            base.Awake();
            // Each child must exist under exactly these names for this lookup to find it.
            AddParticle(E_ParticleTypeBattleUI.RankUpgrade, transform.FindChild("Particle_RankUpgrade").GetComponent<ParticleSystem>());
            AddParticle(E_ParticleTypeBattleUI.BattleWin, transform.FindChild("Particle_Win").GetComponent<ParticleSystem>());
            AddParticle(E_ParticleTypeBattleUI.BattleLose, transform.FindChild("Particle_Lose").GetComponent<ParticleSystem>());
        }
    }
}
