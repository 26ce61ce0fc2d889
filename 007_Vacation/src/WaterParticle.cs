/*
 * Particle type that drifts each particle sideways at a quarter of the water force at its X.
 */
using PixelEngine;

namespace Vacation
{
    public class WaterParticle : PixParticleType
    {
        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.DX = InGame.Instance.GetWaterForce(particle.X) * 0.25f;

            particle.X += particle.DX * secondsElapsed;

            return true;
        }
    }
}
