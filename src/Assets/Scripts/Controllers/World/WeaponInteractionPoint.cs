/*
 * Holds the blood and sawdust particle systems that a weapon hit point can play.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WeaponInteractionPoint : MonoBehaviour
    {
        public ParticleSystem BloodFxParticleGen;
        public ParticleSystem SawdustFxParticleGen;

        public void Emit(string emitType)
        {
        }

    }
}
