using PixelEngine;
using AdventureLib;
using Trapdoor = AloneXmas.Trapdoor;

namespace Alone
{
	/// <summary>
	/// A room of the house, placed by grid cell: column and row count whole rooms.
	/// </summary>
	public class AloneRoom : Room
	{
		/// <summary>
		/// Daylight outside, 0 to 1: it tints the sky in the windows.
		/// </summary>
		public static float OverallLightLevel = 1;

		public AloneRoom(string zone, int column, int row, string backdropName)
			: base(zone, column * Room.RoomWidth, row * Room.RoomHeight, backdropName)
		{
			BackgroundColor = new PixColor(24, 87, 104);
		}
	}

	public class InsideRoom : AloneRoom
	{
		public InsideRoom(string zone, int column, int row, string backdropName)
			: base(zone, column, row, backdropName)
		{
		}
	}

	public class OutsideRoom : AloneRoom
	{
		public OutsideRoom(string zone, int column, int row, string backdropName)
			: base(zone, column, row, backdropName)
		{
		}
	}

	/// <summary>
	/// Dad watches TV here; the lamp stands by the wall.
	/// </summary>
	public class LivingRoom : InsideRoom
	{
		public LivingRoom() : base("HouseFront", 0, 0, "LivingRoom")
		{
			PlayerSayText = "Dad has the TV\non again...";

			TV tv = new TV();
			tv.X = StartX + PixGame.PixelScale * 20;
			tv.Y = FloorMid - tv.Height;
			AddObject(tv);

			SimpleObject chair = new SimpleObject("LayZBoy");
			chair.X = StartX + PixGame.PixelScale * 45;
			chair.Y = FloorMid - chair.Height;
			AddObject(chair);

			Dad dad = new Dad();
			dad.X = chair.X + PixGame.PixelScale * 2;
			dad.Y = FloorMid - dad.Height;
			dad.Depth = chair.Depth - 0.01f;
			AddObject(dad);
			tv.Dad = dad;

			Lamp lamp = new Lamp();
			lamp.X = StartX + PixGame.PixelScale * 75;
			AddObject(lamp, FloorMid);
		}
	}

	public class Kitchen : InsideRoom
	{
		public Kitchen() : base("HouseFront", 1, 0, "Kitchen")
		{
			Fridge fridge = new Fridge();
			fridge.X = EndX - fridge.Width - PixGame.PixelScale * 8;
			fridge.Y = FloorBack - fridge.Height;
			AddObject(fridge);

			Yarn yarn = new Yarn();
			yarn.X = StartX + PixGame.PixelScale * 70;
			AddObject(yarn, FloorMid);
		}
	}

	/// <summary>
	/// Upstairs, under the attic's trapdoor; the kittens play here.
	/// </summary>
	public class Hallway : InsideRoom
	{
		public Hallway() : base("HouseFront", 1, -1, "Hallway")
		{
			for (int i = 0; i < 3; i++)
			{
				Kitten kitten = new Kitten();
				kitten.X = StartX + PixGame.PixelScale * (85 + i * 8);
				AddObject(kitten, FloorMid);
				InGame.Instance.Kittens.Add(kitten);
			}
		}

		/// <summary>
		/// The ladder can only stand up under the trapdoor; anywhere else it hits the ceiling.
		/// </summary>
		public bool CanExtendLadder(Ladder ladder)
		{
			RoomObject trapdoor = (InGame.Instance.GetRoom("AtticRight") as AtticRight).Trapdoor;
			return ladder.MidX >= trapdoor.X && ladder.MidX < trapdoor.BoundingBox.Right;
		}
	}

	/// <summary>
	/// The girl's room: her bed, and her pyjamas on the floor.
	/// </summary>
	public class Bedroom : InsideRoom
	{
		public Bedroom() : base("HouseFront", 0, -1, "Bedroom")
		{
			Bed bed = new Bed();
			bed.X = StartX + PixGame.PixelScale * 10;
			bed.Y = FloorMid - bed.Height;
			AddObject(bed);

			Pyjamas pyjamas = new Pyjamas();
			pyjamas.X = StartX + PixGame.PixelScale * 45;
			AddObject(pyjamas, FloorMid);
		}
	}

	/// <summary>
	/// Above the hallway: reached up the ladder through the trapdoor, dark until a lamp is lit in
	/// it.
	/// </summary>
	public class AtticRight : InsideRoom
	{
		bool lit, trapdoorOpen;

		public RoomObject Trapdoor { get; private set; }

		public AtticRight() : base("HouseFront", 1, -2, "AtticRight")
		{
			Trapdoor = new Trapdoor();
			Trapdoor.X = StartX + PixGame.PixelScale * 60;
			AddObject(Trapdoor, EndY);

			Slippers slippers = new Slippers();
			slippers.X = StartX + PixGame.PixelScale * 30;
			AddObject(slippers, FloorMid);

			// The window in the right wall opens onto the roof.
			SideWindow window = new SideWindow();
			window.X = EndX - window.Width / 2;
			window.Y = FloorMid - window.Height;
			AddObject(window);

			SwitchLight(false);
		}

		public void OpenTrapdoor()
		{
			trapdoorOpen = true;
			Trapdoor.Animation.PlaySequence("Open");
		}

		/// <summary>The trapdoor shows closed whenever it is added, so once opened it is opened again.</summary>
		public override void AddedToGame()
		{
			base.AddedToGame();
			if (trapdoorOpen)
			{
				OpenTrapdoor();
			}
		}

		/// <summary>
		/// In the dark nothing lying here can be seen or taken, except a lamp.
		/// </summary>
		public void SwitchLight(bool on)
		{
			lit = on;
			LightColor = on ? PixColor.White : new PixColor(40, 40, 60);
			foreach (RoomObject roomObject in RoomObjects)
			{
				if (roomObject is InventoryItem && !(roomObject is Lamp))
				{
					roomObject.Visible = on;
					roomObject.CollisionEnabled = on;
				}
			}
		}

		public override void Start()
		{
			base.Start();
			if (!lit && AdventureGameState.Instance.Player.Room == this)
			{
				AdventureGameState.Instance.Player.SayText("It's too dark to\nsee anything up here.");
			}
		}
	}

	/// <summary>
	/// The roof outside the attic's window; the RC car ended up here.
	/// </summary>
	public class RoofRight : OutsideRoom
	{
		public RoofRight() : base("HouseFront", 2, -2, "RoofRight")
		{
			RCCarAsItem car = new RCCarAsItem();
			car.X = StartX + PixGame.PixelScale * 40;
			AddObject(car, FloorMid);
		}
	}

	/// <summary>
	/// Behind the living room; Mom's raincoat hangs by the door.
	/// </summary>
	public class Porch : OutsideRoom
	{
		public Porch() : base("HouseBack", 0, -100, "Porch")
		{
			AddLeftExit();

			ItemContainer coatRack = new SimpleItemContainer("CoatRack");
			coatRack.X = StartX + PixGame.PixelScale * 40;
			coatRack.Y = FloorBack - coatRack.Height;
			coatRack.ItemYOffset = PixGame.PixelScale * 16;
			AddObject(coatRack);
			coatRack.AddItem(new RainCoat(), true);
		}
	}

	public class Backyard : OutsideRoom
	{
		public Backyard() : base("HouseBack", -1, -100, "Backyard")
		{
			AddRightExit();

			Ladder ladder = new Ladder();
			ladder.X = StartX + PixGame.PixelScale * 50;
			ladder.FloorLevel = FloorMid;
			AddObject(ladder, ladder.FloorLevel);
		}
	}

	/// <summary>
	/// The back wall above the backyard, reached from the top of the ladder: the parents' window
	/// is in it.
	/// </summary>
	public class WallOutsideBack : OutsideRoom
	{
		public OutsideWindow Window { get; private set; }

		public WallOutsideBack() : base("HouseBack", -1, -101, "HouseWallBack")
		{
			Window = new OutsideWindow();
			Window.X = EndX - Window.Width - PixGame.PixelScale * 25;
			Window.Y = StartY + PixGame.PixelScale * 23;
			Window.DoorEntityYOffset = PixGame.PixelScale * 4;
			AddObject(Window);
		}
	}
}
