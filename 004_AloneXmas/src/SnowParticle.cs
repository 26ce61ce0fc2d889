using PixelEngine;

namespace AloneXmas
{
	/// <summary>
	/// Particle type for snow particles.
	/// </summary>
	public class SnowParticle: PixParticleType
	{
	 	/// <summary>
        /// Constructor
        /// </summary>
        public SnowParticle()
		{
			Depth = 0.5f;
			Duration = 0;
			Gravity = PixGame.PixelScale * 4;
		}

		public float Depth
		{
			get;
			set;
		}

        /// <summary>
        /// Perform initialization of a new particle of this type.
        /// </summary>
        /// <param name="particle">The particle to initialize.</param>
        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);

			// Every new particle copies this type's Depth.
			particle.Depth = Depth;
        }

		public float DriftDelta
		{
			get;

			set;
		}

		public float Gravity
		{
			get;

			set;
		}

        /// <summary>
        /// Update the given particle created by this type.
        /// </summary>
        /// <param name="particle">The particle to update.</param>
        /// <param name="secondsElapsed">The number of seconds since the last update frame.</param>
        /// <returns>Return true if the particle should be kept updating and drawing, or false if the particle should be removed.</returns>
        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
			particle.X += particle.DX * secondsElapsed;
			particle.Y += particle.DY * secondsElapsed;
			// Flakes wrap to stay inside the camera view plus a one-pixel-unit margin, so they
			// re-enter from the opposite edge. The while loops cover camera jumps larger than one
			// screen.
			while(particle.Y > PixGame2D.Instance.CameraY + PixGame.Instance.ScreenHeight)
			{
				particle.Y -= PixGame.Instance.ScreenHeight + PixGame.PixelScale;
			}
			while(particle.Y < PixGame2D.Instance.CameraY - PixGame.PixelScale)
			{
				particle.Y += PixGame.Instance.ScreenHeight + PixGame.PixelScale;
			}
			while(particle.X > PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth)
			{
				particle.X -= PixGame.Instance.ScreenWidth + PixGame.PixelScale;
			}
			while(particle.X < PixGame2D.Instance.CameraX - PixGame.PixelScale)
			{
				particle.X += PixGame.Instance.ScreenWidth + PixGame.PixelScale;
			}
			// Velocity is occasionally re-aimed. DX falls in ±DriftDelta/2 and DY in Gravity
			// ±DriftDelta/2. Example: DriftDelta 8 and Gravity 16 give DX −4..4 and DY 12..20.
			if(PixGame.Random.Next() < 0.1f)
			{
				particle.DX = -(DriftDelta / 2) + DriftDelta * PixGame.Random.Next();
				particle.DY = Gravity - DriftDelta / 2 + DriftDelta * PixGame.Random.Next();
			}

			// Flakes are never removed, only wrapped.
			return true;
        }
	}
}
