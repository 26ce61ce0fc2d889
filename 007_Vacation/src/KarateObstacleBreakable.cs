/*
 * Obstacles the player smashes by sliding into them, plus the flower and orange variants, each
 * with its own pool. Break bursts the mask into particles, plays a sound and asks for removal.
 * Broken turns true only in RemovedFromGame and is cleared in Initialize, which lets Table tell
 * whether its ornament is already gone.
 */
using PixelEngine;

namespace Vacation
{
    public class SlideBreakableObstacle : KarateObstacle
    {
        public bool Broken
        {
            get; private set;
        }

        public SlideBreakableObstacle(string imageName)
        {
            this.Image = PixGame.Instance.GetImage(imageName);
               
            // The player checks this group only while sliding.
            this.SetCollisionGroup("SlideBreakableObstacle");
            this.GenerateCollisionMaskFromImage();
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Broken = false;
        }

        public void Break()
        {
            // Once removal has set Broken, further calls do nothing.
            if (this.Broken)
                return;

            KarateGame.Instance.KarateParticleSystem.EmitFromMask("PixelBreak", this.X, this.Y, this.Depth, this.mask, KarateGame.PixelScale, (int)this.width, (int)this.height);
            PixGame.Instance.PlaySound("KarateSmash");

            PixGame.Instance.RemoveObject(this);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            // Also set when the obstacle is removed without breaking, for example when Table
            // removes it.
            this.Broken = true;
        }
    }

    public class Flowers : SlideBreakableObstacle
    {
        public new static PixelEngine.PixObjectPool<Flowers> Pool = new PixelEngine.PixObjectPool<Flowers>(3);

        /// <summary>
        /// Uses the KarateFlowers image.
        /// </summary>
        public Flowers() : base("KarateFlowers")
        {
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }

    public class Oranges : SlideBreakableObstacle
    {
        public new static PixelEngine.PixObjectPool<Oranges> Pool = new PixelEngine.PixObjectPool<Oranges>(3);

        public Oranges()
            : base("Oranges")
        {
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
}
