/*
 * Stands as a planted umbrella that is knocked loose when the kite collides with it in the
 * Interactable group. It is then replaced by an UmbrellaItem placed at its X and mid-height in the
 * current room.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Umbrella : RoomObject
    {
        public Umbrella()
        {
            Image = PixGame.Instance.GetImage("Umbrella");
            CollisionEnabled = true;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (Scene.CheckCollision(this, "Interactable") is Kite)
            {
                UmbrellaItem item = new UmbrellaItem();
                item.X = X;
                item.Y = MidY;
                AdventureGameState.Instance.CurrentRoom.AddObject(item);
                Room.RemoveObject(this);
            }
        }
    }
}
