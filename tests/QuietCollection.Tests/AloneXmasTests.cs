/*
 * Plays Quiet Christmas frame by frame through menu choices and key presses, then checks the
 * screen's text and images, the sounds played and the state of the game's objects. Most tests
 * begin with Choose or Play. Play continues from the intro that Choose has started, so they run in
 * that order. Place moves the girl by setting her position directly, while WalkTo holds arrow keys
 * until she arrives. DoChores and FixTree set puzzles to their solved state, so the bedtime and
 * ending checks don't have to replay them. Shared state is read through InGame.Instance and other
 * singletons after the scene has loaded.
 */
using System.Linq;
using AdventureLib;
using AloneXmas;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace QuietCollection.Tests
{
	/// <summary>Quiet Christmas, chosen from the menu: its jobs, then the rules they rest on.</summary>
	public class AloneXmasTests
	{
		static InGame Game { get { return InGame.Instance; } }
		/// <summary>
		/// Looked up through InGame on every access, so after a restart this returns the new
		/// player; the restart test relies on that to see a different object.
		/// </summary>
		static AlonePlayer Girl { get { return InGame.Instance.Player; } }

		/// <summary>The menu's second game, chosen: its intro begins.</summary>
		static void Choose()
		{
			Screen.StartMenuPastLogo();
			UnityPlayer.Press(KeyCode.DownArrow);
			UnityPlayer.Press(KeyCode.Return);
			// The 70 frames run after the menu choice, so callers start from an intro that is
			// already under way.
			UnityPlayer.RunFrames(70);
		}

		/// <summary>The game chosen, the intro skipped and her opening lines cut short.</summary>
		static void Play()
		{
			Choose();
			// Return skips the intro and puts her in the bedroom frozen, as the intro test shows
			// with CanMove false. Unfreeze lets keys move her at once.
			UnityPlayer.Press(KeyCode.Return);
			Girl.Unfreeze();
		}

		/// <summary>
		/// Casts the named room to its subclass so tests can reach members such as Sink, XmasTree
		/// or GarageDoor; a wrong T throws InvalidCastException.
		/// </summary>
		static T Room<T>(string name) where T : Room
		{
			return (T)Game.GetRoom(name);
		}

		/// <summary>Puts her middle at art pixel x of a room, standing on its floor.</summary>
		static void Place(string room, float x)
		{
			Room r = Game.GetRoom(room);
			Girl.Room = r;
			// Art pixels are scaled by PixelScale and offset by the room's StartX. For example, if
			// StartX were 1000 and PixelScale 4, pixel 26 would give MidX 1104.
			Girl.MidX = r.StartX + x * PixGame.PixelScale;
			// Y is her top edge, so taking her height off FloorMid stands her feet on the floor.
			Girl.Y = r.FloorMid - Girl.Height;
			Girl.Stop();
			// SetRoom shows the new room and MoveCameraInstantly snaps the camera there. The four
			// frames let prompts update before callers check them.
			Game.SetRoom(r);
			Game.MoveCameraInstantly = true;
			UnityPlayer.RunFrames(4);
		}

		static void Key(KeyCode key, int frames = 0)
		{
			UnityPlayer.Press(key);
			UnityPlayer.RunFrames(frames);
		}

		/// <summary>Holds an arrow until her middle reaches art pixel x of a room, or something stops her.</summary>
		static void WalkTo(string room, float x)
		{
			float target = Game.GetRoom(room).StartX + x * PixGame.PixelScale;
			// Ends within one art pixel of the target, or after 10 frames in a row in which X did
			// not change. A closed door therefore ends the walk instead of looping forever.
			for (int stuck = 0; stuck < 10 && System.Math.Abs(Girl.MidX - target) > PixGame.PixelScale; )
			{
				float before = Girl.X;
				// The arrow is chosen each frame from her side of the target, so an overshoot
				// turns her back.
				UnityPlayer.RunFrame(Girl.MidX < target ? KeyCode.RightArrow : KeyCode.LeftArrow);
				stuck = Girl.X == before ? stuck + 1 : 0;
			}
			// 20 more frames let a room change or door prompt settle before the caller checks.
			UnityPlayer.RunFrames(20);
		}

		static T Find<T>()
		{
			// Searches every object in the scene, not just the current room; First throws if there
			// is none.
			return Game.Scene.Objects.OfType<T>().First();
		}

		/// <summary>Through the game's objects: Santa down, the furnace on, the brother ready for bed.</summary>
		static void DoChores()
		{
			// Each line sets one chore the bed asks about (Santa, furnace, then the brother's
			// stocking, presents and snack) without playing it out.
			Santa.Instance.Collapsed = true;
			Furnace.Instance.Running = true;
			var living = Room<LivingRoom>("LivingRoom");
			living.Stockings.Animation.PlaySequence("WithBrother");
			living.XmasTree.XmasPresents.Animation.PlaySequence("WithBrother");
			// Milk and cookies together on the end table are what make ReadyForSanta true in the
			// brother test.
			living.EndTable.AddItem(new Milk(), true);
			living.EndTable.AddItem(new Cookies(), true);
			// Called after the stocking, presents and snack are in place; the bed test reads
			// ReadyForBed as true right after.
			Brother.Instance.StartWander();
		}

		/// <summary>By keys in the living room: unplugged, the bad bulb out, a new light in, plugged in.</summary>
		static void FixTree()
		{
			// Unplugging at pixel 26 comes first; pressing X at the tree (44) while it is still
			// plugged in only gets a refusal, as the tree-lights test shows.
			Place("LivingRoom", 26);
			Key(KeyCode.X);
			Place("LivingRoom", 44);
			Key(KeyCode.X);
			// The new light is handed to her directly, not cut from the neighbour's tree.
			Girl.Item = new XmasLight();
			Key(KeyCode.Z);
			Place("LivingRoom", 26);
			// Two extra frames after plugging in, as in the tree-lights test, before Ready or the
			// twinkle can be seen.
			Key(KeyCode.X, 2);
		}

		[Fact]
		public void TheIntroPlaysAKeySkipsItAndSheStartsInHerBedroom()
		{
			Choose();
			UnityPlayer.RunFrames(300);
			Assert.Equal("QuietXmas", UnityPlayer.SceneName);
			Assert.True(Screen.Shows("Quiet Christmas"));
			// CameraDY is still 50 after 300 frames because the intro camera is still moving; the
			// intro-steps test waits for it to reach 0.
			Assert.Equal(50, Game.Scene.CameraDY);
			Assert.Null(Girl.Room);

			UnityPlayer.Press(KeyCode.Return);
			Assert.IsType<Bedroom>(Girl.Room);
			Assert.Same(Girl.Room, Game.CurrentRoom);
			Assert.True(Screen.Shows("I just want to go to bed"));
			Assert.True(Screen.ShowsImage("Bedroom") && Screen.ShowsImage("Girl:WalkLeft"));
			// She starts frozen, which is why Play calls Unfreeze.
			Assert.False(Girl.CanMove);
		}

		[Fact]
		public void SheWalksThroughSideDoorsStairsAndDoorsIntoTheNextRoom()
		{
			Play();
			// Pixel 125 is past the bedroom's side door, so the walk stops against it while it is
			// shut; X opens it and the next walk goes through.
			WalkTo("Bedroom", 125);
			Assert.IsType<Bedroom>(Game.CurrentRoom);
			Assert.True(Screen.Shows("Open Door"));
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("SideDoorOpen"));
			WalkTo("Hallway", 32);
			Assert.IsType<Hallway>(Game.CurrentRoom);
			Assert.True(Screen.Shows("Go Downstairs") && Screen.ShowsImage("KittyBed"));

			// 60 frames give the trip downstairs time to finish before the kitchen is checked.
			Key(KeyCode.X, 60);
			Assert.IsType<Kitchen>(Game.CurrentRoom);
			Assert.True(Screen.ShowsImage("Fridge:Closed") && Screen.ShowsImage("StairsUp"));
			Assert.Contains("Ladder", TextScreen.Sounds);

			// Walk and X are done twice; only after the second press is she on the porch, with the
			// living room no longer drawn.
			WalkTo("LivingRoom", 106);
			Key(KeyCode.X);
			WalkTo("LivingRoom", 106);
			Key(KeyCode.X);
			Assert.IsType<Porch>(Game.CurrentRoom);
			Assert.True(Screen.ShowsImage("Porch") && !Screen.ShowsImage("LivingRoom"));
		}

		[Fact]
		public void SheTakesUsesAndDropsItems()
		{
			Play();
			Place("BackRoomBack", 44);
			Assert.True(Screen.Shows("Take Branch"));
			// Z acts with or on the held item: the first takes the branch and the second puts it
			// on the snowman.
			Key(KeyCode.Z);
			Assert.IsType<Branch>(Girl.Item);
			Assert.True(Screen.Shows("Put Branch on Snowman"));
			Key(KeyCode.Z);
			Assert.IsType<Branch>(Find<Snowman>().Item);

			// The third Z takes the branch back off the snowman, so she still holds it when Drop
			// Branch is offered at 80.
			Key(KeyCode.Z);
			Place("BackRoomBack", 80);
			Assert.True(Screen.Shows("Drop Branch"));
			// 60 frames after dropping, before the branch's room and image are checked.
			Key(KeyCode.Z, 60);
			Assert.Null(Girl.Item);
			Assert.Same(Game.GetRoom("BackRoomBack"), Find<Branch>().Room);
			Assert.True(Screen.ShowsImage("Branch"));
		}

		[Fact]
		public void ContainersOpenCloseAndGiveWhatTheyHold()
		{
			Play();
			// 112.5 is at the fridge; the priority test also gets Open Fridge at 107.
			Place("Kitchen", 112.5f);
			Assert.False(Screen.ShowsImage("Milk"));
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Fridge:Open") && Screen.ShowsImage("Milk"));
			Assert.True(Screen.Shows("Take Milk") && Screen.Shows("Close Fridge"));
			Key(KeyCode.Z);
			Assert.IsType<Milk>(Girl.Item);
			Assert.True(Screen.Shows("Put Milk in Fridge"));
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Fridge:Closed"));
			Assert.Contains("DefaultItem", TextScreen.Sounds);
		}

		[Fact]
		public void SantaIsDeflatedWithTheSnowmansBranch()
		{
			Play();
			Place("BackRoomBack", 44);
			Key(KeyCode.Z);
			Place("FrontYard", 28);
			Assert.True(Screen.Shows("Poke Santa with Branch"));
			// Two frames after the poke are enough for Collapsed to be set and the branch used up.
			Key(KeyCode.Z, 2);
			Assert.True(Santa.Instance.Collapsed);
			Assert.Null(Girl.Item);
			Assert.True(Screen.ShowsImage("Santa:Collapse"));
			Assert.Contains("SantaCollapse", TextScreen.Sounds);
		}

		[Fact]
		public void TheTreeLightsAreFixedWithTheNeighboursBulb()
		{
			Play();
			Place("LivingRoom", 44);
			Key(KeyCode.X);
			// X at the tree while it is still plugged in only gets a refusal.
			Assert.True(Screen.Shows("I don't want to"));
			Place("LivingRoom", 26);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("Plug in Xmas Tree"));
			Place("LivingRoom", 44);
			Key(KeyCode.X);
			Assert.False(Screen.Shows("Remove Bad Bulb"));

			Place("Garage", 72.5f);
			Key(KeyCode.Z);
			Assert.IsType<WireCutters>(Girl.Item);
			Place("FrontYard", 49.5f);
			Assert.True(Screen.Shows("Cut Power Cord"));
			// The first Z with the cutters cuts the neighbour's cord and turns that tree off. The
			// second takes a light from it, and that light replaces the cutters in her hand.
			Key(KeyCode.Z);
			Assert.True(Screen.ShowsImage("Tree:Off"));
			Key(KeyCode.Z);
			Assert.IsType<XmasLight>(Girl.Item);

			Place("LivingRoom", 44);
			Key(KeyCode.Z);
			Place("LivingRoom", 26);
			Key(KeyCode.X, 2);
			Assert.True(Room<LivingRoom>("LivingRoom").XmasTree.Ready);
			Assert.True(Screen.ShowsImage("XmasTree:Twinkle"));
		}

		[Fact]
		public void TheWrenchGoesInTheToolboxWhileDadWorksOnTheFurnace()
		{
			Play();
			Place("BedroomBrother", 105);
			Key(KeyCode.Z);
			Assert.IsType<Wrench>(Girl.Item);
			Place("LaundryRoom", 50);
			Assert.True(Screen.Shows("Looks like Dad"));
			var dad = Find<Dad>();
			// The wrench is refused while WorkingLeft is false and accepted once it is true, so
			// each state is waited for in turn, up to 900 frames each.
			Assert.True(Screen.WaitFor(() => !dad.WorkingLeft, 900));
			Key(KeyCode.Z);
			Assert.True(Screen.Shows("I don't want Dad"));
			Assert.True(Screen.WaitFor(() => dad.WorkingLeft, 900));
			Key(KeyCode.Z);
			Assert.True(dad.HaveWrench);
			// Up to 1200 frames for the furnace to start after Dad has the wrench.
			Assert.True(Screen.WaitFor(() => Furnace.Instance.Running, 1200));
			Assert.True(Screen.Shows("Ahh, warmth!"));
		}

		[Fact]
		public void CookiesAreMixedFromTheJarsAndBakedInTheOven()
		{
			Play();
			// The ladder at 53.5 in the backyard is carried into the kitchen and put down; 120
			// frames pass before it is looked up.
			Place("Backyard", 53.5f);
			Key(KeyCode.Z);
			Place("Kitchen", 60);
			Key(KeyCode.Z, 120);
			var ladder = Find<Ladder>();
			var kitchen = Game.GetRoom("Kitchen");
			Place("DiningRoom", 91);
			Key(KeyCode.Z);
			Assert.IsType<MixingBowl>(Girl.Item);
			Place("Kitchen", 40);
			Key(KeyCode.Z);
			Assert.True(Screen.Shows("Butter, check!"));
			Key(KeyCode.Z);
			Assert.True(Screen.Shows("I've already added"));
			string[] said = { "Rice? In cookies?", "Flour, check!", "Sugar, check!" };
			for (int jar = 0; jar < 3; jar++)
			{
				// The ladder is moved under each jar in turn, at art pixels 52, 62 and 72, and she
				// is put at its middle.
				ladder.X = kitchen.StartX + (52 + jar * 10) * PixGame.PixelScale;
				Girl.MidX = ladder.MidX;
				UnityPlayer.RunFrames(2);
				// Only the first jar needs an X to extend the ladder; it stays extended after
				// that, so KeyCode.None keeps later rounds the same length before the climbing X.
				Key(jar == 0 ? KeyCode.X : KeyCode.None);
				Key(KeyCode.X);
				Assert.True(Girl.OnLadder);
				Key(KeyCode.Z);
				// The first jar's reply is a refusal; the other two add flour and sugar.
				Assert.True(Screen.Shows(said[jar]));
				Key(KeyCode.X);
			}
			// The bowl keeps its name until the garage step turns it into dough.
			Assert.Equal("Mixing Bowl", Girl.Item.Name);

			Place("Garage", 97.5f);
			Key(KeyCode.X);
			// 130 frames at garage pixel 97.5 before the dough is checked.
			Key(KeyCode.Z, 130);
			Assert.True(Screen.Shows("That's all of"));
			Assert.Equal("Cookie Dough", Girl.Item.Name);

			Place("Kitchen", 97.5f);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("There is a cookie"));
			Key(KeyCode.Z);
			Assert.True(Screen.Shows("Bake Cookies"));
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Stove:Cooking"));
			// 610 frames of baking before the timer sound is looked for.
			UnityPlayer.RunFrames(610);
			Assert.Contains("TimerRingHigh", TextScreen.Sounds);
			Key(KeyCode.X);
			Key(KeyCode.Z);
			Assert.IsType<Cookies>(Girl.Item);
		}

		[Fact]
		public void TheBrotherGoesToBedOnceHisStockingPresentAndSantasSnackAreReady()
		{
			Play();
			Place("LaundryRoom", 91.5f);
			Key(KeyCode.X);
			Key(KeyCode.Z);
			Assert.IsType<BrotherStocking>(Girl.Item);
			Place("LivingRoom", 59.5f);
			// Two frames let the stocking animation switch before the image check.
			Key(KeyCode.Z, 2);
			Assert.True(Screen.ShowsImage("Stockings:WithBrother"));

			Place("Garage", 13.5f);
			Key(KeyCode.X);
			Key(KeyCode.Z);
			Assert.IsType<Tape>(Girl.Item);
			Place("BedroomParents", 101.5f);
			// 60 frames for the tape hand-off in the parents' room, after which the present exists
			// in the scene.
			Key(KeyCode.Z, 60);
			Assert.True(Screen.Shows("Thanks, Dear."));
			var present = Find<BrotherPresent>();
			// She is moved onto the present wherever the game put it.
			Girl.MidX = present.MidX;
			Key(KeyCode.Z);
			Assert.Same(present, Girl.Item);
			Place("LivingRoom", 44);
			Key(KeyCode.Z, 2);
			Assert.True(Screen.ShowsImage("XmasPresents:WithBrother"));

			Place("Kitchen", 112.5f);
			Key(KeyCode.X);
			Key(KeyCode.Z);
			Place("LivingRoom", 74.5f);
			Key(KeyCode.Z);
			// The milk from the fridge goes on the table with the first Z, and cookies are then
			// handed to her directly instead of being baked.
			Girl.Item = new Cookies();
			Key(KeyCode.Z);
			Assert.True(Room<LivingRoom>("LivingRoom").EndTable.ReadyForSanta);
			// ReadyForBed is set some frames later, not at once, so it is waited for, up to 3000
			// frames.
			Assert.True(Screen.WaitFor(() => Brother.Instance.ReadyForBed, 3000));

			Place("BedroomBrother", 60);
			Assert.True(Screen.WaitFor(() => Brother.Instance.InBed, 3000));
			Assert.True(Screen.ShowsImage("BrotherBed:BrotherInBed"));
		}

		[Fact]
		public void TheSinkIsTurnedOffAgain()
		{
			Play();
			Place("Kitchen", 85);
			Key(KeyCode.X);
			Assert.True(Room<Kitchen>("Kitchen").Sink.On);
			Assert.True(Screen.ShowsImage("Sink:On") && Screen.Shows("Turn Water off"));
			Assert.Contains("Faucet", TextScreen.Sounds);
			Key(KeyCode.X);
			Assert.False(Room<Kitchen>("Kitchen").Sink.On);
			Assert.True(Screen.ShowsImage("Sink:Off"));
		}

		[Fact]
		public void FiveSnowballsSendTheSingingNeighbourHome()
		{
			Play();
			var yard = Room<FrontYard>("FrontYard");
			yard.AddObject(yard.Neighbor);
			yard.AddObject(yard.Dog);
			// His MidX is turned back into art pixels of the yard, and she is put 36 pixels to his
			// left.
			Place("FrontYard", (yard.Neighbor.MidX - yard.StartX) / PixGame.PixelScale - 36);
			Assert.Contains("XmasCarol", TextScreen.Sounds);
			for (int i = 0; i < 5; i++)
			{
				Key(KeyCode.Z);
				Assert.IsType<Snowball>(Girl.Item);
				Assert.True(Screen.Shows("Throw Snowball"));
				// One frame of RightArrow turns her toward him before the throw.
				UnityPlayer.RunFrame(KeyCode.RightArrow);
				Key(KeyCode.Z, 60);
				// RunOff stays false through four hits and turns true on the fifth, when i is 4.
				Assert.Equal(i == 4, Peabody.Instance.RunOff);
			}
			Assert.True(Screen.Shows("I warned you!!"));
			Assert.True(Screen.ShowsImage("Neighbor:WalkLeft"));
		}

		[Fact]
		public void TheBedRefusesWhileAChoreIsLeftAndSaysWhich()
		{
			Play();
			Place("Bedroom", 21);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("That stupid noisy"));
			// Each chore is done only after the bed names it, so every refusal is seen in turn:
			// Santa, then the tree, the furnace and the brother.
			Santa.Instance.Collapsed = true;
			Key(KeyCode.X);
			Assert.True(Screen.Shows("I need the tree lights"));
			FixTree();
			Place("Bedroom", 21);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("It is too cold to sleep!"));
			Furnace.Instance.Running = true;
			Key(KeyCode.X);
			Assert.True(Screen.Shows("I need to get my"));
			Assert.IsType<Hallway>(Brother.Instance.Room);

			DoChores();
			Assert.True(Brother.Instance.ReadyForBed);
			var sink = Room<Kitchen>("Kitchen").Sink;
			// Interact is called on the sink directly: the first call turns it on so the bed
			// complains about the water, and the second turns it off so she can sleep.
			sink.Interact(Girl);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("Oops - I left the"));
			sink.Interact(Girl);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("Finally!"));
			Assert.False(Girl.CanMove);
			// 125 frames after lying down the singing starts, with the neighbour in the front
			// yard.
			UnityPlayer.RunFrames(125);
			Assert.True(Screen.Shows("What's that sound?"));
			Assert.Same(Game.GetRoom("FrontYard"), Peabody.Instance.Room);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("caroling going on!"));
		}

		[Fact]
		public void GoingToBedPlaysTheEndingTheCreditsAndTheGameOverPopup()
		{
			Play();
			FixTree();
			DoChores();
			// With RunOff already true, X at the bed goes straight to sleep instead of the carol
			// scene in the bed test.
			Peabody.Instance.RunOff = true;
			Place("Bedroom", 21);
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Bed:GirlSleep"));
			Assert.False(Screen.Shows("Interact"));

			UnityPlayer.RunFrames(60 * 9);
			Assert.True(Screen.ShowsImage("Kitten:DanceRight") && Screen.ShowsImage("LivingRoom"));
			TextScreen.Print();
			Assert.True(Screen.WaitFor(() => Screen.Shows("Quiet Christmas"), 60 * 15));
			Assert.Contains("SleighBells", TextScreen.Sounds);
			Assert.False(Screen.ShowsImage("LivingRoom"));
			// Return during the credits pauses with Close [Return], and a second Return lets the
			// credits carry on.
			Key(KeyCode.Return);
			Assert.True(Screen.Shows("Close [Return]") && AloneXmasGame.Instance.Paused);
			Key(KeyCode.Return);
			Assert.False(AloneXmasGame.Instance.Paused || Screen.Shows("Close [Return]"));
			Assert.True(Screen.WaitFor(() => Screen.Shows("Thanks for playing!"), 60 * 70));
			Assert.False(Screen.Shows("Quiet Christmas"));

			Key(KeyCode.Return);
			Assert.True(Screen.Shows("Resume [yellow]"));
			// UpArrow from Resume lands on the main menu entry, as in the restart test.
			Key(KeyCode.UpArrow);
			Key(KeyCode.Return, 1);
			Assert.Equal("MainMenu", UnityPlayer.SceneName);
		}

		[Fact]
		public void TheGarageDoorSwitchOpensTheWayToTheBackyard()
		{
			Play();
			Place("Garage", 20);
			// Walking left past pixel 0 while the door is shut leaves her in the garage.
			WalkTo("Garage", -20);
			Assert.IsType<Garage>(Game.CurrentRoom);
			Place("Garage", 56.5f);
			// 90 frames after the switch the sound has played but the door is not yet open; it is
			// then waited for up to 240 more.
			Key(KeyCode.X, 90);
			Assert.Contains("GarageDoor", TextScreen.Sounds);
			Assert.False(Room<Garage>("Garage").GarageDoor.Open);
			Assert.True(Screen.WaitFor(() => Room<Garage>("Garage").GarageDoor.Open, 240));
			Assert.True(Screen.ShowsImage("GarageDoor:Open"));
			WalkTo("Garage", -20);
			Assert.IsType<Backyard>(Game.CurrentRoom);
		}

		[Fact]
		public void TheLadderExtendsAndIsClimbedButNotInTheHouseUpstairs()
		{
			Play();
			Place("Backyard", 53.5f);
			Key(KeyCode.X);
			Assert.True(Screen.ShowsImage("Ladder:Extended") && Screen.Shows("Climb Ladder"));
			float floorY = Girl.Y;
			Key(KeyCode.X);
			Assert.True(Girl.OnLadder && Girl.Y < floorY);
			float x = Girl.X;
			// Arrow keys don't move her sideways while she is on the ladder.
			UnityPlayer.RunFrames(20, KeyCode.RightArrow);
			Assert.Equal(x, Girl.X);
			Key(KeyCode.X);
			Assert.False(Girl.OnLadder);
			Assert.Equal(floorY, Girl.Y);

			Key(KeyCode.Z);
			Assert.IsType<Ladder>(Girl.Item);
			Place("Hallway", 60);
			// Carried upstairs and put down in the hallway, the ladder can't be climbed there.
			Key(KeyCode.Z, 120);
			Girl.MidX = Find<Ladder>().MidX;
			Key(KeyCode.X);
			Assert.True(Screen.Shows("There isn't enough"));
		}

		[Fact]
		public void TicklingTheBrotherSendsHimWandering()
		{
			Play();
			Place("BedroomBrother", 40);
			// He is moved onto her and two frames let the prompt appear.
			Brother.Instance.MidX = Girl.MidX;
			UnityPlayer.RunFrames(2);
			Assert.True(Screen.Shows("Tickle Brother"));
			Key(KeyCode.X);
			Assert.True(Screen.Shows("Hee hee!"));
			Assert.Equal(EActorBehavior.Wander, Brother.Instance.Behavior);
		}

		[Fact]
		public void ThePauseMenuResumesAndShowsHowToPlayAndAbout()
		{
			Play();
			Key(KeyCode.Escape);
			// No Purchase entry when not in trial; the trial test shows the Purchase popup only in
			// trial mode.
			Assert.True(Screen.Shows("Resume [yellow]") && Screen.Shows("Rate Game") && !Screen.Shows("Purchase"));
			Assert.True(AloneXmasGame.Instance.Paused);
			Key(KeyCode.DownArrow);
			Key(KeyCode.Return);
			Assert.True(Screen.Shows("Hold the arrow buttons to move."));
			Key(KeyCode.Return);
			Assert.False(Screen.Shows("Hold the arrow"));
			// Two more downs from How to Play reach About.
			Key(KeyCode.DownArrow);
			Key(KeyCode.DownArrow);
			Key(KeyCode.Return);
			Assert.True(Screen.Shows("Quiet Christmas v1.8"));
			Key(KeyCode.Escape);
			Assert.False(Screen.Shows("Quiet Christmas v1.8"));
			Key(KeyCode.Escape);
			Assert.False(AloneXmasGame.Instance.Paused);
			Assert.False(Screen.Shows("Resume"));
		}

		[Fact]
		public void RestartIsConfirmedAndMainMenuLeavesForTheCollection()
		{
			Play();
			Place("Kitchen", 60);
			var oldGirl = Girl;
			Key(KeyCode.Tab);
			Key(KeyCode.DownArrow);
			Key(KeyCode.DownArrow);
			Key(KeyCode.Return);
			Assert.True(Screen.Shows("Are you sure you want to restart?"));
			// Return on the confirmation doesn't restart, since the player is the same object.
			// Only Y does, giving a new player, three kittens and the bedroom.
			Key(KeyCode.Return);
			Assert.False(Screen.Shows("Are you sure"));
			Assert.Same(oldGirl, Girl);
			Key(KeyCode.Return);
			Key(KeyCode.Y);
			Assert.NotSame(oldGirl, Girl);
			Assert.Equal(3, Game.Kittens.Count);
			Assert.IsType<Bedroom>(Game.CurrentRoom);
			Assert.False(AloneXmasGame.Instance.Paused);

			Key(KeyCode.Escape);
			Assert.False(Screen.Shows("Are you sure"));
			Key(KeyCode.UpArrow);
			Assert.True(Screen.Shows("Main Menu [yellow]"));
			Key(KeyCode.Return, 1);
			Assert.Equal("MainMenu", UnityPlayer.SceneName);
			Assert.True(Screen.Shows("Quiet, Please!"));
		}

		/// <summary>The garage, the brother's room and the parents' room: the doors InGame gates in the trial.</summary>
		static void TryTheGatedDoors(bool trial)
		{
			Place("Porch", 3);
			Key(KeyCode.X);
			// With the trial off the porch's left door opens; in the trial it stays shut and the
			// upsell text shows.
			Assert.Equal(!trial, Game.GetRoom("Porch").LeftDoor.Open);
			Assert.Equal(trial, Screen.Shows("Uh oh - you can't go in there"));
			// Return is pressed in both modes, to clear any message before the next door.
			Key(KeyCode.Return);
			Place("Hallway", 125);
			Key(KeyCode.X);
			Assert.Equal(!trial, Game.GetRoom("Hallway").RightDoor.Open);
			Key(KeyCode.Return);
			Place("Hallway", 51);
			Key(KeyCode.X);
			// With the trial off, X at hallway pixel 51 takes her into the brother's room; in the
			// trial she stays in the hallway and the Purchase popup shows.
			Assert.Equal(trial, Game.CurrentRoom is Hallway);
			Assert.Equal(trial, Screen.Shows("Purchase [Y]"));
		}

		[Fact]
		public void ThroughTheMenuTheTrialIsOffAndTheGatedDoorsOpen()
		{
			Play();
			TryTheGatedDoors(false);
			Assert.IsType<BedroomBrother>(Game.CurrentRoom);
		}

		[Fact]
		public void WithoutTheMenuTheTrialGatedDoorsShowTheUpsellAndStayShut()
		{
			// Loading the scene directly, not from the menu, leaves IsTrialMode on.
			Screen.Reset();
			UnityPlayer.LoadScene("QuietXmas");
			UnityPlayer.RunFrame();
			UnityPlayer.Press(KeyCode.Return);
			Girl.Unfreeze();
			TryTheGatedDoors(true);
			Assert.True(AloneXmasGame.Instance.Paused);
			// Y closes the popup and unpauses, but the game stays in trial, so the door refuses
			// again.
			Key(KeyCode.Y);
			Assert.False(AloneXmasGame.Instance.Paused);
			Assert.True(AloneXmasGame.Instance.IsTrialMode);
			Key(KeyCode.X);
			Assert.True(Screen.Shows("Uh oh"));
		}

		[Fact]
		public void SheActsOnTheNearestOfTheHighestPriorityObjectsSheTouches()
		{
			Play();
			// At each spot two objects touch her; the prompt names the one the game ranks highest
			// and nearest.
			Place("LivingRoom", 38);
			Assert.True(Screen.Shows("Remove Bad Bulb"));
			Place("Kitchen", 102);
			Assert.True(Screen.Shows("Open Oven"));
			Place("Kitchen", 107);
			Assert.True(Screen.Shows("Open Fridge"));
			Place("Hallway", 51);
			// The brother is put exactly where she stands at the hallway door, and Tickle Brother
			// is offered over the door.
			Brother.Instance.Room = Girl.Room;
			Brother.Instance.MidX = Girl.MidX;
			Brother.Instance.Y = Girl.Y;
			UnityPlayer.RunFrames(4);
			Assert.True(Screen.Shows("Tickle Brother"));
		}

		[Fact]
		public void TheIntroStepsEndByTimeOrByWhereTheCameraIs()
		{
			Choose();
			// The title is absent at frame 230 after Choose and present within 30 more, so it
			// appears between 230 and 260.
			UnityPlayer.RunFrames(60 * 4 - 10);
			Assert.False(Screen.Shows("Quiet Christmas"));
			Assert.True(Screen.WaitFor(() => Screen.Shows("Quiet Christmas"), 30));
			Assert.True(Screen.WaitFor(() => Game.Scene.CameraDY == 0, 60 * 20));
			// The camera ends at the bottom of the room: RoomHeight minus ScreenHeight.
			Assert.Equal(AdventureLib.Room.RoomHeight - AloneXmasGame.Instance.ScreenHeight, Game.Scene.CameraY);
			UnityPlayer.RunFrames(60 * 6 + 10);
			// About six seconds after the camera stops, the fade is still under way with no room
			// set; 90 more frames put her in the bedroom.
			Assert.True(Game.FadeLevel < 1 && Girl.Room == null);
			UnityPlayer.RunFrames(90);
			Assert.IsType<Bedroom>(Girl.Room);
			Assert.True(Screen.Shows("I just want to go to bed"));
		}
	}
}
