/*
 * A thrown scoop falls under gravity until its Y passes the floor of the room it now lies over,
 * then removes itself. The splat sound and particles play only if that room is the one being
 * shown.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class IceCreamScoop : RoomObject
    {
        public override Room Room
        {
            get
            {
                // The room is looked up again from the zone and the current X, so a scoop crossing
                // a room border reports the room it is in now.
                if (base.Room == null)
                    return null;
                else
                    return AdventureGameState.Instance.GetContainingRoom(base.Room.Zone, X, -10);
            }
            set
            {
                base.Room = value;
            }
        }

        public IceCreamScoop()
        {
            Image = PixGame.Instance.GetImage("BirdShit");
            // Gravity is 121 scaled pixels, which matches the throw speeds given in DropIceCream.
            Gravity = PixGame.PixelScale * 11 * 11;
            CollisionEnabled = true;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // It lands when its Y plus one scaled pixel passes the room's FloorMid.
            if (Y + PixGame.PixelScale > Room.FloorMid)
            {
                if (Room == AdventureGameState.Instance.CurrentRoom)
                {
                    PixGame.Instance.PlaySound("Splat", Volume);
                    for (int i = 0; i < 5; i++)
                    {
                        InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X + PixGame.PixelScale, Y + PixGame.PixelScale, 0, 0, 0.2f, Color);
                    }
                }
                // Removal happens whether or not the effects played.
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
