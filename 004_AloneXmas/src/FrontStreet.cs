/*
 * Outside street room with only a right exit, and the player's start is shifted 60 scaled pixels
 * right.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	public class FrontStreet: OutsideRoom
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FrontStreet():
			base("HouseFront", -Room.RoomWidth * 2, 0, "FrontStreet")
		{
			AddRightExit();

			StartMoveX += PixGame.PixelScale * 60;
		}
	}
}
