/*
 * Raincoat item that is shown hanging until it is picked up. At pickup its image switches to a
 * flat one before the base pickup runs.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class RainCoat : InventoryItem
	{
		public RainCoat() : base("RainCoatHanging")
		{
			Name = "Raincoat";
			LookAtString = "It's Mom's new Raincoat.\nIt's way too big for her.";
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
			Image = PixGame.Instance.GetImage("RainCoatFlat");
			return base.Pickup(entity);
        }
    }

}
