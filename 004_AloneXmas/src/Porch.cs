/*
 * Builds the porch at the origin, with a 19-piece porch fence at 0.01 depth, a second front fence
 * at EndY and an outside window near the right end.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Porch : OutsideRoom
	{
		#region Public Functions

		public Porch()
			: base("HouseBack", 0, -10000f, "Porch")
		{
			var fence = new Fence("PorchFence", 19);
			fence.Depth = 0.01f;
			AddObject(fence, 0, EndY);
			var fence2 = new Fence("FrontFence", 19);
			// The second fence starts one scaled pixel before a full room width.
			AddObject(fence2, Room.RoomWidth - PixGame.PixelScale, EndY);

			var window = new OutsideWindow();
			window.X = EndX - window.Width - PixGame.PixelScale * 15;
			window.Y = StartY + PixGame.PixelScale * 22;
			AddObject(window);
		}
		#endregion //Public Functions
	}
}
