/*
 * Builds an outdoor yard section placed 57 scaled pixels beyond three room widths, just past the
 * back rooms. It has an 11-piece back fence without end caps and a blocked fence end on the front
 * floor, which closes this side.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class BackerYardFront : OutsideRoom
	{
		#region Public Functions

		public BackerYardFront()
			: base("HouseFront", Room.RoomWidth * 3 + PixGame.PixelScale * 57, 0f, "FrontYard")
		{
			var fence = new Fence("FrontFence", 11);
			fence.Depth = 0.91f;
			fence.DrawStart = false;
			fence.DrawEnd = false;

			var fenceEnd = new SimpleObject("FrontFenceEndBlocked");
			fenceEnd.Depth = 0.91f;
			AddObject(fenceEnd, PixGame.PixelScale * 66, FloorFront);

			AddObject(fence, 0, FloorBack);
		}
		#endregion //Public Functions
	}
}
