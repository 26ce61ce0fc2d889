/*
 * Builds the garage one width left of the origin, which connects to the backyard through a door on
 * its left. A car with an overlaid trunk holding tape, a wall switch, shelves with wire cutters
 * and a fridge with eggs are placed inside. The switch toggles the door, and the door's Open state
 * gates both this room's left exit and the backyard's right exit.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Garage : InsideRoom
	{
		#region Properties

		public GarageDoor GarageDoor { get; private set; }

		public override bool HasLeftExit
		{
			// Leaving left needs both conditions: the player's bottom must be greater than
			// FloorBack, and the door must be open.
			get { return AdventureGameState.Instance.Player.BoundingBox.Bottom > FloorBack && GarageDoor.Open; }
		}

		public override bool HasRightExit
		{
			// The right exit only needs the player's bottom to be greater than FloorBack. The door
			// is not checked.
			get { return AdventureGameState.Instance.Player.BoundingBox.Bottom > FloorBack; }
		}
		#endregion //Properties

		#region Public Functions

		public Garage()
			: base("HouseBack", -Room.RoomWidth, -10000f, "Garage")
		{
			var car = new Car();
			car.X = StartX + PixGame.PixelScale * 10;
			car.Y = FloorMid - car.Height;
			AddObject(car);

			var carTrunk = new CarTrunk();
			carTrunk.X = car.X;
			// The trunk shares the car's X and sits one scaled pixel lower. It is drawn at 0.01
			// less depth than the car so it overlays the car body.
			carTrunk.Y = car.Y + PixGame.PixelScale;
			carTrunk.Depth = car.Depth - 0.01f;
			AddObject(carTrunk);
			carTrunk.AddItem(new Tape(), true);

			GarageDoor = new GarageDoor();
			// The door is placed mostly left of StartX, with only 2 scaled pixels inside the room.
			// This puts it on the boundary with the backyard.
			GarageDoor.X = StartX - GarageDoor.Width + PixGame.PixelScale * 2;
			GarageDoor.Y = FloorFront - GarageDoor.Height;
			AddObject(GarageDoor);

			var switchControl = new WallSwitch();
			switchControl.ActionString = "Use Door Control";
			// Each use plays a click and flips the door. That changes HasLeftExit here and
			// Backyard.HasRightExit at the same moment.
			switchControl.SwitchAction = () =>
				{
					PixGame.Instance.PlaySound("Click");
					GarageDoor.Toggle();
				};
			switchControl.X = StartX + PixGame.PixelScale * 55;
			switchControl.Y = FloorBack - PixGame.PixelScale * 10;
			AddObject(switchControl);

			var shelves = new Shelves();
			shelves.X = StartX + PixGame.PixelScale * 65;
			shelves.Y = FloorBack - shelves.Height;
			AddObject(shelves);
			shelves.AddItem(new WireCutters(), true);

			var fridge = new Fridge();
			fridge.X = StartX + PixGame.PixelScale * 90;
			fridge.Y = FloorBack - fridge.Height;
			AddObject(fridge);
			fridge.AddItem(new IngredientItem("Eggs", 9, 5), true);
		}

		public override bool HasObjectLeft(float y)
		{
			// Mirrors Backyard.HasObjectRight: the result is HasLeftExit for every y.
			return HasLeftExit;
		}
		#endregion //Public Functions
	}
}
