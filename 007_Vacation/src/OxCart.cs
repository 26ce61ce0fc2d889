/*
 * Ox cart obstacle drawn from one image but colliding through a separate mask image. It blocks the
 * high lane, removes itself once off the camera's left edge and returns to its Pool.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class OxCart : KarateObstacle
    {
        public static PixelEngine.PixObjectPool<OxCart> Pool = new PixelEngine.PixObjectPool<OxCart>(5);

        public OxCart()
        {
            this.Image = PixGame.Instance.GetImage("OxCart");

            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("OxCartMask"));

            // One scaled pixel lower than flush with the floor.
            this.Y = KarateGame.Instance.FloorOffset - this.Image.Height + KarateGame.PixelScale;
            this.Gravity = 0;
        }

        /// <summary>
        /// Reports the high lane as blocked; the low lane stays open, as in the base.
        /// </summary>
        public override bool BlocksHigh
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
            }
        }
    }
}
