/*
 * Outside room for the back wall of the house, holding one window whose right edge sits 25 scaled
 * pixels inside EndX, with its door entity offset by three scaled pixels.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	public class WallOutsideBack: OutsideRoom
	{
		public OutsideWindow Window
		{
			get;

			private set;
		}

		public WallOutsideBack():
			base("HouseBack", -Room.RoomWidth * 2, -10000 - Room.RoomHeight, "HouseWallBack")
		{
			Window = new OutsideWindow();
			Window.X = EndX - Window.Width - PixGame.PixelScale * 25;
			Window.Y = StartY + PixGame.PixelScale * 23;
			Window.DoorEntityYOffset = PixGame.PixelScale * 3;
			AddObject(Window);
		}
	}
}
