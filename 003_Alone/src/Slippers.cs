/*
 * Slippers item that, when the player uses it, leaves the room and switches the player to the
 * slippered sprite and flag. Other entities have no effect.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Slippers : InventoryItem
	{
		public Slippers() : base("Slippers")
		{
			Name = "Slippers";
			ActionString = "Wear Slippers";
		}

		public override void Interact(RoomObject entity)
		{
			if (entity is AdventurePlayer)
			{
				Room.RemoveObject(this);
				InGame.Instance.Player.Image = PixGame.Instance.GetImage("GirlSlippers");
				InGame.Instance.Player.WearingSlippers = true;
			}
		}
	}
}
