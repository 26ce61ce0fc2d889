using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	/// <summary>
	/// The house: built afresh on every Start (Stop clears the rooms), joined as the house of
	/// Quiet Christmas is, with the girl starting home from the bus stop.
	/// </summary>
	public class InGame : AdventureGameState
	{
		public static new InGame Instance
		{
			get { return AdventureGameState.Instance as InGame; }
		}

		public new AlonePlayer Player
		{
			get { return base.Player as AlonePlayer; }
			protected set { base.Player = value; }
		}

		public bool InCredits { get; set; }

		public List<Kitten> Kittens { get; private set; }

		public override void Start()
		{
			base.Start();
			InCredits = false;
			Kittens = new List<Kitten>();
			Player = new AlonePlayer();

			FrontStreet frontStreet = new FrontStreet();
			AddRoom("FrontStreet", frontStreet);
			FrontYard frontYard = new FrontYard();
			AddRoom("FrontYard", frontYard);
			LivingRoom livingRoom = new LivingRoom();
			AddRoom("LivingRoom", livingRoom);
			AddSideDoor(new SideDoor(), frontYard, livingRoom, PixGame.PixelScale * 2, 0);

			Kitchen kitchen = new Kitchen();
			AddRoom("Kitchen", kitchen);
			AddSideDoor(new SideDoor(), livingRoom, kitchen);
			Hallway hallway = new Hallway();
			AddRoom("Hallway", hallway);
			AddDoor(kitchen, new StairsUp(), PixGame.PixelScale * 11, 0, hallway, new StairsDown(), PixGame.PixelScale * 25, 0, "Ladder", "Ladder");
			LaundryRoom laundryRoom = new LaundryRoom();
			AddRoom("LaundryRoom", laundryRoom);
			AddDoor(kitchen, new StairsDown(), PixGame.PixelScale * 40, 0, laundryRoom, new StairsUp(), PixGame.PixelScale * 40, 0, "Ladder", "Ladder");

			Bedroom bedroom = new Bedroom();
			AddRoom("Bedroom", bedroom);
			AddSideDoor(new SideDoor(), bedroom, hallway);
			BedroomParents bedroomParents = new BedroomParents();
			AddRoom("BedroomParents", bedroomParents);
			AddSideDoor(new SideDoor(), hallway, bedroomParents);
			MomMeditating mom = new MomMeditating();
			mom.X = bedroomParents.StartX + PixGame.PixelScale * 86;
			bedroomParents.AddObject(mom, bedroomParents.FloorMid);

			AddRoom("AtticRight", new AtticRight());
			AddRoom("RoofRight", new RoofRight());

			Porch porch = new Porch();
			AddRoom("Porch", porch);
			AddDoorToFlipside(livingRoom, new Door(), PixGame.PixelScale * 100, 0, porch, new Door(), "OpenDoor");
			AddRoom("Backyard", new Backyard());
			WallOutsideBack wallOutsideBack = new WallOutsideBack();
			AddRoom("WallOutsideBack", wallOutsideBack);
			// The parents' window seen from the back of the house.
			wallOutsideBack.Window.OtherDoor = bedroomParents.Window;
			bedroomParents.Window.OtherDoor = wallOutsideBack.Window;
			// The plain wall above the porch, reached up the ladder there.
			AddRoom("WallOutsideFront", new OutsideRoom("HouseBack", 0, -101, "HouseWallFront"));

			Scene.AddObject(Player);
			Player.Room = frontStreet;
			SetRoom(frontStreet);
			Player.X = frontStreet.StartMoveX;
			Player.Y = frontStreet.FloorMid - Player.Height;
			// Mom meditates to her music from the start (its volume needs the current room).
			PhoneDock.Instance.Dock();

			CameraFocusEntity = Player;
			MoveCameraInstantly = true;
			UpdateCamera();
		}

		/// <summary>
		/// Hides the touch buttons and releases the camera; the ending sequence fades out and rolls
		/// the credits.
		/// </summary>
		public void EndGame()
		{
			PixGame.InputManager.ClearPressed();
			if (inputButtonDock != null) inputButtonDock.Visible = false;
			if (menuButton != null) menuButton.Visible = false;

			CameraFocusEntity = null;

			Scene.AddObject(new EndingSequence());
		}
	}
}
