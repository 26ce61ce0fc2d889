/*
 * Base class for objects that float, bounce and drift in the beach-side water. InWater decides
 * whether an object is on the water surface in an ocean, pier or beach room. Bounce uses it to
 * replace a normal bounce with a splash that stops vertical motion. Update uses it to apply the
 * water's horizontal force and then drag each frame.
 */
using System;
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
	public class FloatingObject : MovingRoomObject
	{
		/// <summary>
		/// Multiplier applied to DX each frame while in water; 0.98 by default, so without other
		/// forces about 2% of horizontal speed is lost per frame.
		/// </summary>
		public float Drag
		{
			get;
			set;
		}

		public FloatingObject()
		{
            Drag = 0.98f;
            // 7 squared, so 49 scaled pixels per second squared.
            Gravity = PixGame.PixelScale * 7 * 7;
        }

		public bool InWater
		{
            get
            {
                // In water means being in one of the three water rooms, resting at or below the
                // floor line minus the object's height, and centred left of the water start plus
                // three pixels.
                return (Room is Ocean || Room is Pier || Room is Beach) && Y >= Room.FloorMid - Height
                    && MidX < InGame.Instance.WaterStart + PixGame.PixelScale * 3;
            }
		}

        /// <summary>
        /// The base left-edge check is used only on the pier; in other rooms this returns true
        /// without it.
        /// </summary>
        public override bool CheckLeftEdge()
        {
            if (Room is Pier)
                return base.CheckLeftEdge();

            return true;
        }

        public override bool CheckRightEdge()
        {
            // The base right-edge check is used only in the two main street rooms.
            if (Room is MainStreet2 || Room is MainStreet2_2)
            {
                return base.CheckRightEdge();
            }

            return true;
        }

        public override void Bounce()
        {
            if (InWater)
            {
                // Impact strength normalised against 50 pixels per second and capped at 1; for
                // example a fall at 25 pixels per second gives 0.5.
                float speed = Math.Min(Math.Abs(DY) / (PixGame.PixelScale * 50), 1);
                
                DY = 0;
                // The object is pinned to the surface rather than rebounding.
                Y = FloorLevel - Height;

                // Slow contacts at 0.1 or below, such as bobbing, settle silently; faster ones
                // splash with volume scaled by the impact.
                if (speed > 0.1f)
                {
                    PixGame.Instance.PlaySound("Splash", Volume * speed);

                    // One splash particle per pixel of width, carrying half the object's
                    // horizontal speed.
                    for (int i = 0; i < Width / PixGame.PixelScale; ++i)
                    {
                        InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X + i * PixGame.PixelScale, BoundingBox.Bottom - PixGame.PixelScale, DX * 0.5f, 0, 0.2f, new PixColor(52, 150, 189));
                    }
                }
            }
            else
                base.Bounce();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if(InWater)
            {
                // The force is added before drag is applied, so drag also damps the force just
                // added this frame.
                DX += InGame.Instance.GetWaterForce(MidX) * secondsElapsed;
                DX *= Drag;
            }
        }
	}
}
