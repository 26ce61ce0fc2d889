/*
 * Builds the outdoor backyard two widths left of the origin, with a left exit, a ladder on the
 * middle floor and two flower bushes along the back.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Backyard : OutsideRoom
	{
		#region Properties

		public override bool HasRightExit
		{
			// The right exit opens only while the garage door is open. The room is fetched by the
			// name "Garage" and cast to Garage, so that room must be registered under that name
			// and type.
			get { return ((Garage)AdventureGameState.Instance.GetRoom("Garage")).GarageDoor.Open; }
		}
		#endregion //Properties

		#region Public Functions

		public Backyard()
			: base("HouseBack", -Room.RoomWidth * 2, -10000f, "Backyard")
		{
			AddLeftExit();

			var ladder = new Ladder();
			ladder.X = StartX + PixGame.PixelScale * 50;
			ladder.FloorLevel = FloorMid;
			AddObject(ladder, ladder.FloorLevel);

			var bush = new SimpleObject("FlowerBush");
			bush.X = StartX + PixGame.PixelScale * 40;
			bush.Y = FloorBack - bush.Height;
			AddObject(bush);
			bush = new SimpleObject("FlowerBush");
			bush.X = StartX + PixGame.PixelScale * 90;
			bush.Y = FloorBack - bush.Height;
			AddObject(bush);
		}

		public override bool HasObjectRight(float y)
		{
			// Returns HasRightExit for every y, so the height passed in has no effect.
			return HasRightExit;
		}
		#endregion //Public Functions
	}
}
