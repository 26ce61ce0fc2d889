using System.Collections.Generic;
using AdventureLib;
using PixelEngine;

namespace Candy
{
	/// <summary>
	/// A room of the street: inside the lights are on; outside it is as light as the evening.
	/// </summary>
	public class CandyRoom : Room
	{
		/// <summary>How light it is outside, 0 to 1.</summary>
		public static float OverallLightLevel { get; set; }

		bool outside;
		float lightLevel = 1f;

		public float LightLevel
		{
			get { return outside ? OverallLightLevel : lightLevel; }
			set { lightLevel = value; }
		}

		public override PixColor LightColor
		{
			get { return new PixColor(LightLevel, LightLevel, LightLevel, 1f); }
		}

		public CandyRoom(string zone, float startX, float startY, string backdropName, bool outside)
			: base(zone, startX, startY, backdropName)
		{
			this.outside = outside;
			BackgroundColor = outside ? new PixColor(20, 12, 40) : new PixColor(24, 87, 104);
		}
	}

	/// <summary>
	/// Our front yard: Mom hands out candy at the door, and once the carved pumpkin sits on the
	/// end table, trick-or-treaters come by.
	/// </summary>
	public class FrontYard : CandyRoom
	{
		public Mom Mom { get; private set; }

		public OutsideWindow Window { get; private set; }

		float secondsToKid = 2f;
		Kid kid;

		public FrontYard()
			: base("HouseFront", -Room.RoomWidth, 0, "FrontYard", true)
		{
			AddLeftExit();
			PlayerSayText = "Mom is handing out candy.\nWe need costumes to get our own!";

			Window = new OutsideWindow();
			Window.X = EndX - Window.Width - PixGame.PixelScale * 30;
			Window.Y = StartY + PixGame.PixelScale * 22;
			Window.DoorEntityYOffset = FloorMid - Window.BoundingBox.Bottom;
			AddObject(Window);

			HangingBand band = new HangingBand();
			AddObject(band, PixGame.PixelScale * 106, FloorMid - PixGame.PixelScale * 22 + band.Height);

			Mom = new Mom();
			Mom.Name = "Mom";
			Mom.LookAtString = "Mom loves handing out\ncandy to the kids.";
			Mom.Behavior = EActorBehavior.Custom;
			AddObject(Mom, PixGame.PixelScale * 112, FloorMid);
			Mom.Animation.PlaySequence("Stand");
		}

		/// <summary>A trick-or-treater comes every 15 seconds, one at a time.</summary>
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (!PixSaveState.HasKey("PumpkinOnTable") || RoomObjects.Contains(kid))
				return;

			secondsToKid -= secondsElapsed;
			if (secondsToKid < 0)
			{
				secondsToKid = 15f;
				kid = new Kid(Mom);
				AddObject(kid, -kid.Width, FloorMid);
			}
		}
	}

	public class LivingRoom : CandyRoom
	{
		public EndTable EndTable { get; private set; }

		public InsideWindow Window { get; private set; }

		public LivingRoom()
			: base("HouseFront", 0, 0, "LivingRoom", false)
		{
			Window = new InsideWindow();
			Window.X = StartX + PixGame.PixelScale * 15;
			Window.Y = StartY + PixGame.PixelScale * 22;
			Window.DoorEntityYOffset = FloorMid - Window.BoundingBox.Bottom;
			AddObject(Window);

			EndTable = new EndTable();
			AddObject(EndTable, PixGame.PixelScale * 40, FloorMid);

			PaintingFamily painting = new PaintingFamily();
			painting.Name = "Painting";
			AddObject(painting, PixGame.PixelScale * 60, FloorBack - PixGame.PixelScale * 20);

			Chair chair = new Chair();
			AddObject(chair, PixGame.PixelScale * 85, FloorMid);
			InGame.Instance.PutIn(chair, new FishingMag());
		}
	}

	/// <summary>The garage door must be open to go out to the back yard.</summary>
	public class Garage : CandyRoom
	{
		public GarageDoor GarageDoor { get; private set; }

		public override bool HasLeftExit
		{
			get { return AdventureGameState.Instance.Player.BoundingBox.Bottom > FloorBack && GarageDoor.Open; }
		}

		public override bool HasRightExit
		{
			get { return AdventureGameState.Instance.Player.BoundingBox.Bottom > FloorBack; }
		}

		public Garage()
			: base("HouseBack", -Room.RoomWidth, -10000f, "Garage", false)
		{
			Car car = new Car();
			AddObject(car, PixGame.PixelScale * 10, FloorMid);

			GarageDoor = new GarageDoor();
			AddObject(GarageDoor, -GarageDoor.Width + PixGame.PixelScale * 2, FloorFront);

			WallSwitch switchControl = new WallSwitch();
			switchControl.ActionString = "Use Door Control";
			switchControl.SwitchAction = () =>
			{
				PixGame.Instance.PlaySound("Click");
				GarageDoor.Toggle();
			};
			AddObject(switchControl, PixGame.PixelScale * 55, FloorBack - PixGame.PixelScale * 7);
		}

		public override bool HasObjectLeft(float y)
		{
			return HasLeftExit;
		}
	}

	public class Backyard : CandyRoom
	{
		public override bool HasRightExit
		{
			get { return ((Garage)AdventureGameState.Instance.GetRoom("Garage")).GarageDoor.Open; }
		}

		public Backyard()
			: base("HouseBack", -Room.RoomWidth * 2, -10000f, "Backyard", true)
		{
		}

		public override bool HasObjectRight(float y)
		{
			return HasRightExit;
		}
	}

	/// <summary>
	/// Mr. Roberts' yard: crows sit on his scarecrow, whose cowboy hat is out of reach from the
	/// ground; his gate carries a sign.
	/// </summary>
	public class Neighbor2FrontYard : CandyRoom
	{
		List<Crow> crows = new List<Crow>();

		public Neighbor2FrontYard()
			: base("HouseFront", -Room.RoomWidth * 4, 0, "Neighbor2FrontYard", true)
		{
			AddRightExit();

			SimpleItemContainer scarecrow = new SimpleItemContainer("Scarecrow");
			scarecrow.Name = "Scarecrow";
			scarecrow.LookAtString = "Mr. Scarecrow. The crows\nlike to sit on him.";
			// The hat sits on his head, out of reach from the ground.
			scarecrow.ItemYOffset = PixGame.PixelScale * 8;
			scarecrow.AcceptsItems = false;
			scarecrow.Depth = 0.6f;
			AddObject(scarecrow, PixGame.PixelScale * 20, FloorBack);
			InGame.Instance.PutIn(scarecrow, new CowboyHat());
			for (int i = 0; i < 3; i++)
			{
				Crow crow = new Crow();
				crows.Add(crow);
				// On the scarecrow's arms and head.
				AddObject(crow, PixGame.PixelScale * (17 + i * 6), scarecrow.Y + PixGame.PixelScale * (i == 1 ? 1 : 8));
			}

			SimpleItemContainer gate = new SimpleItemContainer("Gate");
			gate.Name = "Gate";
			gate.AcceptsItems = false;
			gate.Depth = 0.6f;
			AddObject(gate, PixGame.PixelScale * 100, FloorBack);
			NoTrespassingSign sign = new NoTrespassingSign();
			gate.ItemYOffset = sign.Height + PixGame.PixelScale * 4;
			InGame.Instance.PutIn(gate, sign);

			AddObject(new SturdyHayBale(), PixGame.PixelScale * 60, FloorMid);
		}

		/// <summary>The crows fly down to peck at the popcorn, and stay there.</summary>
		public void AttractCrows(PopcornBall popcornBall)
		{
			PixGame.Instance.PlaySound("Crow");
			for (int i = 0; i < crows.Count; i++)
			{
				crows[i].FlyTo(popcornBall.MidX + PixGame.PixelScale * (i * 4 - 4), FloorMid);
			}
		}
	}

	public class Crow : RoomObject
	{
		float targetX, targetY;
		bool flying;

		public Crow()
		{
			Animation = new PixAnimation("Crow");
			Animation.AddSequence("Perch", new int[] { 0 }, 0f, false);
			Animation.AddSequence("FlyLeft", new int[] { 1, 2 }, 6f, true);
			Animation.AddMirroredSequence("FlyRight", "FlyLeft");
			Animation.AddSequence("Peck", new int[] { 0, 3 }, 3f, true);
			Depth = 0.2f;
		}

		public void FlyTo(float x, float floor)
		{
			targetX = x;
			targetY = floor - Height;
			flying = true;
			Animation.PlaySequence(targetX < X ? "FlyLeft" : "FlyRight");
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (flying)
			{
				float dx = targetX - X, dy = targetY - Y;
				float distance = (float)System.Math.Sqrt(dx * dx + dy * dy);
				float step = PixGame.PixelScale * 40 * secondsElapsed;
				if (distance <= step)
				{
					X = targetX;
					Y = targetY;
					flying = false;
					Animation.PlaySequence("Peck");
				}
				else
				{
					X += dx / distance * step;
					Y += dy / distance * step;
				}
			}
		}
	}

	/// <summary>
	/// A rubber band hanging from the porch roof: a rubber spider or bat hung on it bounces when
	/// pulled, and scares whoever stands under it.
	/// </summary>
	public class HangingBand : ItemContainer
	{
		public float EquilibriumLength { get; set; }

		public HangingBand()
		{
			Image = PixGame.Instance.GetImage("HangingBand");
			Name = "Rubber Band";
			LookAtString = "A rubber band hangs\nfrom the porch roof.";
			Open = true;
			MaxItemWidth = PixGame.PixelScale * 10;
			EquilibriumLength = PixGame.PixelScale * 14;
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is HangableItem && base.CanItemInteract(item);
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Hang " + item.ShortName + " on Band";
		}

		protected override void PlaceItem()
		{
			base.PlaceItem();
			(Item as HangableItem).Hang(this);
			Item.MidX = MidX;
			Item.MidY = Y + EquilibriumLength;
		}

		public override bool RemoveItem(InventoryItem item, bool force)
		{
			(Item as HangableItem).UnHang();
			return base.RemoveItem(item, force);
		}

		/// <summary>The band pulls the item back to its rest length; a fast bounce scares.</summary>
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (Item == null || Item.Scene == null)
				return;

			float stretch = Item.MidY - (Y + EquilibriumLength);
			Item.DY = (Item.DY - stretch * 150f * secondsElapsed) * 0.97f;
			Item.Animation.PlaySequence(stretch < 0 ? "Up" : "Down");

			if (System.Math.Abs(Item.DY) > PixGame.PixelScale * 10)
			{
				foreach (PixObject obj in Scene.Objects)
				{
					RoomObject scarable = obj as RoomObject;
					if (scarable is IScarableEntity && scarable.Room == Room && System.Math.Abs(scarable.MidX - Item.MidX) < PixGame.PixelScale * 12)
					{
						(scarable as IScarableEntity).Scare(Item);
					}
				}
			}
		}
	}

	/// <summary>
	/// A trick-or-treater: walks up to our door, gets candy from Mom and leaves. One of them drops
	/// a water pistol. A scare sends them running.
	/// </summary>
	public class Kid : Speaker, IScarableEntity
	{
		/// <summary>The water pistol is out in the world (dropped, or taken out of the wardrobe).</summary>
		public static bool PistolInWorld { get; set; }

		Mom mom;
		float waitSeconds = -1f;
		bool leaving;
		float speed = PixGame.PixelScale * 25;

		public Kid(Mom mom)
		{
			this.mom = mom;
			Animation = new PixAnimation("Kid");
			Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 4f, true);
			Animation.AddMirroredSequence("WalkRight", "WalkLeft");
			Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
			Animation.PlaySequence("WalkRight");
			Name = "Trick-or-Treater";
			LookAtString = "Another trick-or-treater.";
			Depth = 0.25f;
			DX = speed;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// A decorated remote controlled car is scary.
			foreach (PixObject obj in Scene.Objects)
			{
				RCCar car = obj as RCCar;
				if (car != null && car.Room == Room && car.Name != "Remote Controlled Car" && System.Math.Abs(car.MidX - MidX) < PixGame.PixelScale * 10)
				{
					Scare(car);
					break;
				}
			}

			if (!leaving && waitSeconds < 0 && BoundingBox.Right >= mom.X - PixGame.PixelScale * 2)
			{
				DX = 0;
				Animation.PlaySequence("Stand");
				SayText("Trick or treat!", 2f);
				mom.Animation.PlaySequence("GiveCandy");
				mom.SayText("Happy Halloween!\nHere you go.", 3f);
				waitSeconds = 3f;
			}
			else if (waitSeconds > 0)
			{
				waitSeconds -= secondsElapsed;
				if (waitSeconds <= 0)
				{
					SayText("Thank you!", 2f);
					mom.Animation.PlaySequence("Stand");
					Leave(speed);
					if (!PistolInWorld && !PixSaveState.HasKey("InWardrobeWater Pistol") && !PixSaveState.HasKey("RemovedWater Pistol"))
					{
						PistolInWorld = true;
						InGame.Instance.WaterPistol.Drop(this, false);
					}
				}
			}
			else if (leaving && BoundingBox.Right < Room.StartX)
			{
				Room.RemoveObject(this);
			}
		}

		void Leave(float speed)
		{
			leaving = true;
			waitSeconds = 0;
			DX = -speed;
			Animation.PlaySequence("WalkLeft");
		}

		public void Scare(RoomObject scaringEntity)
		{
			if (leaving && DX < -speed)
				return;

			PlaySound("Scream");
			SayText("AAAAAAH!", 2f);
			// Scared away before the candy was handed over: Mom is not amused.
			if (waitSeconds > 0)
			{
				Mom.TreatusInterruptus = true;
				mom.Animation.PlaySequence("Stand");
				mom.SayText("Hey! No scaring the\ntrick-or-treaters!", 3f);
			}
			Leave(speed * 3);
		}
	}
}
