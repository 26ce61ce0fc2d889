/*
 * Builds the parents' bedroom two room widths right of the house front origin with a window, a
 * cupboard, a dresser, the bed and Mom. It also sets the remark the player makes here.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	public class BedroomParents: InsideRoom
	{
		public InsideWindow Window
		{
			get;

			private set;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public BedroomParents():
			base("HouseFront", Room.RoomWidth * 2, -Room.RoomHeight, "BedroomParents")
		{
			PlayerSayText = "Mom is busy\nwrapping presents.";

			Window = new InsideWindow();
			Window.X = StartX + PixGame.PixelScale * 25;
			Window.Y = StartY + PixGame.PixelScale * 23;
			AddObject(Window);

			Cupboard cupboard = new Cupboard();
			cupboard.X = StartX + PixGame.PixelScale * 50;
			cupboard.Y = FloorBack - cupboard.Height;
			AddObject(cupboard);

			SimpleObject dresser = new SimpleObject("Dresser");
			dresser.X = StartX + PixGame.PixelScale * 70;
			dresser.Y = FloorBack - dresser.Height;
			AddObject(dresser);

			BedParents bed = new BedParents();
			// The bed's right edge sits 10 scaled pixels inside EndX.
			bed.X = EndX - bed.Width - PixGame.PixelScale * 10;
			bed.Y = FloorMid - bed.Height;
			AddObject(bed);

			Mom mom = new Mom();
			// Mom is placed from the bed's final X and is given the bed, so the bed must be
			// positioned first.
			mom.X = bed.X + PixGame.PixelScale;
			mom.Y = FloorMid - mom.Height;
			mom.Bed = bed;
			AddObject(mom);
		}
	}
}
