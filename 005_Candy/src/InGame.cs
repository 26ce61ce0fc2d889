/*
 * Sets up and runs one play-through. The constructor registers a particle type and the hidden
 * recorder buttons once. Start either shows the intro (first time only) or rebuilds the world with
 * StartGame and hands control to the player with ReallyStartGame. StartGame resets shared static
 * flags and recreates the recipes, then builds every room and uses the save state to leave out
 * stored or used items and put made or stored ones back. During play, TreatGiver sequences call
 * CheckVisits, which leads to EndGame, while Update and TextWasSaid drive the recorder.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Candy
{
	/// <summary>
	/// Game state for Halloween night: builds the house and the neighbours' yards, runs the intro
	/// and the ending, and holds the voice recorder's buttons.
	/// </summary>
	public class InGame : AdventureGameState
	{
		/// <summary>
		/// Both sequences are created once in the constructor and reused on every start.
		/// </summary>
		IntroSequence introSequence;
		EndingSequence endingSequence;
		/// <summary>
		/// Survives across Start calls on this instance, so only the first Start plays the intro.
		/// </summary>
		bool showedIntro = false;

		/// <summary>Every wardrobe item of this game, so the wardrobe can take back its own.</summary>
		List<WardrobeItem> wardrobeItems = new List<WardrobeItem>();
		/// <summary>
		/// Filled by AddNeighbor and cleared by StartGame, so bells from an earlier game never
		/// count in CheckVisits.
		/// </summary>
		List<CandyDoorbell> doorbells = new List<CandyDoorbell>();

		/// <summary>
		/// Holds two buttons whose ids, "Record" and "PlayRecording", are the names Update checks
		/// with WasClicked.
		/// </summary>
		HorizontalStack recordUI;
		/// <summary>
		/// Set by a Record click and cleared when TextWasSaid keeps a line or HideRecordUI runs.
		/// </summary>
		bool recording;
		/// <summary>
		/// Null means nothing has been recorded yet, which Update's play branch checks.
		/// </summary>
		string recordedText;
		Speaker recordedSpeaker;

		public bool InCredits { get; set; }

		public static new InGame Instance
		{
			// The as cast yields null when the current state is not an InGame, rather than
			// throwing.
			get { return AdventureGameState.Instance as InGame; }
		}

		public new Player Player
		{
			// The as cast yields null if the base player is some other AdventurePlayer type.
			get { return base.Player as Player; }
			protected set { base.Player = value; }
		}

		/// <summary>The pistol one of the trick-or-treaters drops.</summary>
		public WaterPistol WaterPistol { get; private set; }

		public MrPickles Dog { get; private set; }

		public InGame() : base()
		{
			// Wrappers start with an upward (negative) DY, get a random velocity spread, fall
			// under Gravity and fade. Every speed is multiplied by PixelScale so motion matches
			// the pixel size.
			PixelParticleSystem.AddParticleType("CandyWrapper", new SimplePhysicsParticle()
			{
				Duration = 1.5f,
				DurationRand = 0.5f,
				DY = -PixGame.PixelScale * 25,
				VelocityRand = PixGame.PixelScale * 15,
				Gravity = PixGame.PixelScale * 90,
				Fade = true
			});

			recordUI = new HorizontalStack() { HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Top, Visible = false };
			recordUI.Children.Add(new DialogButton("Record", "Record") { HorizontalPadding = PixGame.PixelScale });
			recordUI.Children.Add(new DialogButton("PlayRecording", "Play") { HorizontalPadding = PixGame.PixelScale });
			// Added hidden; ShowRecordUI makes it visible.
			mainDock.Children.Add(recordUI);

			introSequence = new IntroSequence();
			endingSequence = new EndingSequence();
		}

		public override void Start()
		{
			base.Start();
			InCredits = false;
			if (!showedIntro)
			{
				showedIntro = true;
				// The null checks allow these controls to be absent. They are hidden for the
				// intro, and ReallyStartGame shows them again.
				if (inputButtonDock != null) inputButtonDock.Visible = false;
				if (menuButton != null) menuButton.Visible = false;

				PixGame.Instance.AddObject(introSequence);
			}
			else
			{
				// Later starts skip the intro. StartGame must run first because ReallyStartGame
				// looks up the Bedroom room that StartGame builds.
				StartGame();
				ReallyStartGame();
			}
		}

		/// <summary>Registers a wardrobe item: false when it is in the wardrobe or used up.</summary>
		public bool InWorld(WardrobeItem item)
		{
			// Registers the item even when the result is false, so stored items still reach the
			// wardrobe restore in StartGame. An item registered twice appears twice in the list.
			wardrobeItems.Add(item);
			// Either key keeps the item out. For example, once "InWardrobe" plus the item's Name
			// is saved, PutIn and PutAt skip that item.
			return !PixSaveState.HasKey("InWardrobe" + item.Name) && !PixSaveState.HasKey("Removed" + item.Name);
		}

		public void PutIn(ItemContainer container, WardrobeItem item)
		{
			if (InWorld(item))
			{
				container.AddItem(item, true);
			}
		}

		public void PutAt(Room room, WardrobeItem item, int x, float bottomY)
		{
			if (InWorld(item))
			{
				room.AddObject(item, PixGame.PixelScale * x, bottomY);
			}
		}

		CandyRoom AddCandyRoom(string name, int column, float y, bool outside)
		{
			// Rooms with y below -5000 get the house-back image, so the porch at -10000 and the
			// brother's bedroom at -10000 - h do, and rooms at 0, -h or h get the front. x is
			// column times RoomWidth, so column -3 starts three widths left of column 0.
			CandyRoom room = new CandyRoom(y < -5000 ? "HouseBack" : "HouseFront", Room.RoomWidth * column, y, name, outside);
			AddRoom(name, room);
			return room;
		}

		void AddNeighbor(Room yard, TreatGiver neighbor, CandyDoorbell doorbell)
		{
			// The bell sits 45 units in. The neighbour's room-relative x is the bell's world X
			// minus the yard's StartX, so both share a left edge.
			yard.AddObject(doorbell, PixGame.PixelScale * 45, yard.FloorBack);
			yard.AddObject(neighbor, doorbell.X - yard.StartX, yard.FloorBack);
			// The Doorbell setter gives the bell a candy sequence built from this neighbour's
			// steps.
			neighbor.Doorbell = doorbell;
			doorbells.Add(doorbell);
		}

		/// <summary>
		/// Builds the player, her brother, the house and the street, putting each thing where its
		/// description says it is. Called on every start, since Stop clears the rooms.
		/// </summary>
		public void StartGame()
		{
			// Statics and lists are reset first because they outlive a single game. CreateRecipes
			// must come before the restore loops below, which read Recipes.
			wardrobeItems.Clear();
			doorbells.Clear();
			Kid.PistolInWorld = false;
			Mom.TreatusInterruptus = false;
			CandyRoom.OverallLightLevel = 0.5f;
			WardrobeRecipe.CreateRecipes();
			HideRecordUI();
			recordedText = null;
			recordedSpeaker = null;
			int ps = PixGame.PixelScale;
			int h = Room.RoomHeight;

			// Constructing a Brother sets Brother.Instance, which PutOn and ReallyStartGame rely
			// on.
			Player = new Player();
			Brother brother = new Brother();

			// The street, left to right: Mr. Roberts, Ms. Sarah, Mr. Peabody, then our yard.
			Neighbor2FrontYard neighbor2Yard = new Neighbor2FrontYard();
			AddRoom("Neighbor2FrontYard", neighbor2Yard);
			AddNeighbor(neighbor2Yard, new NeighborMan(), new CandyDoorbell("Roberts", "NeighborDoor"));

			CandyRoom neighborYard = AddCandyRoom("NeighborFrontYard", -3, 0, true);
			neighborYard.AddLeftExit();
			neighborYard.AddRightExit();
			AddNeighbor(neighborYard, new NeighborLady(), new CandyDoorbell("Sarah", "NeighborDoor"));
			neighborYard.AddObject(new SimpleObject("YardPumpkin"), ps * 80, neighborYard.FloorMid);
			PutAt(neighborYard, new Saber() { Gravity = 0 }, 82, neighborYard.FloorMid - ps * 4);
			// The bat is also left out once BatOnCar is saved, on top of InWorld's own checks.
			if (!PixSaveState.HasKey("BatOnCar"))
				PutAt(neighborYard, new Bat(), 100, neighborYard.FloorMid);

			CandyRoom peabodyYard = AddCandyRoom("PeabodyFrontYard", -2, 0, true);
			peabodyYard.AddLeftExit();
			peabodyYard.AddRightExit();
			Peabody peabody = new Peabody();
			AddNeighbor(peabodyYard, peabody, new PeabodyDoorbell("Peabody", "NeighborDoor"));
			peabodyYard.AddObject(new FrankenPopup(), ps * 10, peabodyYard.FloorBack);
			ShelvesOutside shelvesOutside = new ShelvesOutside();
			peabodyYard.AddObject(shelvesOutside, ps * 100, peabodyYard.FloorBack);
			PutIn(shelvesOutside, new BlackCape());
			// The dog and its owner point at each other, and Place later reads the owner's Room.
			Dog = new MrPickles() { Peabody = peabody };
			peabody.Dog = Dog;

			FrontYard frontYard = new FrontYard();
			AddRoom("FrontYard", frontYard);
			LivingRoom livingRoom = new LivingRoom();
			AddRoom("LivingRoom", livingRoom);
			AddSideDoor(new SideDoor(), frontYard, livingRoom, ps * 2, 0);
			// The windows are linked both ways, each naming the other as OtherDoor.
			frontYard.Window.OtherDoor = livingRoom.Window;
			livingRoom.Window.OtherDoor = frontYard.Window;

			CandyRoom kitchen = AddCandyRoom("Kitchen", 1, 0, false);
			AddSideDoor(new SideDoor(), livingRoom, kitchen);
			Table table = new Table();
			kitchen.AddObject(table, ps * 24, kitchen.FloorMid);
			Pumpkin pumpkin = new Pumpkin();
			// The pumpkin goes on the living room's end table if PumpkinOnTable is saved, and on
			// the kitchen table otherwise.
			if (PixSaveState.HasKey("PumpkinOnTable"))
				livingRoom.EndTable.AddItem(pumpkin, true);
			else
				table.AddItem(pumpkin, true);
			SimpleObject shelf = new SimpleObject("KitchenShelf");
			kitchen.AddObject(shelf, ps * 50, kitchen.StartY + ps * 23);
			kitchen.AddObject(new JarRice(), ps * 53, shelf.Y + ps);
			kitchen.AddObject(new JarFlour(), ps * 63, shelf.Y + ps);
			kitchen.AddObject(new JarSugar(), ps * 73, shelf.Y + ps);
			Fridge fridge = new Fridge();
			kitchen.AddObject(fridge, Room.RoomWidth - fridge.Width - ps * 8, kitchen.FloorBack);
			PutIn(fridge, new PopcornBall());
			Oven oven = new Oven();
			// Appliances are placed right to left, each x taken from its right-hand neighbour. The
			// oven's room-relative x is fridge.X - kitchen.StartX - oven.Width - ps: with the
			// fridge at 300 and a 40-wide oven that gives 260 - ps, leaving a one-unit gap. The
			// sink repeats this against the oven.
			kitchen.AddObject(oven, fridge.X - kitchen.StartX - oven.Width - ps, kitchen.FloorBack);
			Sink sink = new Sink();
			kitchen.AddObject(sink, oven.X - kitchen.StartX - sink.Width - ps, kitchen.FloorBack);
			Cupboard kitchenCupboard = new Cupboard();
			kitchen.AddObject(kitchenCupboard, ps * 62, kitchen.FloorBack);
			PutIn(kitchenCupboard, new SerratedKnife());

			CandyRoom hallway = AddCandyRoom("Hallway", 1, -h, false);
			AddDoor(kitchen, new StairsUp(), ps * 11, 0, hallway, new StairsDown(), ps * 25, 0, "Ladder", "Ladder");
			hallway.AddObject(new KittyBed(), ps * 80, hallway.FloorMid);
			if (!PixSaveState.HasKey("SpiderOnCar"))
				PutAt(hallway, new Spider(), 60, hallway.FloorMid);

			CandyRoom diningRoom = AddCandyRoom("DiningRoom", 2, 0, false);
			AddSideDoor(new SideDoor(), kitchen, diningRoom);
			diningRoom.AddObject(new GrandfatherClock(), ps * 10, diningRoom.FloorMid);
			DiningTable diningTable = new DiningTable();
			diningRoom.AddObject(diningTable, ps * 35, diningRoom.FloorMid);
			PutIn(diningTable, new TinFoil());
			Cupboard diningCupboard = new Cupboard();
			diningRoom.AddObject(diningCupboard, ps * 85, diningRoom.FloorMid);
			PutIn(diningCupboard, new Scissors());

			CandyRoom bedroom = AddCandyRoom("Bedroom", 0, -h, false);
			bedroom.PlayerSayText = "It's Halloween! We need\ncostumes to go trick-or-treating.";
			AddSideDoor(new SideDoor(), bedroom, hallway);
			bedroom.AddObject(new Bed(), ps * 10, bedroom.FloorMid);
			Wardrobe wardrobe = new Wardrobe();
			bedroom.AddObject(wardrobe, ps * 45, bedroom.FloorBack);
			Dresser dresser = new Dresser();
			bedroom.AddObject(dresser, ps * 75, bedroom.FloorBack);
			PutIn(dresser, new BlackUnitard());
			PutAt(bedroom, new SantaHat(), 100, bedroom.FloorMid);

			CandyRoom bedroomParents = AddCandyRoom("BedroomParents", 2, -h, false);
			AddSideDoor(new SideDoor(), hallway, bedroomParents);
			Cupboard parentsCupboard = new Cupboard();
			bedroomParents.AddObject(parentsCupboard, ps * 50, bedroomParents.FloorBack);
			PutIn(parentsCupboard, new MasqueradeMask());
			Dresser parentsDresser = new Dresser();
			bedroomParents.AddObject(parentsDresser, ps * 70, bedroomParents.FloorBack);
			PutIn(parentsDresser, new VoiceRecorder());
			PutAt(bedroomParents, new RedSash() { Gravity = 0 }, 20, bedroomParents.FloorBack - ps * 8);
			PutAt(bedroomParents, new BlackCoat() { Gravity = 0 }, 32, bedroomParents.FloorBack - ps * 6);
			BedParents bedParents = new BedParents();
			bedroomParents.AddObject(bedParents, Room.RoomWidth - bedParents.Width - ps * 10, bedroomParents.FloorMid);

			CandyRoom backRoomFront = AddCandyRoom("BackRoomFront", 3, 0, false);
			// Walking stops at 55 units, just short of the window centred at 56 units.
			backRoomFront.EndMoveX = backRoomFront.StartX + ps * 55;
			AddSideDoor(new SideDoor(), diningRoom, backRoomFront);
			// The window in the back room's wall is the only way to the yard behind it.
			SideWindow sideWindow = new SideWindow();
			backRoomFront.AddObject(sideWindow, ps * 56 - sideWindow.Width / 2, backRoomFront.FloorMid);
			// This yard starts 57 units into column 3, just right of the window, rather than on a
			// room boundary.
			AddRoom("BackerYardFront", new CandyRoom("HouseFront", Room.RoomWidth * 3 + ps * 57, 0, "BackerYardFront", true));

			CandyRoom basement = AddCandyRoom("BackRoomBasement", 3, h, false);
			basement.AddLeftExit();
			basement.EndMoveX = basement.StartX + ps * 55;
			AddDoor(backRoomFront, new StairsDown(), ps * 30, 0, basement, new StairsUp(), ps * 10, 0, "Ladder", "Ladder");
			PutAt(basement, new BigBox(), 25, basement.FloorMid);
			PutAt(basement, new SmallBox(), 42, basement.FloorMid);

			CandyRoom laundryRoom = AddCandyRoom("LaundryRoom", 2, h, false);
			AddSideDoor(new SideDoor(), laundryRoom, basement);
			laundryRoom.StartMoveX += ps * 10;
			laundryRoom.AddObject(new Furnace(), ps * 20, laundryRoom.FloorFront);
			WashingMachine washer = new WashingMachine();
			laundryRoom.AddObject(washer, ps * 60, laundryRoom.FloorMid);
			PutIn(washer, new WhiteSheet());
			ClothesDryer dryer = new ClothesDryer();
			laundryRoom.AddObject(dryer, ps * 85, laundryRoom.FloorMid);
			PutIn(dryer, new Bandana());

			// The back of the house.
			CandyRoom porch = AddCandyRoom("Porch", 0, -10000f, true);
			// The porch is reached through a door 100 units into the living room.
			AddDoorToFlipside(livingRoom, new Door(), ps * 100, 0, porch, new Door(), "OpenDoor");
			OutsideWindow porchWindow = new OutsideWindow();
			porch.AddObject(porchWindow, Room.RoomWidth - porchWindow.Width - ps * 15, porch.StartY + ps * 22 + porchWindow.Height);

			Garage garage = new Garage();
			AddRoom("Garage", garage);
			AddSideDoor(new SideDoor(), garage, porch);
			Shelves shelves = new Shelves();
			garage.AddObject(shelves, ps * 65, garage.FloorBack);
			PutIn(shelves, new BlackPaint());
			Shelves shelves2 = new Shelves();
			garage.AddObject(shelves2, ps * 88, garage.FloorBack);
			PutIn(shelves2, new XMasLights());
			PutAt(garage, new Broom(), 50, garage.FloorMid);
			PutAt(garage, new CrowBar(), 75, garage.FloorMid);
			PutAt(garage, new ScrewDriver(), 82, garage.FloorMid);
			PutAt(garage, new UtilityBelt(), 110, garage.FloorMid);

			Backyard backyard = new Backyard();
			AddRoom("Backyard", backyard);
			backyard.AddObject(new SimpleObject("Tree"), ps * 55, backyard.FloorBack);
			backyard.AddObject(new Trapdoor(), ps * 90, backyard.FloorMid);

			CandyRoom bedroomBrother = AddCandyRoom("BedroomBrother", -1, -10000 - h, false);
			AddDoorToFlipside(hallway, new Door(), ps * 45, 0, bedroomBrother, new Door(), "OpenDoor");
			BrotherBed brotherBed = new BrotherBed();
			bedroomBrother.AddObject(brotherBed, ps * 10, bedroomBrother.FloorMid);
			// Under the bed.
			PutAt(bedroomBrother, new Belt() { Depth = brotherBed.Depth + 0.01f }, 16, bedroomBrother.FloorMid);
			PutAt(bedroomBrother, new RCCarAsItem(), 60, bedroomBrother.FloorMid);
			Cupboard brotherCupboard = new Cupboard();
			bedroomBrother.AddObject(brotherCupboard, ps * 100, bedroomBrother.FloorBack);
			PutIn(brotherCupboard, new EyePatch());

			// The brother starts on his bedroom floor, 40 units in. He is added to the scene here,
			// while the player is added only in ReallyStartGame.
			brother.Room = bedroomBrother;
			brother.X = bedroomBrother.StartX + ps * 40;
			brother.Y = bedroomBrother.FloorMid - brother.Height;
			Scene.AddObject(brother);

			// Must come after the Backyard and the neighbour's yard exist, since Place puts the
			// dog in one of them.
			Dog.Place();

			WaterPistol = new WaterPistol();
			// The pistol is only registered, not placed; the result is ignored, so it can still be
			// restored to the wardrobe below.
			InWorld(WaterPistol);
			// A made item taken out of the wardrobe and not used up is in her room again.
			List<string> restored = new List<string>();
			foreach (WardrobeRecipe recipe in WardrobeRecipe.Recipes)
			{
				WardrobeItem made = recipe.ProducedItem;
				// InWorld runs before the Created check, so every produced item gets registered
				// for the wardrobe loop. The restored list stops a second instance with the same
				// name, such as the second MetalicBoxWithEyes recipe's, from also being placed.
				if (made != null && InWorld(made) && PixSaveState.HasKey("Created" + made.Name) && !restored.Contains(made.Name))
				{
					restored.Add(made.Name);
					bedroom.AddObject(made, ps * 50, bedroom.FloorMid);
				}
			}
			// Whatever was in the wardrobe is there again.
			foreach (WardrobeItem item in wardrobeItems)
			{
				// Runs over every registered item, duplicates included. The restored list keeps
				// each name to one entry.
				if (PixSaveState.HasKey("InWardrobe" + item.Name) && !restored.Contains(item.Name))
				{
					restored.Add(item.Name);
					Wardrobe.WardrobeUI.AddItem(item);
				}
			}

			// The front yard stays the current room until ReallyStartGame switches to the bedroom.
			SetRoom(GetRoom("FrontYard"));
		}

		/// <summary>Ends the intro: the player starts in her room.</summary>
		public void ReallyStartGame()
		{
			FadeIn(1);
			Scene.RemoveObject(introSequence);
			Scene.CameraDX = 0;

			Scene.AddObject(Player);

			if (inputButtonDock != null) inputButtonDock.Visible = true;
			if (menuButton != null) menuButton.Visible = true;

			Player.Room = GetRoom("Bedroom");
			SetRoom(Player.Room);
			// She stands 85 units into her bedroom, with her feet on its middle floor line.
			Player.X = CurrentRoom.StartX + PixGame.PixelScale * 85;
			Player.Y = CurrentRoom.FloorMid - Player.Height;

			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;

			CameraFocusEntity = Player;
			// The camera jumps straight to her instead of moving from the previous room.
			MoveCameraInstantly = true;
			UpdateCamera();

			// Her brother tags along.
			Brother.Instance.StartFindObject(Player);
		}

		/// <summary>Once every door has given all it will, the two go home to eat.</summary>
		public void CheckVisits()
		{
			// True only when each bell in the list has a count of exactly 3. TreatGiver.CandyGiven
			// calls this after every visit, and EndGame is passed as the callback of the closing
			// line.
			if (doorbells.TrueForAll(d => d.NumVisits == 3))
			{
				Player.SayText("That's all the candy on\nthe street! Let's go home\nand eat it!", 4f, true, EndGame);
			}
		}

		public void EndGame()
		{
			// Pressed input is cleared, the buttons are hidden, the camera is released and the
			// player is frozen before the ending sequence is added.
			PixGame.InputManager.ClearPressed();
			if (inputButtonDock != null) inputButtonDock.Visible = false;
			if (menuButton != null) menuButton.Visible = false;

			CameraFocusEntity = null;
			Player.Freeze();

			Scene.AddObject(endingSequence);
		}

		public void ShowRecordUI()
		{
			recordUI.Visible = true;
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public void HideRecordUI()
		{
			recordUI.Visible = false;
			// Hiding also cancels any pending recording.
			recording = false;
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		/// <summary>While recording, the next line someone within earshot finishes is kept.</summary>
		public override void TextWasSaid(Speaker speaker, string text)
		{
			base.TextWasSaid(speaker, text);

			// The player's own lines and speakers whose CanSpeak is false are skipped. The first
			// other line ends recording and replaces any earlier one.
			if (recording && speaker != Player && speaker.CanSpeak())
			{
				recording = false;
				recordedText = text;
				recordedSpeaker = speaker;
				PixGame.Instance.PlaySound("Click");
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (recordUI.Visible)
			{
				if (PixGame.InputManager.WasClicked("Record"))
				{
					// Record only arms the capture; the line itself arrives later through
					// TextWasSaid.
					recording = true;
					Player.SayText("Recording...", 2f);
				}
				else if (PixGame.InputManager.WasClicked("PlayRecording"))
				{
					if (recordedText == null)
					{
						Player.SayText("I haven't recorded\nanything yet.", 2f);
					}
					else
					{
						Player.SayText("\"" + recordedText + "\"", 3f);
						// The dog reacts only in the player's room. HearRecording changes anything
						// only when the speaker is a Peabody and the search is on.
						if (Dog.Room == Player.Room)
						{
							Dog.HearRecording(recordedSpeaker);
						}
					}
				}
			}
		}
	}
}
