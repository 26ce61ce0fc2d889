/*
 * Creates a dropping that falls under gravity until it lands, hits the player or hits another
 * speaker. On impact it may trigger a remark, and if it is in the room on screen it also plays a
 * splat sound and emits splash particles. It then removes itself from the game, so each instance
 * produces at most one impact.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class BirdShit : RoomObject
    {
        public override Room Room
        {
            get
            {
                if (base.Room == null)
                    return null;

                // Resolves the room from the current X within the same zone, so a dropping that
                // has moved sideways belongs to the room it is over.
                return AdventureGameState.Instance.GetContainingRoom(base.Room.Zone, X, -10);
            }
            set => base.Room = value;
        }

        public BirdShit()
        {
            Image = PixGame.Instance.GetImage("BirdShit");
            // 11 squared, so 121 scaled pixels per second squared, noticeably stronger than the 49
            // used by floating objects.
            Gravity = PixGame.PixelScale * 11 * 11;

            Depth = 0.3f;

            // Initialize collision
            CollisionEnabled = true;
        }

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
            bool splat = false;

            // Landing counts once the dropping is within one pixel of the floor middle.
            if (Y > Room.FloorMid - PixGame.PixelScale)
            {
                splat = true;
            }
            else if (PixelCollision.CheckCollision(this, AdventureGameState.Instance.Player))
            {
                // The player only remarks when free to move and not already talking, but the
                // dropping splats either way.
                if (AdventureGameState.Instance.Player.CanMove && !AdventureGameState.Instance.Player.Speaking)
                {
                    AdventureGameState.Instance.Player.SayText("Gross!", 2);
                }

                splat = true;
            }
            else
            {                
                Speaker coll = Scene.CheckCollision(this, "Interactable") as Speaker;
                // Any interactable Speaker except the ice cream truck is treated as hit.
                if(coll != null && !(coll is IceCreamTruck))
                {
                    if(!coll.Speaking)
                    {
                        coll.SayText("Ick!", 2);
                    }

                    splat = true;
                }
            }

			if (splat)
			{
                // Sound and particles are limited to the room being viewed; removal happens
                // regardless.
                if (Room == AdventureGameState.Instance.CurrentRoom)
                {
                    PixGame.Instance.PlaySound("Splat", Volume);

                    for (int i = 0; i < 5; ++i)
                    {
                        InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X + PixGame.PixelScale, Y + PixGame.PixelScale, 0, 0, 0.2f, PixColor.White);
                    }
                }

				PixGame.Instance.RemoveObject(this);
			}
		}
	}
}
