/*
 * Obstacles the player breaks with an attack instead of being stopped by them, and the pooled
 * wooden crate. Break has no repeat guard: each call emits particles, plays the smash sound and
 * requests removal. The crate stands on the floor and removes itself once it scrolls past the
 * camera's left edge.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using PixelEngine.Particles;

namespace Vacation
{
    public class HitBreakableObstacle : KarateObstacle
    {
        public void Break()
        {
            KarateGame.Instance.KarateParticleSystem.EmitFromMask("Pixel", this.X, this.Y, this.Depth, this.mask, KarateGame.PixelScale, (int)this.width, (int)this.height);
            PixGame.Instance.PlaySound("KarateSmash");

            PixGame.Instance.RemoveObject(this);
        }
    }

    public class BreakableCrate : HitBreakableObstacle
    {
        public static PixelEngine.PixObjectPool<BreakableCrate> Pool = new PixelEngine.PixObjectPool<BreakableCrate>(5);

        public BreakableCrate()
        {
            this.Image = PixGame.Instance.GetImage("BreakableCrate");

            this.GenerateCollisionMaskFromImage();

            // Puts the bottom of the image on the floor line.
            this.Y = KarateGame.Instance.FloorOffset - this.Image.Height;
            this.Gravity = 0;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The return ends the frame for a crate that has just been removed.
            if (this.X < PixGame2D.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }
        }
    }
}
