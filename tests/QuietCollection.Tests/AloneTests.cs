using System.Linq;
using AdventureLib;
using Alone;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace QuietCollection.Tests
{
	/// <summary>Quiet, Please!: the first game of the menu.</summary>
	public class AloneTests
	{
		/// <summary>
		/// Read on each use, so it follows whatever InGame.Instance is after a restart or a scene
		/// load.
		/// </summary>
		static InGame G { get { return InGame.Instance; } }

		/// <summary>Past the logo, the first game chosen, its intro skipped: the girl at the bus stop.</summary>
		static void Play()
		{
			// Screen here offers StartMenuPastLogo, WaitFor, Shows and ShowsImage, which
			// UnityEngine.Screen does not have, so it is a different class.
			Screen.StartMenuPastLogo();
			// The first Return picks the first game. Key runs one frame with Return held, one with
			// it released, then 70 more: 72 frames in all.
			Key(KeyCode.Return, 70);
			// A second press skips the bus intro, as the first test shows, and leaves her on
			// FrontStreet.
			Key(KeyCode.Return, 5);
		}

		/// <summary>
		/// GetKeyDown is true only in the first frame of a press, so each call gives the game
		/// exactly one key-down. The trailing idle frames (10 by default, so 12 in all) let the
		/// result of the press show before the next assertion.
		/// </summary>
		static void Key(KeyCode key, int frames = 10)
		{
			UnityPlayer.Press(key);
			UnityPlayer.RunFrames(frames);
		}

		/// <summary>Puts the player in a room beside its first T (dx art pixels to the right).</summary>
		static T At<T>(string room, int dx = 0) where T : RoomObject
		{
			// She is first placed mid-room and five frames run before the object is looked up.
			// First throws if no T in the scene belongs to that room.
			Room r = G.GetRoom(room);
			Place(r, r.StartX + r.Width / 2);
			T t = G.Scene.Objects.OfType<T>().First(o => o.Room == r);
			At(t, dx);
			return t;
		}

		static void At(RoomObject t, int dx = 0)
		{
			// dx counts art pixels and is scaled to screen units. For example, dx = -4 puts her 4
			// × PixelScale left of the object's middle.
			Place(t.Room, t.MidX + dx * PixGame.PixelScale);
		}

		static void Place(Room room, float midX)
		{
			G.Player.Room = room;
			G.Player.MidX = midX;
			// Setting Y to FloorMid minus her height puts her feet on the floor line. The window
			// and ladder tests check the same line through BoundingBox.Bottom.
			G.Player.Y = room.FloorMid - G.Player.Height;
			// The camera jumps to her new spot rather than panning there. The five frames that
			// follow let the game draw her in the new room before anything is checked.
			G.MoveCameraInstantly = true;
			UnityPlayer.RunFrames(5);
		}

		static Room Here { get { return G.Player.Room; } }

		static FrontYard Yard { get { return (FrontYard)G.GetRoom("FrontYard"); } }

		[Fact]
		public void TheBusRideHomePlaysAndAKeySkipsItToTheStreet()
		{
			Screen.StartMenuPastLogo();
			Key(KeyCode.Return, 70);
			Assert.Equal("QuietPlease", UnityPlayer.SceneName);
			Assert.True(Screen.ShowsImage("Schoolbus") && Screen.ShowsImage("GirlOnBus:Sit"));
			// The intro is still running here: the bus and the girl sitting in it are drawn before
			// the sigh.
			Assert.True(Screen.WaitFor(() => Screen.Shows("<sigh>"), 900));

			Key(KeyCode.Return, 5);
			Assert.IsType<FrontStreet>(Here);
			Assert.True(Screen.Shows("Finally home...\nI need some peace and quiet."));
			Assert.True(Screen.ShowsImage("Girl:WalkLeft"));
		}

		[Fact]
		public void UnskippedTheIntroEndsWithTheTitleCreditsAndTheGameStarts()
		{
			Screen.StartMenuPastLogo();
			Key(KeyCode.Return, 70);
			// The " [yellow]" suffix is how TextScreen marks a string drawn in a colour other than
			// white. Without a skip, the intro runs on into the title.
			Assert.True(Screen.WaitFor(() => Screen.Shows("Quiet, Please! [yellow]"), 1700));
			Assert.False(Screen.ShowsImage("Schoolbus"));
			Assert.True(Screen.WaitFor(() => Screen.Shows("A Brarafen Software Game"), 300));
			Assert.True(Screen.WaitFor(() => Screen.Shows("Finally home..."), 300));
		}

		[Fact]
		public void WalkingThroughExitsDoorsStairsAndWindows()
		{
			Play();
			// Five seconds at the fixed 1/60 step of walking right take her from the street into
			// the front yard.
			UnityPlayer.RunFrames(300, KeyCode.RightArrow);
			Assert.IsType<FrontYard>(Here);
			UnityPlayer.RunFrames(30);
			Assert.True(Screen.Shows("Open Door"));
			// X uses the object she stands by; here it opens the front door she was offered.
			Key(KeyCode.X);
			UnityPlayer.RunFrames(60, KeyCode.RightArrow);
			Assert.IsType<LivingRoom>(Here);

			At<StairsUp>("Kitchen");
			Key(KeyCode.X);
			Assert.IsType<Hallway>(Here);
			At<StairsDown>("Kitchen");
			Key(KeyCode.X);
			Assert.IsType<LaundryRoom>(Here);
			At<Door>("LivingRoom");
			Key(KeyCode.X);
			Assert.IsType<Porch>(Here);
			UnityPlayer.RunFrames(150, KeyCode.LeftArrow);
			Assert.IsType<Backyard>(Here);

			// The parents' window opens on both sides at once, then takes her through.
			BedroomParents parents = (BedroomParents)G.GetRoom("BedroomParents");
			At(parents.Window);
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Window:Open") && Screen.Shows("Climb Through Window"));
			Key(KeyCode.X);
			Assert.IsType<WallOutsideBack>(Here);
			// xUnit's precision argument of 0 rounds both values to whole units before comparing.
			Assert.Equal(Here.FloorMid, G.Player.BoundingBox.Bottom, 0);
			// Pressed again on the wall outside, X takes her back through the same window into the
			// parents' bedroom.
			Key(KeyCode.X);
			Assert.Same(parents, Here);

			// The attic's side window leads out onto the roof and back.
			At<SideWindow>("AtticRight", -4);
			// The first press opens the side window and the second climbs through it, as with the
			// parents' window.
			Key(KeyCode.X);
			Key(KeyCode.X);
			Assert.IsType<RoofRight>(Here);
			UnityPlayer.RunFrames(60, KeyCode.LeftArrow);
			Key(KeyCode.X);
			Assert.IsType<AtticRight>(Here);
		}

		[Fact]
		public void ItemsAreTakenDroppedAndPutInContainers()
		{
			Play();
			At<Yarn>("Kitchen");
			Assert.True(Screen.Shows("Take Ball of Yarn"));
			// Z takes or drops the held item, and the offer on screen shows which one will happen.
			Key(KeyCode.Z);
			Assert.IsType<Yarn>(G.Player.Item);
			Assert.True(Screen.Shows("Drop Ball of Yarn"));

			At<Fridge>("Kitchen");
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Fridge:Open") && Screen.Shows("Put Ball of Yarn in Fridge"));
			Key(KeyCode.Z);
			Assert.Null(G.Player.Item);
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Fridge:Closed") && !Screen.ShowsImage("Yarn"));
			Key(KeyCode.X);
			// X reopens the fridge and Z takes the yarn back out. The later Key(Z, 60) drops it,
			// with 60 idle frames before the check.
			Key(KeyCode.Z);
			Assert.IsType<Yarn>(G.Player.Item);
			Key(KeyCode.Z, 60);
			Assert.Null(G.Player.Item);
			Assert.True(Screen.ShowsImage("Yarn"));

			// The clock key lies in Mom's cupboard; her phone dock stays on the dresser.
			At<AloneXmas.Cupboard>("BedroomParents");
			Key(KeyCode.Z);
			Assert.Equal("Clock Key", G.Player.Item.Name);
			Key(KeyCode.Z, 60);
			At(PhoneDock.Instance);
			// The dock is not offered for taking, so the Z that follows drops the clock key and
			// leaves her hands empty.
			Assert.False(Screen.Shows("Take Phone Dock"));
			Key(KeyCode.Z);
			Assert.Null(G.Player.Item);
		}

		[Fact]
		public void DadTurnsTheTVBackOnUntilHeFallsAsleep()
		{
			Play();
			At(TV.Instance);
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("TV:Off") && Screen.Shows("Turn TV On"));
			// Dad turns the TV back on within these 60 frames without her touching anything.
			UnityPlayer.RunFrames(60);
			Assert.True(TV.Instance.On);
			Assert.True(Screen.ShowsImage("TV:Play"));

			// The 3600 is in frames: one minute at the fixed step. TryTheBed's test waits the same
			// before turning the TV off for good.
			Assert.True(Screen.WaitFor(() => Screen.Shows("Zzz..."), 3600));
			Assert.True(Screen.ShowsImage("Dad:Sleep"));
			// Once Dad sleeps, X turns the TV off, and 600 more frames show it stays off.
			Key(KeyCode.X, 600);
			Assert.False(TV.Instance.On);
			Assert.True(Screen.ShowsImage("TV:Off"));
		}

		/// <summary>Carries the lamp up the ladder into the attic and lights it there.</summary>
		static void LightTheAttic()
		{
			At<Lamp>("LivingRoom");
			Key(KeyCode.Z);
			// The ladder is lifted out of its room and dropped in the hallway right under the
			// attic trapdoor. This skips carrying it there.
			Ladder ladder = G.Scene.Objects.OfType<Ladder>().FirstOrDefault() ?? At<Ladder>("Backyard");
			Room hallway = G.GetRoom("Hallway");
			ladder.Room.RemoveObject(ladder);
			ladder.Drop(((AtticRight)G.GetRoom("AtticRight")).Trapdoor.X, hallway.FloorMid - ladder.Height, hallway);
			At(ladder);
			// Two presses of X at the ladder, matching the trapdoor test's checks: the trapdoor
			// opens, the ladder extends and she goes up. Z then puts the lamp down in the attic,
			// and X at the lamp lights it.
			Key(KeyCode.X);
			Key(KeyCode.X);
			Key(KeyCode.Z, 60);
			At(G.Scene.Objects.OfType<Lamp>().First());
			Key(KeyCode.X);
		}

		[Fact]
		public void MomsMusicGoesOffUnheardOnlyInSlippers()
		{
			Play();
			At(PhoneDock.Instance);
			Key(KeyCode.X);
			Assert.False(PhoneDock.Instance.MusicOn);
			// Without slippers, 40 frames of walking left are enough for Mom to notice the music
			// is off. She turns it back on in the 190 frames after.
			UnityPlayer.RunFrames(40, KeyCode.LeftArrow);
			Assert.True(Screen.Shows("Uhnm? Huh?\nMy music!"));
			Assert.True(Screen.ShowsImage("MomMeditating:Awake"));
			UnityPlayer.RunFrames(190);
			Assert.True(Screen.Shows("Darn, she heard me!"));
			Assert.True(PhoneDock.Instance.MusicOn);
			// Sounds keeps everything started since the last Print, so this finds Rhodes even if
			// it started frames ago.
			Assert.Contains("Rhodes", TextScreen.Sounds);

			LightTheAttic();
			At<Slippers>("AtticRight");
			Assert.True(Screen.Shows("Wear Slippers"));
			Key(KeyCode.X);
			Assert.True(G.Player.WearingSlippers && Screen.ShowsImage("GirlSlippers:WalkLeft"));
			At(PhoneDock.Instance);
			Key(KeyCode.X);
			UnityPlayer.RunFrames(40, KeyCode.LeftArrow);
			UnityPlayer.RunFrames(200);
			Assert.False(PhoneDock.Instance.MusicOn);
			Assert.True(Screen.ShowsImage("MomMeditating:Meditate"));
			At(PhoneDock.Instance);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("I don't want that back on!"));
		}

		/// <summary>Washes the pyjamas she holds: put down, the detergent into the washer first.</summary>
		static void Wash()
		{
			At<StairsUp>("LaundryRoom");
			// Wash is called with the pyjamas in hand, so this Z drops them by the stairs, freeing
			// her hands for the detergent.
			Key(KeyCode.Z, 60);
			At<Detergent>("LaundryRoom");
			Key(KeyCode.Z);
			At<WashingMachine>("LaundryRoom");
			// The washer is opened with X and takes the detergent with Z. The pyjamas then go in
			// after it, the order the washer requires.
			Key(KeyCode.X);
			Key(KeyCode.Z);
			At<Pyjamas>("LaundryRoom");
			Key(KeyCode.Z);
			At<WashingMachine>("LaundryRoom");
			Key(KeyCode.Z);
			// X closes the washer, and the 620 idle frames outlast the wash. She then opens it and
			// takes the pyjamas back out.
			Key(KeyCode.X, 620);
			Key(KeyCode.X);
			Key(KeyCode.Z);
		}

		static void Dry()
		{
			At<Alone.ClothesDryer>("LaundryRoom");
			Key(KeyCode.X);
			Key(KeyCode.Z);
			// Same rhythm as Wash: put the wet pyjamas in, close, wait 620 frames, open and take
			// them out.
			Key(KeyCode.X, 620);
			Key(KeyCode.X);
			Key(KeyCode.Z);
		}

		[Fact]
		public void ThePyjamasAreWashedWithDetergentThenDried()
		{
			Play();
			Pyjamas pyjamas = At<Pyjamas>("Bedroom");
			Key(KeyCode.Z);
			Assert.Equal("Dirty Pyjamas", G.Player.Item.Name);
			Wash();
			Assert.Same(pyjamas, G.Player.Item);
			Assert.True(pyjamas.Clean && pyjamas.Wet);
			Assert.Equal("Clean, Wet Pyjamas", pyjamas.Name);
			// TimerRing is the washer's end sound, and TimerRingHigh, checked after drying, is the
			// dryer's.
			Assert.Contains("TimerRing", TextScreen.Sounds);
			Dry();
			Assert.Same(pyjamas, G.Player.Item);
			Assert.False(pyjamas.Wet);
			Assert.Equal("Clean Pyjamas", pyjamas.Name);
			Assert.Contains("TimerRingHigh", TextScreen.Sounds);
		}

		[Fact]
		public void TheWasherTakesOnlyDirtyPyjamasAfterDetergentAndTheMachinesWaitTillDone()
		{
			Play();
			At<Yarn>("Kitchen");
			Key(KeyCode.Z);
			At<WashingMachine>("LaundryRoom");
			Key(KeyCode.X);
			Key(KeyCode.Z);
			Assert.True(Screen.Shows("Why would I want to\nwash that?"));
			At<StairsUp>("LaundryRoom");
			Key(KeyCode.Z, 60);
			At<Pyjamas>("Bedroom");
			Key(KeyCode.Z);
			At<WashingMachine>("LaundryRoom");
			Key(KeyCode.Z);
			Assert.True(Screen.Shows("Nope. Not without some\ndetergent in there."));
			Key(KeyCode.X);
			Wash();

			At<Alone.ClothesDryer>("LaundryRoom");
			Key(KeyCode.X);
			Key(KeyCode.Z);
			// The first X closes the dryer and starts it. The second tries to open it mid-run and
			// is refused while the drum shows as drying.
			Key(KeyCode.X);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("Not while it is running!") && Screen.ShowsImage("ClothesDryer:Drying"));
			UnityPlayer.RunFrames(600);
			Key(KeyCode.X);
			Key(KeyCode.Z);
			At<WashingMachine>("LaundryRoom");
			Key(KeyCode.Z);
			// Clean pyjamas taken back to the washer are refused as well as yarn.
			Assert.True(Screen.Shows("They are already clean!"));
		}

		[Fact]
		public void TheLadderOpensTheTrapdoorAndTheLampLightsTheAttic()
		{
			Play();
			Ladder ladder = At<Ladder>("Backyard");
			Key(KeyCode.Z);
			Assert.Same(ladder, G.Player.Item);
			At<StairsDown>("Hallway");
			// She drops the ladder by the hallway stairs. X at it is then refused, because it is
			// not under the trapdoor.
			Key(KeyCode.Z, 60);
			At(ladder);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("I don't want to hit the roof\nwith it!"));

			LightTheAttic();
			Assert.True(Screen.ShowsImage("Trapdoor:Open") && Screen.ShowsImage("Ladder:Extended"));
			Assert.True(Screen.ShowsImage("Lamp:On") && Screen.ShowsImage("Slippers"));
			Assert.IsType<AtticRight>(Here);

			// Taken, the lamp goes out and the attic goes dark again.
			Key(KeyCode.Z);
			Assert.False(Screen.ShowsImage("Slippers"));
			// X is set straight, without Place, so she stands at the ladder to climb down.
			G.Player.X = ladder.X;
			Key(KeyCode.X);
			Assert.IsType<Hallway>(Here);
			Assert.Equal(Here.FloorMid, G.Player.BoundingBox.Bottom, 0);

			// Out to the porch and back in, the trapdoor still shows open.
			Place(G.GetRoom("Porch"), ladder.X);
			At(ladder);
			Assert.True(Screen.ShowsImage("Trapdoor:Open"));
		}

		[Fact]
		public void ThePorchLadderLeadsUpToTheWallAboveThePorch()
		{
			Play();
			Ladder ladder = At<Ladder>("Backyard");
			Key(KeyCode.Z);
			Room porch = G.GetRoom("Porch");
			// 100 art pixels into the porch, where the dropped ladder reaches the wall above it.
			Place(porch, porch.StartX + PixGame.PixelScale * 100);
			Key(KeyCode.Z, 60);
			At(ladder);
			Key(KeyCode.X);
			Key(KeyCode.X);
			Assert.Same(G.GetRoom("WallOutsideFront"), Here);
			Assert.True(Screen.ShowsImage("HouseWallFront"));
			UnityPlayer.RunFrames(150, KeyCode.LeftArrow);
			Assert.Same(G.GetRoom("WallOutsideFront"), Here);
			// Walking left 150 frames stops her at the room's left edge without leaving
			// WallOutsideFront.
			Assert.Equal(Here.StartX, G.Player.X);
		}

		[Fact]
		public void TheAtticIsTooDarkToSeeAnythingWithoutALamp()
		{
			Play();
			At<Slippers>("AtticRight");
			Assert.True(Screen.Shows("It's too dark to\nsee anything up here."));
			Assert.False(Screen.ShowsImage("Slippers") || Screen.Shows("Wear Slippers"));
			Key(KeyCode.Z);
			Assert.Null(G.Player.Item);
		}

		[Fact]
		public void TheKittensMeowUntilTheyHaveYarnToChase()
		{
			Play();
			At<Kitten>("Hallway", -20);
			Assert.True(Screen.WaitFor(() => TextScreen.Sounds.Any(s => s.StartsWith("Meow")), 300));
			At<Yarn>("Kitchen");
			Key(KeyCode.Z);
			At<Kitten>("Hallway", -20);
			Key(KeyCode.Z, 240);
			// Print empties Sounds, so the check after the next 300 frames sees only meows from
			// those frames.
			TextScreen.Print();
			UnityPlayer.RunFrames(300);
			Assert.DoesNotContain(TextScreen.Sounds, s => s.StartsWith("Meow"));
			Assert.True(G.Kittens.All(k => k.Quiet));
			// Images hold only the last frame, so this counts the dancing kittens drawn in one
			// frame: three.
			Assert.Equal(3, TextScreen.Images.Count(i => i.StartsWith("Kitten:Dance")));

			At<Yarn>("Hallway");
			Key(KeyCode.Z);
			Assert.True(Screen.WaitFor(() => TextScreen.Sounds.Any(s => s.StartsWith("Meow")), 300));
		}

		[Fact]
		public void TheRCCarIsDrivenAndPickedUpAgain()
		{
			Play();
			RCCarAsItem item = At<RCCarAsItem>("RoofRight");
			Assert.True(Screen.Shows("Control Car"));
			Key(KeyCode.X);
			RCCar car = G.Scene.Objects.OfType<RCCar>().Single();
			Assert.Same(car, G.CameraFocusEntity);
			Assert.True(Screen.Shows("Stop Car") && Screen.ShowsImage("RCCar:DriveRight"));
			float x = car.X, playerX = G.Player.X;
			UnityPlayer.RunFrames(30, KeyCode.LeftArrow);
			// Left arrow steers the car more than 20 art pixels in 30 frames, while the girl's X
			// does not change.
			Assert.True(car.X < x - PixGame.PixelScale * 20);
			Assert.Equal(playerX, G.Player.X);
			Assert.True(Screen.ShowsImage("RCCar:DriveLeft"));

			Key(KeyCode.X);
			Assert.Same(G.Player, G.CameraFocusEntity);
			// Stopping puts the car back as an item where the driven car stood, ready to be taken
			// again.
			Assert.Equal(car.X, item.X);
			At(item);
			Key(KeyCode.Z);
			Assert.Same(item, G.Player.Item);
		}

		[Fact]
		public void TheRaincoatLetsHerTurnOnTheSprinklerThatStopsTheMowerAndTheDog()
		{
			Play();
			Sprinkler sprinkler = Yard.Neighbor.Sprinkler;
			At(sprinkler);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("I'd get soaked!"));

			At<RainCoat>("Porch");
			Key(KeyCode.Z);
			Assert.IsType<RainCoat>(G.Player.Item);
			Assert.Equal("RainCoatFlat", G.Player.Item.Image.Name);
			At(sprinkler);
			Key(KeyCode.X);
			Assert.True(sprinkler.On && Screen.ShowsImage("Sprinkler:On"));
			// The dog is not drawn howling or sitting once the sprinkler runs.
			Assert.False(Screen.ShowsImage("Dog:HowlRight") || Screen.ShowsImage("Dog:SitRight"));

			Assert.True(Screen.WaitFor(() => Screen.Shows("Yikes! Who turned\non my sprinkler?"), 900));
			Assert.False(Yard.Neighbor.Mowing);
			Assert.True(Screen.WaitFor(() => !Screen.ShowsImage("Neighbor:WalkLeft"), 600));
			// Sounds are emptied again so the 400-frame check sees only barks from those frames.
			TextScreen.Print();
			UnityPlayer.RunFrames(400);
			Assert.DoesNotContain("Bark", TextScreen.Sounds);
		}

		[Fact]
		public void ThePauseMenuRestartsTheHouseAndLeadsBackToTheCollection()
		{
			Play();
			At<Yarn>("Kitchen");
			Key(KeyCode.Z);
			Key(KeyCode.Escape);
			Assert.True(Screen.Shows("Resume") && Screen.Shows("How to Play") && Screen.Shows("Main Menu"));
			Assert.True(PixGame.Instance.Paused);
			Key(KeyCode.DownArrow);
			Key(KeyCode.DownArrow);
			// Two downs from Resume land on the third entry, the one that asks to restart; Y
			// confirms.
			Key(KeyCode.Return);
			Assert.True(Screen.Shows("Are you sure you want to restart?"));
			Key(KeyCode.Y);
			Assert.IsType<FrontStreet>(Here);
			Assert.Null(G.Player.Item);
			Assert.True(Screen.Shows("Finally home..."));

			Key(KeyCode.Escape);
			Key(KeyCode.UpArrow);
			// Up from Resume wraps or steps to Main Menu. The scene switch happens at the end of
			// the frame that asked for it.
			Key(KeyCode.Return, 5);
			Assert.Equal("MainMenu", UnityPlayer.SceneName);
			Assert.True(Screen.Shows("Quiet, Please!"));
		}

		[Fact]
		public void ReturnHeldOverTheLoadFromMainMenuLeavesTheCollectionMenuShowing()
		{
			Play();
			Key(KeyCode.Escape);
			Key(KeyCode.UpArrow);
			// Return goes down in the first frame, and MainMenu is loaded at the end of that
			// frame. In the second frame Return is still held but was held before, so GetKeyDown
			// is false and the new menu must not act on it.
			UnityPlayer.RunFrames(2, KeyCode.Return);
			UnityPlayer.RunFrames(70);
			Assert.Equal("MainMenu", UnityPlayer.SceneName);
			Assert.True(Screen.Shows("Quiet, Please! [yellow]"));
		}

		static void TryTheBed(string answer)
		{
			At<Bed>("Bedroom");
			Key(KeyCode.X);
			// Passing the expected line as the message puts it in the failure output.
			Assert.True(Screen.Shows(answer), answer);
		}

		[Fact]
		public void TheBedWaitsForAQuietHouseThenTheEndingRollsTheCredits()
		{
			Play();
			TryTheBed("I can't sleep with\nthe TV blaring!");
			// Left alone for 3600 frames, Dad falls asleep, so the X that follows turns the TV off
			// for good.
			UnityPlayer.RunFrames(3600);
			At(TV.Instance);
			Key(KeyCode.X);
			TryTheBed("I can still hear\nMom's music!");
			LightTheAttic();
			At<Slippers>("AtticRight");
			Key(KeyCode.X);
			At(PhoneDock.Instance);
			Key(KeyCode.X);
			TryTheBed("Not with all that\nnoise next door!");
			At<RainCoat>("Porch");
			Key(KeyCode.Z);
			Sprinkler sprinkler = Yard.Neighbor.Sprinkler;
			At(sprinkler);
			Key(KeyCode.X);
			// The result is not checked here. The next TryTheBed shows the mowing has stopped.
			Screen.WaitFor(() => !Yard.Neighbor.Mowing, 900);
			TryTheBed("The kittens won't\nstop meowing!");
			Key(KeyCode.Z, 60);
			At<Yarn>("Kitchen");
			Key(KeyCode.Z);
			At<Kitten>("Hallway", 10);
			Key(KeyCode.Z, 60);
			TryTheBed("I need my pyjamas!");
			At<Pyjamas>("Bedroom");
			Key(KeyCode.Z);
			TryTheBed("Ew, my pyjamas\nare dirty!");
			Wash();
			TryTheBed("My pyjamas are\nstill wet!");
			Dry();
			At<Bed>("Bedroom");
			Key(KeyCode.X);
			// Sleeping, she is drawn in the bed instead of walking.
			Assert.True(Screen.ShowsImage("Bed:GirlSleep") && !Screen.ShowsImage("Girl:WalkLeft"));

			// The ending: the house fades out, the credits roll, then the game-over popup.
			Assert.True(Screen.WaitFor(() => Screen.Shows("Quiet, Please!\n\n\nA Brarafen Software Game"), 400));
			Assert.True(G.InCredits);
			Assert.False(Screen.ShowsImage("Bedroom"));
			Assert.True(Screen.WaitFor(() => Screen.Shows("be sure\nto check out our other games!"), 7000));
			Assert.True(Screen.Shows("Main Menu"));
			// Return on the game-over popup gives a screen showing Resume, the pause menu's first
			// entry.
			Key(KeyCode.Return);
			Assert.True(Screen.Shows("Resume"));
		}
	}
}
