/*
 * Wraps a drivable RC car as a carryable item. Interacting with it while it is not in a container
 * replaces the item in the room with its RCCar entity, which keeps a link back to this item.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework.Input;

namespace Alone
{
    public class RCCarAsItem : InventoryItem
    {
        public override string ActionString
        {
            get
            {
                return Container == null ? "Control Car" : null;
            }
        }

        RCCar car;

        public RCCarAsItem()
        {
            Name = "Remote Controlled Car";
            ShortName = "Car";
            Image = PixGame.Instance.GetImage("RCCar");
            car = new RCCar();
            car.CarAsItem = this;
        }

        public override void Interact(RoomObject entity)
        {
            if (Container == null)
            {
                // The player drops the held item. The car is placed with its bottom at FloorLevel
                // at the item's X, with zero velocity, and then the item leaves the room and
                // pressed input is cleared.
                AdventureGameState.Instance.Player.DropItem();
                car.X = X;
                car.Y = FloorLevel - car.Height;
                car.DX = 0;
                car.DY = 0;
                car.Room = Room;
                Scene.AddObject(car);
                Room.RemoveObject(this);
                PixGame.InputManager.ClearPressed();

            }
        }
    }
}
