/*
 * Plays Candy, Please! from the collection's menu using key presses and direct setup, then checks
 * prompts, images, sounds, save-state keys and object state. Start goes through the menu and
 * intro. At places the girl on an object of an exact type in a named room. Hold puts an item in
 * her hand, so most tests go straight to a puzzle without walking or fetching. Progress such as
 * costumes made, visit counts and placed items is kept in PixSaveState keys, which the tests set
 * directly. Wardrobe contents also survive a trip to the main menu. Combine and LeaveAndComeBack
 * are the shared steps of the wardrobe tests.
 */
using System.Linq;
using AdventureLib;
using Candy;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace QuietCollection.Tests
{
	public class CandyTests
	{
		static InGame Game { get { return InGame.Instance; } }
		static Candy.Player Girl { get { return Game.Player; } }

		/// <summary>From the menu: the fourth game; its intro skipped (after its title), her first line said.</summary>
		static void Start(bool title = false)
		{
			Screen.StartMenuPastLogo();
			// One UpArrow from the menu's starting entry reaches the fourth game.
			UnityPlayer.Press(KeyCode.UpArrow);
			UnityPlayer.Press(KeyCode.Return);
			UnityPlayer.RunFrames(70);
			// Only when title is true does it wait, up to 300 frames, for the title before
			// skipping; otherwise Return follows right after the 70 frames.
			Assert.True(!title || WaitFor("Candy, Please!", 300));
			UnityPlayer.Press(KeyCode.Return);
			Assert.True(WaitFor("It's Halloween!", 60));
			// 300 frames after her first line, before the test takes over.
			UnityPlayer.RunFrames(300);
		}

		/// <summary>The girl at an object (of this very type) of a room, as if she had walked there.</summary>
		static T At<T>(string roomName, string name = null) where T : RoomObject
		{
			Room room = Game.GetRoom(roomName);
			Girl.Room = room;
			Game.SetRoom(room);
			// The exact-type check skips subclasses, the room check skips copies in other rooms,
			// and name picks among several; First throws when nothing matches.
			T target = Game.Scene.Objects.OfType<T>().First(o => o.GetType() == typeof(T) && o.Room == room && (name == null || o.Name == name));
			// X is her left edge, so half her width is taken off the object's middle to centre her
			// on it.
			Girl.X = target.MidX - Girl.Width / 2;
			Girl.Y = room.FloorMid - Girl.Height;
			Girl.Stop();
			Game.MoveCameraInstantly = true;
			UnityPlayer.RunFrames(4);
			return target;
		}

		static void Press(KeyCode key, int frames = 2)
		{
			UnityPlayer.Press(key);
			UnityPlayer.RunFrames(frames);
		}

		static T Hold<T>(T item) where T : InventoryItem
		{
			Girl.Item = item;
			UnityPlayer.RunFrames(4);
			return item;
		}

		static void InRoom(string name)
		{
			Assert.Same(Game.GetRoom(name), Game.CurrentRoom);
		}

		static bool Shows(string text)
		{
			return Screen.Shows(text);
		}

		static bool WaitFor(string text, int frames = 600)
		{
			return Screen.WaitFor(() => Shows(text), frames);
		}

		/// <summary>Walks one way, opening the side doors that stop her, until she is in the room.</summary>
		static void WalkTo(string name, KeyCode key)
		{
			Room room = Game.GetRoom(name);
			// Gives up after 900 frames, and InRoom then fails if she never arrived.
			for (int i = 0; i < 900 && Game.CurrentRoom != room; i++)
			{
				UnityPlayer.RunFrame(key);
				// DX of 0 with the Open Door prompt means a shut side door stopped her, so X opens
				// it and the next frame walks on.
				if (Girl.DX == 0 && Shows("Open Door"))
				{
					Press(KeyCode.X);
				}
			}
			InRoom(name);
		}

		[Fact]
		public void TheGirlWalksThroughTheHouseAndOutToTheNeighbours()
		{
			Start(true);
			InRoom("Bedroom");
			Assert.True(Screen.ShowsImage("Girl:WalkRight"));
			WalkTo("Hallway", KeyCode.RightArrow);
			At<StairsDown>("Hallway");
			Assert.True(Shows("Go Downstairs"));
			Press(KeyCode.X);
			InRoom("Kitchen");
			WalkTo("LivingRoom", KeyCode.LeftArrow);
			WalkTo("FrontYard", KeyCode.LeftArrow);
			WalkTo("PeabodyFrontYard", KeyCode.LeftArrow);
			WalkTo("NeighborFrontYard", KeyCode.LeftArrow);
			WalkTo("Neighbor2FrontYard", KeyCode.LeftArrow);
			// 120 more frames of LeftArrow bring the scarecrow on screen in the last yard.
			UnityPlayer.RunFrames(120, KeyCode.LeftArrow);
			Assert.True(Screen.ShowsImage("Scarecrow"));
		}

		[Fact]
		public void TheWardrobeKeepsCombinesAndGivesBackItemsButOnlyWhatFits()
		{
			Start();
			At<Wardrobe>("Bedroom");
			Hold(new SantaHat());
			Assert.True(Shows("Put Santa Hat in Wardrobe"));
			Press(KeyCode.Z);
			Assert.Null(Girl.Item);
			Hold(new BlackPaint());
			Press(KeyCode.Z);
			// X opens the wardrobe. Return enters the item list, where Return marks an item and
			// RightArrow moves on, and Z combines what is marked.
			Press(KeyCode.X);
			Assert.True(Shows("What should I do?"));
			Press(KeyCode.Return);
			Assert.True(Shows("Santa Hat"));
			Press(KeyCode.Return);
			Press(KeyCode.RightArrow);
			Assert.True(Shows("Black Spray Paint"));
			Press(KeyCode.Return);
			Press(KeyCode.Z);
			Assert.True(Shows("Created Black Hat!"));
			Press(KeyCode.Return);
			Press(KeyCode.RightArrow);
			Assert.True(Shows("Black Hat"));
			Press(KeyCode.Return);
			// Y takes the marked Black Hat out; 60 frames later it lies in the bedroom outside any
			// container.
			Press(KeyCode.Y);
			Press(KeyCode.Escape, 60);
			Assert.Contains(Game.Scene.Objects.OfType<BlackHat>(), hat => hat.Room == Game.GetRoom("Bedroom") && hat.Container == null);

			Hold(new WhiteSheet());
			Press(KeyCode.Z);
			Hold(new Scissors());
			Press(KeyCode.Z);
			Press(KeyCode.X);
			Press(KeyCode.Return);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Return);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Return);
			Press(KeyCode.Z);
			Assert.True(Shows("Created Ghost costume!"));
			Assert.True(Screen.ShowsImage("BrotherGhost"));
			Press(KeyCode.Return);
			Press(KeyCode.Escape);

			// Seven big boxes go in; the eighth is refused and stays in her hand.
			for (int i = 0; i < 7; i++)
			{
				Hold(new BigBox());
				Press(KeyCode.Z);
			}
			Assert.Null(Girl.Item);
			Hold(new BigBox());
			Press(KeyCode.Z);
			Assert.True(Shows("It won't fit!"));
			Assert.IsType<BigBox>(Girl.Item);
		}

		[Fact]
		public void EachWearsTheCostumeChosenForThemAndTalksAboutItOnlyOnce()
		{
			Start();
			// The made-costume flags are set directly, so Witch and Ghost appear in the chooser
			// without crafting them.
			PixSaveState.SetBool("MadeCostumeWitch", true);
			PixSaveState.SetBool("MadeCostumeGhost", true);
			At<Wardrobe>("Bedroom");
			Brother.Instance.Room = Girl.Room;
			// The brother is made to stand beside her so his costume can be chosen too.
			Brother.Instance.X = Girl.X;
			Brother.Instance.Y = Girl.Room.FloorMid - Brother.Instance.Height;
			Brother.Instance.Behavior = EActorBehavior.Stand;
			Press(KeyCode.X);
			Press(KeyCode.Z);
			Assert.True(Shows("No Costume"));
			Press(KeyCode.RightArrow);
			Assert.True(Shows("Witch"));
			Press(KeyCode.Return);
			Assert.Equal("Witch", Girl.Costume.Name);
			Assert.True(Screen.ShowsImage("GirlWitch:WalkRight"));
			Assert.True(Shows("Double, double"));
			Assert.True(WaitFor("me into a toad?"));

			Press(KeyCode.X);
			Press(KeyCode.Y);
			Press(KeyCode.RightArrow);
			Assert.True(Shows("Ghost"));
			Press(KeyCode.Return);
			Assert.Equal("Ghost", Brother.Instance.Costume.Name);
			Assert.Same(Girl.Room, Brother.Instance.Room);
			Assert.True(Shows("Boooo!"));
			Assert.False(Girl.CanMove);
			// The Boooo scene holds her until it ends, up to 900 frames.
			Assert.True(Screen.WaitFor(() => Girl.CanMove, 900));

			Press(KeyCode.X);
			Press(KeyCode.Z);
			Press(KeyCode.Return);
			Press(KeyCode.X);
			Press(KeyCode.Z);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Return);
			// Choosing Witch a second time puts it on without the Double, double line.
			Assert.Equal("Witch", Girl.Costume.Name);
			Assert.False(Shows("Double, double"));
		}

		[Fact]
		public void NeighboursGiveCandyForEachNewPairOfCostumesAtMostThreeTimes()
		{
			Start();
			CandyDoorbell bell = At<CandyDoorbell>("NeighborFrontYard");
			Press(KeyCode.X);
			Assert.Contains("Doorbell", TextScreen.Sounds);
			Assert.True(WaitFor("What a darling Girl costume!"));
			Assert.True(WaitFor("And a sweet little Brother!"));
			Assert.True(WaitFor("Thank you!"));
			Assert.True(Screen.ShowsImage("NeighborLady:GiveCandyRight"));
			Assert.True(Screen.WaitFor(() => Girl.CanMove, 300));
			// One visit is counted for the first pair.
			Assert.Equal(1, bell.NumVisits);

			Press(KeyCode.X);
			// Repeating either costume is refused, naming which one, until both are new.
			Assert.True(Shows("I've already worn the\nGirl costume here."));
			Costume.GetCostume("Witch").PutOn();
			Press(KeyCode.X);
			Assert.True(Shows("We've already used the\nBrother costume here."));
			Costume.GetCostume("Ghost").PutOn();
			Press(KeyCode.X);
			Assert.True(WaitFor("What a darling Witch costume!"));
			Assert.True(WaitFor("And a sweet little Ghost!"));
			Assert.True(Screen.WaitFor(() => Girl.CanMove, 600));

			Costume.GetCostume("Robot").PutOn();
			Costume.GetCostume("Pirate").PutOn();
			Press(KeyCode.X);
			Assert.True(WaitFor("Robot"));
			Assert.True(Screen.WaitFor(() => Girl.CanMove, 900));
			// Robot and Pirate make the third counted visit; a fourth new pair is refused
			// outright.
			Assert.Equal(3, bell.NumVisits);
			Costume.GetCostume("Bat Hero").PutOn();
			Costume.GetCostume("Cowboy").PutOn();
			Press(KeyCode.X);
			Assert.True(Shows("I think we've gotten as much\ncandy as we can from here."));
		}

		[Fact]
		public void ThePumpkinIsCarvedWithTheSerratedKnifeAndStaysOnTheEndTable()
		{
			Start();
			Pumpkin pumpkin = At<Pumpkin>("Kitchen");
			Press(KeyCode.X);
			// Without a knife, X only asks With what?
			Assert.True(Shows("With what?"));
			Hold(new SerratedKnife());
			Press(KeyCode.X);
			Assert.True(Shows("Carve the Pumpkin"));
			// The carving screen pauses the game until Escape.
			Assert.True(PixGame.Instance.Paused);
			Press(KeyCode.Return);
			Press(KeyCode.RightArrow);
			Press(KeyCode.DownArrow);
			Press(KeyCode.Return);
			Press(KeyCode.Return);
			Assert.True(Shows("Knife at 1, 1 - 2 carved"));
			Press(KeyCode.Escape);
			Assert.False(PixGame.Instance.Paused);
			Assert.True(pumpkin.IsCarved);
			// Carved cells turn white in the overlay; index 1 + Width is column 1 of row 1, where
			// the knife was.
			Assert.Equal(PixColor.White, pumpkin.OverlayImage.GetData()[1 + pumpkin.OverlayImage.Width]);

			// Her hands are emptied so Z takes the pumpkin.
			Girl.Item = null;
			Press(KeyCode.Z);
			Assert.Same(pumpkin, Girl.Item);
			EndTable table = At<EndTable>("LivingRoom");
			Assert.True(Shows("Put Pumpkin on table"));
			Press(KeyCode.Z);
			Assert.Same(table, pumpkin.Container);
			Assert.True(PixSaveState.HasKey("PumpkinOnTable"));
			// Once it is on the table, Z is refused and her hands stay empty.
			Press(KeyCode.Z);
			Assert.True(Shows("I should leave it.\nIt looks good here."));
			Assert.Null(Girl.Item);
		}

		[Fact]
		public void WithThePumpkinOutMomGivesTrickOrTreatersCandyAndOneDropsAWaterPistol()
		{
			Start();
			Pumpkin pumpkin = Pumpkin.Instance;
			At<EndTable>("LivingRoom");
			// Pickup hands her the pumpkin from wherever it is, and Z puts it on the end table,
			// which brings trick-or-treaters to Mom.
			Hold(pumpkin.Pickup(Girl));
			Press(KeyCode.Z);
			At<Mom>("FrontYard");
			Assert.True(WaitFor("Trick or treat!"));
			Assert.True(Shows("Happy Halloween!"));
			Assert.True(Screen.ShowsImage("Mom:GiveCandy"));
			Assert.True(WaitFor("Thank you!"));
			Assert.True(Kid.PistolInWorld);
			UnityPlayer.RunFrames(60);
			// 60 frames after the pistol is dropped before At finds it in the front yard.
			WaterPistol pistol = At<WaterPistol>("FrontYard");
			Assert.True(Shows("Take Water Pistol"));
			Press(KeyCode.Z);
			Assert.Same(pistol, Girl.Item);
		}

		[Fact]
		public void ARubberSpiderHungOnTheBandBouncesWhenPulledAndScaresAKid()
		{
			Start();
			// PumpkinOnTable is set directly so trick-or-treaters come without carving.
			PixSaveState.SetBool("PumpkinOnTable", true);
			HangingBand band = At<HangingBand>("FrontYard");
			Spider spider = Hold(new Spider());
			Assert.True(Shows("Hang Rubber Spider on Band"));
			Press(KeyCode.Z);
			Assert.Same(spider, band.Item);
			Assert.True(Screen.ShowsImage("SpiderHanging:Down"));
			Assert.True(Shows("Pull Rubber Spider"));
			Assert.True(WaitFor("Trick or treat!"));
			Press(KeyCode.X);
			// Pulled while a kid is at the door, the spider moves up (negative DY) and the kid
			// screams within 20 frames.
			Assert.True(spider.DY < 0);
			Assert.True(WaitFor("AAAAAAH!", 20));
			Assert.Contains("Scream", TextScreen.Sounds);
			Assert.True(Shows("Hey! No scaring the\ntrick-or-treaters!"));
			Assert.True(Mom.TreatusInterruptus);

			// Z takes the spider back and its animation is cleared.
			Press(KeyCode.Z);
			Assert.Same(spider, Girl.Item);
			Assert.Null(spider.Animation);
		}

		[Fact]
		public void TheRCCarWearsTheSpiderOrTheBatAndScaresATrickOrTreater()
		{
			Start();
			PixSaveState.SetBool("PumpkinOnTable", true);
			RCCarAsItem car = At<RCCarAsItem>("BedroomBrother");
			Press(KeyCode.X);
			Assert.True(Shows("It's fun to drive around."));
			Assert.True(Screen.ShowsImage("RCCar:DriveRight"));
			Press(KeyCode.X);
			Hold(new Spider());
			Assert.True(Shows("Put Rubber Spider on Car"));
			Press(KeyCode.Z);
			Assert.Equal("Remote Controlled Spider", car.Name);
			Assert.Null(Girl.Item);
			Hold(new Bat());
			Press(KeyCode.Z);
			Assert.Equal("Remote Controlled Bat", car.Name);
			// The bat replaces the spider: only BatOnCar is saved, and the spider is left in the
			// car's room.
			Assert.True(PixSaveState.HasKey("BatOnCar") && !PixSaveState.HasKey("SpiderOnCar"));
			Assert.Contains(Game.Scene.Objects.OfType<Spider>(), spider => spider.Room == car.Room);

			Hold(car.Pickup(Girl));
			At<Mom>("FrontYard");
			Assert.True(WaitFor("Trick or treat!"));
			// Z puts the car down in the front yard, and At then finds it there so X can drive it.
			Press(KeyCode.Z, 30);
			At<RCCarAsItem>("FrontYard");
			Press(KeyCode.X);
			Assert.True(Screen.ShowsImage("RCBat:DriveRight"));
			// 40 frames of LeftArrow drive it to the trick-or-treater.
			UnityPlayer.RunFrames(40, KeyCode.LeftArrow);
			Assert.True(Shows("AAAAAAH!"));
			Press(KeyCode.X);
			// Another X ends driving and the camera follows her again.
			Assert.Same(Girl, Game.CameraFocusEntity);
		}

		[Fact]
		public void TheCrowbarPriesTheSignOffTheGate()
		{
			Start();
			NoTrespassingSign sign = At<NoTrespassingSign>("Neighbor2FrontYard");
			Press(KeyCode.Z);
			Assert.True(Shows("It is nailed to the gate."));
			Hold(new ScrewDriver());
			Assert.True(Shows("Pry Sign off of Gate"));
			Press(KeyCode.Z);
			// The screwdriver gets a refusal and only the crowbar frees the sign.
			Assert.True(Shows("It's a Screwdriver,\nnot a nailpuller."));
			Hold(new CrowBar());
			Press(KeyCode.Z);
			Assert.True(Shows("Who would want to\ntrespass anyway?"));
			Assert.Null(sign.Container);
			Girl.Item = null;
			// 60 frames after prying, before At finds the sign again.
			UnityPlayer.RunFrames(60);
			At<NoTrespassingSign>("Neighbor2FrontYard");
			Press(KeyCode.Z);
			Assert.Same(sign, Girl.Item);
		}

		[Fact]
		public void FromTheHayBaleTheScarecrowsHatIsInReach()
		{
			Start();
			SimpleItemContainer scarecrow = At<SimpleItemContainer>("Neighbor2FrontYard", "Scarecrow");
			// From the floor the hat is out of reach, so no prompt.
			Assert.False(Shows("Take Cowboy Hat"));
			SturdyHayBale bale = At<SturdyHayBale>("Neighbor2FrontYard");
			Press(KeyCode.Z);
			Assert.Same(bale, Girl.Item);
			Girl.Item = null;
			// Drop puts the bale straight under the scarecrow, centred on its middle.
			bale.Drop(scarecrow.MidX - bale.Width / 2, scarecrow.Y, scarecrow.Room);
			UnityPlayer.RunFrames(30);
			At<SturdyHayBale>("Neighbor2FrontYard");
			Assert.True(Shows("Climb on Hay Bale"));
			Press(KeyCode.X);
			Assert.True(Shows("Take Cowboy Hat"));
			Press(KeyCode.Z);
			Assert.IsType<CowboyHat>(Girl.Item);
			Assert.True(Shows("Climb down"));
			Press(KeyCode.X);
			// Climbing down leaves her feet on FloorMid again.
			Assert.Equal(scarecrow.Room.FloorMid, Girl.BoundingBox.Bottom);
		}

		[Fact]
		public void APopcornBallCrumblesAndTheCrowsFlyDownToPeck()
		{
			Start();
			At<SturdyHayBale>("Neighbor2FrontYard");
			Assert.True(Screen.ShowsImage("Crow:Perch"));
			UnityPlayer.RunFrames(40, KeyCode.RightArrow);
			Hold(new PopcornBall());
			// 40 frames of walking right, then Z, and 60 frames for the ball to break into kernels
			// and the crows to call.
			Press(KeyCode.Z, 60);
			Assert.Contains("Crow", TextScreen.Sounds);
			Assert.Contains(Game.Scene.Objects, o => o is PopcornKernel);
			// 120 more frames for the crows to go from perching to pecking.
			UnityPlayer.RunFrames(120);
			Assert.True(Screen.ShowsImage("Crow:Peck"));
			Assert.False(Screen.ShowsImage("Crow:Perch"));
		}

		[Fact]
		public void MrPeabodysVoiceOnTheRecorderBringsHisDogHomeAndHeGivesCandyAgain()
		{
			Start();
			At<PeabodyDoorbell>("PeabodyFrontYard");
			Press(KeyCode.X);
			Assert.True(WaitFor("Oh my! A Girl!"));
			Assert.True(WaitFor("Mr. Pickles!\nCome back here!"));
			// The first visit sends the dog off, saved as DogCatChase, and until he returns the
			// door gives nothing.
			Assert.True(PixSaveState.HasKey("DogCatChase"));
			Costume.GetCostume("Witch").PutOn();
			Costume.GetCostume("Ghost").PutOn();
			Press(KeyCode.X);
			Assert.True(Shows("We're not getting any more\ncandy here until Mr. Pickles turns up."));

			At<VoiceRecorder>("BedroomParents");
			Press(KeyCode.Z);
			Assert.True(Shows("Record [R]"));
			Peabody peabody = At<Peabody>("PeabodyFrontYard");
			Brother.Instance.Behavior = EActorBehavior.Stand;
			// Recording starts only once Peabody has stopped speaking, up to 300 frames; the Click
			// sound then marks its end.
			Assert.True(Screen.WaitFor(() => !peabody.Speaking, 300));
			Press(KeyCode.R);
			Assert.True(Shows("Recording..."));
			TextScreen.Sounds.Clear();
			Assert.True(Screen.WaitFor(() => TextScreen.Sounds.Contains("Click"), 900));

			MrPickles dog = At<MrPickles>("Backyard");
			Assert.True(Screen.ShowsImage("Dog:Bark"));
			// P plays the recording to the dog, which sets ReturnedPickles and sends him back to
			// Peabody's yard.
			Press(KeyCode.P);
			Assert.True(Shows("\"Here, Mr. Pickles!\nCome home, boy!\""));
			Assert.True(PixSaveState.HasKey("ReturnedPickles"));
			Assert.Same(Game.GetRoom("PeabodyFrontYard"), dog.Room);

			At<PeabodyDoorbell>("PeabodyFrontYard");
			Press(KeyCode.X);
			Assert.True(WaitFor("Oh my! A Witch!"));
		}

		[Fact]
		public void HouseholdThingsOpenSwitchAndLetHerThrough()
		{
			Start();
			Fridge fridge = At<Fridge>("Kitchen");
			Assert.True(Shows("Open Fridge"));
			Press(KeyCode.X);
			Assert.True(fridge.Open && Shows("Take Popcorn Ball"));
			Press(KeyCode.X);
			Assert.False(fridge.Open);

			Sink sink = At<Sink>("Kitchen");
			Press(KeyCode.X);
			Assert.True(sink.On && Shows("Turn Water off"));
			Assert.Contains("Faucet", TextScreen.Sounds);
			Press(KeyCode.X);
			Assert.False(sink.On);

			At<InsideWindow>("LivingRoom");
			Press(KeyCode.X);
			Assert.True(Shows("Climb Through Window"));
			Press(KeyCode.X);
			InRoom("FrontYard");

			At<SideWindow>("BackRoomFront");
			Press(KeyCode.X);
			Press(KeyCode.X);
			InRoom("BackerYardFront");

			Garage garage = (Garage)Game.GetRoom("Garage");
			At<WallSwitch>("Garage");
			// 600 frames for the garage door to open.
			Press(KeyCode.X, 600);
			Assert.True(garage.GarageDoor.Open);
			Assert.Contains("GarageDoor", TextScreen.Sounds);
			UnityPlayer.RunFrames(600, KeyCode.LeftArrow);
			InRoom("Backyard");
			// Precision 0 compares her X with the backyard's StartX rounded to whole units.
			Assert.Equal(Game.CurrentRoom.StartX, Girl.X, 0);

			PaintingFamily painting = At<PaintingFamily>("LivingRoom");
			// The painting alone is stepped at 1/60 s, up to 300000 steps (about 83 minutes of
			// game time), until it leaves Normal.
			for (int i = 0; i < 300000 && painting.Animation.CurrentSequence.Name == "Normal"; i++)
			{
				painting.Update(1 / 60f);
			}
			Assert.Equal("Wink", painting.Animation.CurrentSequence.Name);
		}

		[Fact]
		public void AfterTheLastVisitTheyEatTheirCandyThenTheCreditsAndTheGameOverPopup()
		{
			Start();
			// Two counts are at 3, the most a door gives in the neighbour test, and one is at 2,
			// so this ring is the street's last visit.
			PixSaveState.SetInt("RobertsNumVisits", 3);
			PixSaveState.SetInt("PeabodyNumVisits", 3);
			PixSaveState.SetInt("SarahNumVisits", 2);
			At<CandyDoorbell>("NeighborFrontYard");
			Press(KeyCode.X);
			Assert.True(WaitFor("That's all the candy on\nthe street!", 900));
			Assert.True(Screen.WaitFor(() => Screen.ShowsImage("GirlEatingCandy:EatCandyRight"), 600));
			Assert.True(Screen.ShowsImage("BrotherEatingCandy:EatCandyLeft"));
			UnityPlayer.RunFrames(60);
			// Particles exist while they eat.
			Assert.True(Game.PixelParticleSystem.Count > 0);
			Assert.True(Screen.WaitFor(() => Screen.ShowsImage("GirlEatingCandy:SleepRight"), 600));
			Assert.True(WaitFor("Candy, Please!", 600));
			Assert.False(Shows("Ring Doorbell"));
			Assert.True(WaitFor("Thanks for playing!", 1800));
			Press(KeyCode.Return);
			Assert.True(Shows("Main Menu"));
		}

		/// <summary>Opens the wardrobe's items with these in it, marks the ones given by position and combines.</summary>
		static void Combine(WardrobeItem[] items, params int[] marked)
		{
			foreach (WardrobeItem item in items)
			{
				// Items go straight into the wardrobe's list instead of being carried in.
				Wardrobe.WardrobeUI.AddItem(item);
			}
			Press(KeyCode.X);
			Press(KeyCode.Return);
			for (int i = 0; i < items.Length; i++)
			{
				// marked holds positions in items: each item is marked with Return if listed, then
				// RightArrow moves to the next. For example, 1, 2 marks the second and third.
				if (marked.Contains(i))
					Press(KeyCode.Return);
				Press(KeyCode.RightArrow);
			}
			Press(KeyCode.Z);
		}

		/// <summary>
		/// Positions in each row index the list given to Combine: 0 Santa Hat, 1 Broom, 2 Black
		/// Coat, 3 Scissors, 4 Fishing Monthly. No row makes anything.
		/// </summary>
		[Theory]
		[InlineData("No items selected!")]
		[InlineData("Combine Santa Hat\nwith what?", 0)]
		[InlineData("That doesn't make sense!", 0, 3)]
		[InlineData("Almost! I'm just missing\none component!", 1, 2)]
		[InlineData("I'm on the right track, but there\nis something here I don't need.", 1, 2, 3)]
		[InlineData("A witch in a Santa Hat?\nThe hat should be black.", 0, 1, 2)]
		public void WardrobeCombinationsThatMakeNothingSaySoAndUseNothingUp(string message, params int[] marked)
		{
			Start();
			At<Wardrobe>("Bedroom");
			Combine(new WardrobeItem[] { new SantaHat(), new Broom(), new BlackCoat(), new Scissors(), new FishingMag() }, marked);
			Assert.True(Shows(message));
			Press(KeyCode.Return);
			Press(KeyCode.Escape);
			Press(KeyCode.X);
			Press(KeyCode.Return);
			Press(KeyCode.Z);
			Assert.True(Shows("No items selected!"));
			// With no Removed key for any of the five names, nothing was used up.
			Assert.DoesNotContain(new[] { "Santa Hat", "Broom", "Black Coat", "Scissors", "Fishing Monthly" }, name => PixSaveState.HasKey("Removed" + name));
		}

		[Fact]
		public void TheWardrobeAndWhatWasMadeOutlastLeavingTheGameButNotARestart()
		{
			Start();
			At<Wardrobe>("Bedroom");
			// The scene's own Santa Hat is combined, so it is gone after coming back. A restart
			// brings it back and clears the InWardrobe key.
			Combine(new WardrobeItem[] { Game.Scene.Objects.OfType<SantaHat>().First(), new BlackPaint() }, 0, 1);
			Press(KeyCode.Return);
			Press(KeyCode.Escape);
			LeaveAndComeBack();
			Assert.Empty(Game.Scene.Objects.OfType<SantaHat>());
			At<Wardrobe>("Bedroom");
			Press(KeyCode.X);
			Press(KeyCode.Return);
			Assert.True(Shows("Black Spray Paint"));
			Press(KeyCode.RightArrow);
			Assert.True(Shows("Black Hat"));
			Press(KeyCode.Escape);

			Press(KeyCode.Escape);
			Press(KeyCode.DownArrow);
			Press(KeyCode.DownArrow);
			Assert.True(Shows("Restart [yellow]"));
			Press(KeyCode.Return);
			Press(KeyCode.Y, 5);
			Assert.Single(Game.Scene.Objects.OfType<SantaHat>());
			Assert.False(PixSaveState.HasKey("InWardrobeBlack Hat"));
		}

		/// <summary>By the pause menu to the collection's menu, and into the game again.</summary>
		static void LeaveAndComeBack()
		{
			Press(KeyCode.Escape);
			Press(KeyCode.UpArrow);
			Press(KeyCode.Return, 5);
			Assert.Equal("MainMenu", UnityPlayer.SceneName);
			UnityPlayer.RunFrames(30);
			// Back in the main menu, UpArrow and Return pick this game again, and the last Return
			// skips the intro.
			UnityPlayer.Press(KeyCode.UpArrow);
			UnityPlayer.Press(KeyCode.Return);
			UnityPlayer.RunFrames(70);
			UnityPlayer.Press(KeyCode.Return);
			UnityPlayer.RunFrames(5);
		}

		[Fact]
		public void AMadeItemTakenOutOfTheWardrobeIsInHerRoomOnComingBack()
		{
			Start();
			At<Wardrobe>("Bedroom");
			Combine(new WardrobeItem[] { Game.Scene.Objects.OfType<SantaHat>().First(), new BlackPaint() }, 0, 1);
			Press(KeyCode.Return);
			// After combining, the Black Hat is marked and taken out with Y; after leaving and
			// coming back it is on the bedroom floor.
			Press(KeyCode.RightArrow);
			Press(KeyCode.Return);
			Press(KeyCode.Y);
			Press(KeyCode.Escape);
			LeaveAndComeBack();
			At<BlackHat>("Bedroom");
			Assert.True(Shows("Take Black Hat"));
		}
	}
}
