/*
 * Places an inside room three widths right of the origin, with no exits added and walking capped
 * 55 scaled pixels past StartX.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class BackRoomFront : InsideRoom
	{
		#region Public Functions

		public BackRoomFront()
			: base("HouseFront", Room.RoomWidth * 3, 0f, "BackRoomFront")
		{
			EndMoveX = StartX + PixGame.PixelScale * 55;	
		}
		#endregion //Public Functions
	}
}
