/*
 * Builds the laundry room two widths right and one height down in the house front area. It holds a
 * furnace, Dad, a toolbox linked to Dad, a washer and a dryer that holds the brother's stocking,
 * and it sets this room's remark.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	public class LaundryRoom: InsideRoom
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LaundryRoom():
			base("HouseFront", Room.RoomWidth * 2, Room.RoomHeight, "LaundryRoom")
		{
			PlayerSayText = "Looks like Dad\nis trying to fix\nthe furnace.";

			// The player's start moves 49 scaled pixels right, and Floor is set from StartY before
			// anything is placed.
			StartMoveX += PixGame.PixelScale * 49;
			Floor = StartY - PixGame.PixelScale * 19;
			
			Furnace furnace = new Furnace();
			furnace.X = StartX + PixGame.PixelScale * 20;
			furnace.Y = FloorFront - furnace.Height;
			AddObject(furnace);

			Dad dad = new Dad();
			dad.X = StartX + PixGame.PixelScale * 33;
			dad.Y = FloorMid - dad.Height;
			AddObject(dad);

			ToolBox toolBox = new ToolBox();
			toolBox.X = StartX + PixGame.PixelScale * 46;
			toolBox.Y = FloorMid - toolBox.Height;
			AddObject(toolBox);
			// Dad is created earlier so the toolbox can be linked to him.
			toolBox.Dad = dad;

			WashingMachine washingMachine = new WashingMachine();
			washingMachine.X = StartX + PixGame.PixelScale * 60;
			washingMachine.Y = FloorMid - washingMachine.Height;
			AddObject(washingMachine);

			ClothesDryer dryer = new ClothesDryer();
			dryer.X = StartX + PixGame.PixelScale * 85;
			dryer.Y = FloorMid - dryer.Height;
			AddObject(dryer);
			// The stocking goes into the dryer's items rather than the room.
			dryer.AddItem(new BrotherStocking(), true);
		}
	}
}
