/*
 * Sets up the basement one room height below the back room, with only a left exit, a floor raised
 * 19 scaled pixels above StartY and walking capped 55 scaled pixels in.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class BackRoomBasement : InsideRoom
	{
		#region Public Functions

		public BackRoomBasement()
			: base("HouseFront", Room.RoomWidth * 3, Room.RoomHeight, "BackRoomBasement")
		{
			AddLeftExit();
			//Adjust floor to boxes/actual basement
			Floor = StartY - PixGame.PixelScale * 19;
			EndMoveX = StartX + PixGame.PixelScale * 55;	
		}
		#endregion //Public Functions
	}
}
