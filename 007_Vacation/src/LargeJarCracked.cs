/*
 * Cracked jar that stands on the floor and breaks when the player attacks into it. It removes
 * itself once scrolled off the camera's left edge and goes back to its Pool.
 */
using PixelEngine;

namespace Vacation
{
    public class LargeJarCracked : HitBreakableObstacle
    {
       
        public static PixelEngine.PixObjectPool<LargeJarCracked> Pool = new PixelEngine.PixObjectPool<LargeJarCracked>(3);

        public LargeJarCracked()
        {
            this.Image = PixGame.Instance.GetImage("LargeJarCracked");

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

            if (this.X < PixGame2D.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
