/*
 * Furnishes the dining room two widths right of the origin. It places a grandfather clock, a table
 * with a poinsettia and four chairs, a wreath on the back wall, and a cupboard holding the mixing
 * bowl. Most pieces are positioned from StartX and stood on FloorMid by subtracting their own
 * height. The plant and chairs are placed relative to the table, so the table must be set up
 * first.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class DiningRoom : InsideRoom
	{
		#region Properties

		/// <summary>
		/// Exposed so other code can reach the clock after construction, since a private setter
		/// allows only this room to replace it.
		/// </summary>
		public GrandfatherClock Clock { get; private set; }
		#endregion //Properties

		#region Public Functions

		public DiningRoom()
			: base("HouseFront", Room.RoomWidth * 2, 0, "DiningRoom")
		{
			Clock = new GrandfatherClock();
			Clock.X = StartX + PixGame.PixelScale * 10;
			Clock.Y = FloorMid - Clock.Height;
			AddObject(Clock);

			var table = new DiningTable();
			table.X = StartX + PixGame.PixelScale * 35;
			table.Y = FloorMid - table.Height;
			AddObject(table);

			var plant = new InteractableEntity();
			plant.InitializeFromSimpleImage("Poinsettia");
			plant.Name = "Poinsettia";
			plant.LookAtString = "Mom always gets\na Poinsettia at Xmas.";
			// The plant sits 3 scaled pixels in from the table's left edge. Its Y puts its bottom
			// one scaled pixel below the table top, so it rests on the surface, and its depth is
			// raised by 0.01 to keep a fixed draw order against the table.
			plant.X = table.X + PixGame.PixelScale * 3;
			plant.Y = table.Y - plant.Height + PixGame.PixelScale;
			plant.Depth += 0.01f;
			AddObject(plant);

			//Chairs
			var chair = new SimpleObject("ChairLeft");
			// Every chair takes the table's depth plus 0.01, which fixes their draw order against
			// the table regardless of creation order.
			chair.Depth = table.Depth + 0.01f;
			chair.X = table.X - PixGame.PixelScale * 2;
			chair.Y = FloorMid - chair.Height;
			AddObject(chair);

			var chair2 = new SimpleObject("ChairRight");
			chair2.Depth = table.Depth + 0.01f;
			// The right chair is aligned to the table's far edge: table.X + table.Width, pulled
			// back 4 scaled pixels.
			chair2.X = table.X + table.Width - PixGame.PixelScale * 4;
			chair2.Y = FloorMid - chair2.Height;
			AddObject(chair2);

			var chair3 = new SimpleObject("ChairCenter");
			chair3.Depth = table.Depth + 0.01f;
			chair3.X = table.X + PixGame.PixelScale * 10;
			chair3.Y = FloorMid - chair3.Height;
			AddObject(chair3);

			var chair4 = new SimpleObject("ChairCenter");
			chair4.Depth = table.Depth + 0.01f;

			chair4.X = table.X + PixGame.PixelScale * 20;
			chair4.Y = FloorMid - chair4.Height;
			AddObject(chair4);

			var crepe = new SimpleObject("Wreath");
			crepe.X = StartX + PixGame.PixelScale * 48;
			crepe.Y = FloorBack - PixGame.PixelScale * 30;
			AddObject(crepe);

			var cupboard = new Cupboard();
			cupboard.X = StartX + PixGame.PixelScale * 85;
			cupboard.Y = FloorMid - cupboard.Height;
			AddObject(cupboard);
			// The bowl is added to the cupboard once the cupboard is placed in the room.
			cupboard.AddItem(new MixingBowl(), true);
		}
		#endregion //Public Functions
	}
}
