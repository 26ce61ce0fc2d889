/*
 * Defines two empty outdoor roof sections two room heights above the origin: RoofLeft at x 0, and
 * RoofRight one room width over.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class RoofRight : OutsideRoom
	{
		#region Public Functions

		public RoofRight()
			: base("HouseFront", Room.RoomWidth, -Room.RoomHeight * 2, "RoofRight")
		{
		}
		#endregion //Public Functions
	}

	public class RoofLeft : OutsideRoom
	{
		#region Public Functions

		public RoofLeft()
			: base("HouseFront", 0, -Room.RoomHeight * 2, "RoofLeft")
		{
		}
		#endregion //Public Functions
	}
}
