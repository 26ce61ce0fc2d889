/*
 * Builds the outdoor back section three room widths left of the origin. It has a right exit, a
 * blocked fence start and an 11-piece fence along the back floor, plus a flower bush near the
 * right end and a snowman holding a branch. Where walking may begin depends on the player's
 * height.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class BackRoomBack : OutsideRoom
	{
		#region Properties

		public override float StartMoveX
		{
			get
			{
				// A player whose bounding-box bottom is greater than FloorBack may walk from
				// StartX. Otherwise the left limit moves to 54 scaled pixels before EndX, which
				// keeps a player on the back strip at the right end.
				return InGame.Instance.Player.BoundingBox.Bottom > FloorBack ? StartX : EndX - PixGame.PixelScale * 54;
			}
		}
		#endregion //Properties

		#region Public Functions

		public BackRoomBack()
			: base("HouseBack", -Room.RoomWidth * 3, -10000f, "BackRoomBack")
		{
			AddRightExit();

			var fenceStart = new SimpleObject("FrontFenceStartBlocked");
			fenceStart.Depth = 0.91f;
			AddObject(fenceStart, -PixGame.PixelScale, FloorFront);

			var fence = new Fence("FrontFence", 11);
			fence.Depth = 0.91f;
			fence.DrawEnd = false;
			fence.DrawStart = false;
			AddObject(fence, PixGame.PixelScale * 5, FloorBack);

			var bush = new SimpleObject("FlowerBush");
			bush.X = EndX - PixGame.PixelScale * 45;
			bush.Y = FloorBack - bush.Height;
			AddObject(bush);

			var snowman = new Snowman();
			snowman.X = StartX + PixGame.PixelScale * 30;
			snowman.Y = FloorMid - snowman.Height;
			AddObject(snowman);
			snowman.AddItem(new Branch(), true);
		}
		#endregion //Public Functions
	}
}
