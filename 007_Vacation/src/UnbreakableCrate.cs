/*
 * Solid crate on the floor that blocks only the low lane and cannot be broken. It removes itself
 * after scrolling past the camera's left edge and returns to its Pool, which is built with 20.
 */
using System;
using PixelEngine;

namespace Vacation
{
    public class UnbreakableCrate : KarateObstacle
    {
        /// <summary>
        /// Even-odds bool bucket that draws from PixGame.Random.
        /// </summary>
        public static RandomBucket<bool> AltBucket = new RandomBucket<bool>(PixGame.Random).Add(false, 1).Add(true, 1);

        public static PixelEngine.PixObjectPool<UnbreakableCrate> Pool = new PixelEngine.PixObjectPool<UnbreakableCrate>(20);

        public UnbreakableCrate()
        {
            this.Image = PixGame.Instance.GetImage("UnbreakableCrate");

            this.GenerateCollisionMaskFromImage();

            this.Y = KarateGame.Instance.FloorOffset - this.Image.Height;
            this.Gravity = 0;
        }

        /// <summary>
        /// Overrides the base false; the high lane stays open.
        /// </summary>
        public override bool BlocksLow
        {
            get
            {
                return true;
            }
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (this.X < PixGame2D.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }
        }
    }
}
