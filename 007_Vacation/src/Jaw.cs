/*
 * Moves the claw's jaw sprite. It is pinned a fixed distance below the controller and only drifts
 * sideways. Its horizontal velocity is damped each frame and reversed at a quarter of its speed
 * when it hits a margin five scaled pixels inside the arcade screen. The controller switches
 * between its open and closed sequences.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using PixelEngine.Utility;

namespace Vacation
{
    public class Jaw : PixEntity, IFishingLineEndpoint
	{
        public Jaw()
        {
            Animation = new PixAnimation("Jaw");
            Animation.AddSequence("Open", new int[] { 0 }, 0f, false);
            Animation.AddSequence("Closed", new int[] { 1 }, 0f, false);
            GenerateCollisionMaskFromAnimation();
            CollisionEnabled = true;
        }

        public Vector2 Offset
        {
            get { return new Vector2(JawGame.PixelScale * 8, 0); }
        }

        private float Drag = .05f;

        public override void Update(float secondsElapsed)
		{
            base.Update(secondsElapsed);

            // Damping is 0.05 × 15 = 0.75 per second, so at 60 fps f is about 1.25% of DX. A step
            // larger than DX itself (over about 1.33 s) zeroes DX instead of flipping its sign.
            float f = DX * Drag * secondsElapsed * 15;
            if (System.Math.Abs(f) > System.Math.Abs(DX))
            {
                DX = 0;
            }
            else
            {
                DX -= f;
            }

            Y = JawGame.Instance.JawController.Y + JawGame.PixelScale * 30;

            if (X < JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5)
            {
                X = JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5;
                DX = -DX * .25f;
            }
            else if (BoundingBox.Right > JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5)
            {
                X = JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5 - this.Width;
                DX = -DX * .25f;
            }
        }
    }
}
