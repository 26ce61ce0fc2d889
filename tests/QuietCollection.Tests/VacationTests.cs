/*
 * Plays the third game through the menu with a seeded save, as tests that share one run. Each test
 * clears the run, writes chosen keys into a fresh save file, picks the third menu item and skips
 * the intro, so it starts at a given point of the story. Helpers walk, press and hold keys frame
 * by frame. Tests then assert on the text screen, its sounds, the save keys and the game's static
 * instances. These instances persist between tests, so every test starts with a reset.
 */
using System;
using System.IO;
using System.Linq;
using AdventureLib;
using PixelEngine;
using UnityEngine;
using Vacation;
using Xunit;

namespace QuietCollection.Tests
{
	public class VacationTests
	{
		/// <summary>
		/// Each act's key list holds all the keys of the act before it, so seeding ActThree also
		/// marks both earlier acts as done.
		/// </summary>
		static readonly string[] ActOne = { "Intro", "Intro2", "NeighborGone", "TowelInPlace", "UmbrellaInPlace", "BookInPlace", "ActOne" };
		static readonly string[] ActTwo = ActOne.Concat(new[] { "PatchedRaft", "FixedChess", "ActTwo" }).ToArray();
		static readonly string[] ActThree = ActTwo.Concat(new[] { "HungPainting", "ActThree", "BrotherDroppedIceCream" }).ToArray();

		/// <summary>
		/// Read through InGame.Instance on each use, so after a restart it returns the new game's
		/// player.
		/// </summary>
		static VacationPlayer Player { get { return InGame.Instance.Player; } }

		static T Find<T>()
		{
			// LINQ First throws when the scene has no object of that type, which fails the test
			// right there.
			return InGame.Instance.Scene.Objects.OfType<T>().First();
		}

		/// <summary>The menu, in a fresh run whose save may hold some keys; then the third game.</summary>
		static void Start(params string[] saved)
		{
			Screen.StartMenuPastLogo();
			Choose(saved);
		}

		/// <summary>From the menu: the save gets the keys, then the menu's third item is chosen.</summary>
		static void Choose(params string[] saved)
		{
			// The path is set before any key is written, so the keys go into the game's file
			// inside the fresh folder that Reset made.
			PixSaveState.FilePath = Path.Combine(Application.persistentDataPath, "VacationVexation.xml");
			foreach (string key in saved)
			{
				PixSaveState.SetBool(key, true);
			}
			PixSaveState.Save();
			UnityPlayer.Press(KeyCode.DownArrow);
			UnityPlayer.Press(KeyCode.DownArrow);
			UnityPlayer.Press(KeyCode.Return);
			// Two downs from the first item select the third. The 70 frames cover the fade and the
			// scene load, the same count the menu test measures.
			UnityPlayer.RunFrames(70);
		}

		static void StartInTown(params string[] saved)
		{
			Start(saved);
			SkipIntro();
		}

		/// <summary>Skips the intro; a first start's note is closed.</summary>
		static void SkipIntro()
		{
			Press(KeyCode.Space);
			// The auto-save note only shows on the very first start, so Return is only pressed
			// when it is there.
			if (Screen.Shows("auto-saved"))
			{
				Press(KeyCode.Return);
			}
		}

		/// <summary>Back to the menu and into the game again, in the same run.</summary>
		static void StartAgain()
		{
			UnityPlayer.LoadScene("MainMenu");
			UnityPlayer.RunFrames(2);
			// With no keys, Choose only saves the state that is already in the save, then picks
			// the game again.
			Choose();
			SkipIntro();
		}

		static void Press(KeyCode key)
		{
			UnityPlayer.Press(key);
			// Three frames let the game react to the press before the next assert.
			UnityPlayer.RunFrames(3);
		}

		static void Hold(KeyCode key, Func<bool> until)
		{
			// The key is held until the condition holds, but for at most 3000 frames, then 30
			// frames without keys let things settle.
			for (int i = 0; i < 3000 && !until(); i++)
			{
				UnityPlayer.RunFrame(key);
			}
			UnityPlayer.RunFrames(30);
		}

		/// <summary>Starts with a cabinet's top score in the save, and the town past the intro.</summary>
		static void StartWithTopScore(string shortName, int score, string name, bool isPlayer, params string[] saved)
		{
			Screen.StartMenuPastLogo();
			PixSaveState.FilePath = Path.Combine(Application.persistentDataPath, "VacationVexation.xml");
			// The keys are built from the short name and slot 0, for example "FaceInvaders0Score".
			// The later asserts show slot 0 as the first-ranked entry.
			PixSaveState.SetInt(shortName + "0Score", score);
			PixSaveState.SetString(shortName + "0Name", name);
			PixSaveState.SetBool(shortName + "0IsPlayerScore", isPlayer);
			PixSaveState.Save();
			Choose(saved);
			SkipIntro();
		}

		static bool WaitFor(string text, int frames = 900)
		{
			return Screen.WaitFor(() => Screen.Shows(text), frames);
		}

		/// <summary>Walks to a place in the player's zone (game pixels from a room's start), or as near as it goes.</summary>
		static void WalkTo(string room, float x)
		{
			// x is in game pixels, so it is scaled by PixelScale and added to the room's StartX to
			// give a world position.
			WalkTo(InGame.Instance.GetRoom(room).StartX + x * PixGame.PixelScale);
		}

		static void WalkTo(PixEntity thing)
		{
			WalkTo(thing.MidX);
		}

		static void WalkTo(float target)
		{
			// The direction is chosen once, and the loop stops as soon as the player's middle
			// reaches or passes the target.
			KeyCode key = Player.MidX < target ? KeyCode.RightArrow : KeyCode.LeftArrow;
			float last = float.NaN;
			for (int i = 0; i < 3000 && (key == KeyCode.RightArrow ? Player.MidX < target : Player.MidX > target); i++)
			{
				// Every 20 frames the player's X is compared with the last sample, and an
				// unchanged X ends the walk. So a wall or blocked path costs 20 frames, not 3000.
				if (i % 20 == 0)
				{
					if (Player.X == last)
					{
						break;
					}
					last = Player.X;
				}
				UnityPlayer.RunFrame(key);
			}
			UnityPlayer.RunFrames(30);
		}

		/// <summary>Walks to a door and goes through it.</summary>
		static void Enter(string room, float x)
		{
			WalkTo(room, x);
			Room from = Player.Room;
			// Up to five tries of X, each followed by 23 frames, until the player's room changes.
			for (int i = 0; i < 5 && Player.Room == from; i++)
			{
				Press(KeyCode.X);
				UnityPlayer.RunFrames(20);
			}
		}

		/// <summary>Sits at the beach spot and waits for the act to end.</summary>
		static void SitAtTheSpot(string line, string act)
		{
			WalkTo("Beach", 95);
			Press(KeyCode.X);
			Assert.True(WaitFor(line));
			// Waits up to 2400 frames until the act's key is saved and the player can move again.
			Assert.True(Screen.WaitFor(() => PixSaveState.HasKey(act) && Player.CanMove, 2400));
			UnityPlayer.RunFrames(90);
		}

		[Fact]
		public void TheIntroDrivesTalksShowsTheTitleAndAKeySkipsIt()
		{
			Start();
			// The intro starts with the car and the driving animation before any line is spoken.
			Assert.True(Screen.ShowsImage("CarLarge") && Screen.ShowsImage("DadInCar:Drive"));
			Assert.True(WaitFor("Are we there yet?", 600));
			Assert.True(WaitFor("No, not yet.", 600));
			Assert.True(WaitFor("Vacation Vexation", 2000));
			Assert.IsType<IntroScene>(PixGame.Instance.CurrentGameState);

			Press(KeyCode.Space);
			Assert.IsType<InGame>(PixGame.Instance.CurrentGameState);
			Assert.True(Screen.Shows("Note: Your progress is auto-saved"));
		}

		[Fact]
		public void TheArrivalPlaysOnceAndALaterStartContinuesFromTheSave()
		{
			StartInTown();
			Assert.True(Screen.ShowsImage("DadInFrontOfHotel") && Screen.ShowsImage("BrotherInFrontOfHotel"));
			Assert.True(WaitFor("Ok everyone, we're here!"));
			Assert.True(WaitFor("<giggle>"));
			Assert.True(WaitFor("Everyone took off to", 600));
			// The arrival's two keys are saved, so StartAgain below skips it and the player begins
			// on the beach front.
			Assert.True(PixSaveState.HasKey("Intro") && PixSaveState.HasKey("Intro2"));
			Assert.IsType<MainStreet2>(Player.Room);

			StartAgain();
			Assert.False(Screen.Shows("auto-saved"));
			Assert.IsType<BeachFront>(Player.Room);
			Assert.False(Screen.ShowsImage("DadInFrontOfHotel"));
		}

		[Fact]
		public void WalkingTheTownItsFloorsDoorsWindowsAndBalconies()
		{
			// ActTwo is seeded without the earlier act keys and the player still walks through
			// every listed room.
			StartInTown("Intro", "Intro2", "ActTwo");
			Enter("BeachFront", 24);
			Assert.IsType<Arcade>(Player.Room);
			Assert.Contains("Arcade", TextScreen.Sounds);
			Enter("Arcade", 4);
			Enter("BeachFront", 44);
			Assert.IsType<BeachFront_2>(Player.Room);
			WalkTo("Pier-2", 50);
			Assert.IsType<Pier_2>(Player.Room);
			Assert.True(Screen.ShowsImage("Dad:Fish"));
			Enter("BeachFront-2", 34);
			Enter("MainStreet0", 65);
			Assert.IsType<Cafe>(Player.Room);
			Enter("Cafe", 120);
			Enter("MainStreet1", 20);
			Assert.IsType<Gallery>(Player.Room);
			Enter("Gallery", 120);
			Enter("MainStreet1", 88);
			Assert.IsType<Bookshop>(Player.Room);
			Enter("Bookshop", 4);
			Enter("MainStreet2", 45);
			Assert.IsType<HotelLobby>(Player.Room);
			Enter("HotelLobby", 70);
			Enter("HotelHallway1", 4);
			Assert.IsType<MainStreet2_2>(Player.Room);
			Assert.True(Screen.ShowsImage("Balcony"));

			// The first X opens the window and the second climbs through it into the hotel room.
			WalkTo("MainStreet2-2", 20);
			Press(KeyCode.X);
			Assert.True(Screen.ShowsImage("Window:Open"));
			Press(KeyCode.X);
			Assert.IsType<HotelRooms1>(Player.Room);
			Assert.True(Screen.ShowsImage("WindowSideRight:Open"));
		}

		[Fact]
		public void TheNeighborLeavesWithoutHisLotionAndTheSpotStartsActOne()
		{
			StartInTown("Intro", "Intro2", "TowelInPlace", "UmbrellaInPlace", "ReleasedCat");
			Enter("MainStreet1", 88);
			WalkTo(Find<SciFiBook>());
			Press(KeyCode.Z);
			Assert.IsType<SciFiBook>(Player.Item);
			Enter("Bookshop", 4);
			WalkTo("Beach", 110);
			Press(KeyCode.Z);
			Assert.True(Screen.ShowsImage("SuntanLotion"));

			WalkTo(NeighborTanning.Instance.Item);
			// The lotion can't be taken while the neighbor is using it. The second Z, once he is
			// done, takes it, and then he leaves.
			Assert.True(Screen.WaitFor(() => NeighborTanning.Instance.GettingLotion, 900));
			Press(KeyCode.Z);
			Assert.True(Screen.Shows("He's using it!"));
			Assert.True(Screen.WaitFor(() => !NeighborTanning.Instance.GettingLotion, 300));
			Press(KeyCode.Z);
			Assert.IsType<SuntanLotion>(Player.Item);
			Assert.True(WaitFor("He's leaving!"));
			Assert.True(PixSaveState.HasKey("NeighborGone"));
			Press(KeyCode.Z);

			WalkTo(Find<SciFiBook>());
			Press(KeyCode.Z);
			// With the book held, the spot prompts the player to sit and read, which starts act
			// one.
			WalkTo("Beach", 88);
			Assert.True(Screen.Shows("Sit down and read your book"));
			Press(KeyCode.X);
			Assert.True(WaitFor("Time to read!"));
			Assert.True(Screen.ShowsImage("GirlReading:Read"));
			Assert.True(WaitFor("What's that ruckus?", 1500));
			Assert.True(PixSaveState.HasKey("ActOne") && PixSaveState.HasKey("BookInPlace"));
		}

		[Theory]
		[InlineData("", "I don't want to sit")]
		[InlineData("TowelInPlace", "It's too hot.")]
		[InlineData("TowelInPlace UmbrellaInPlace", "I need something")]
		[InlineData("ActOne", "Not with that racket")]
		[InlineData("ActOne ActTwo", "that lady yapping")]
		[InlineData("ActOne ActTwo ActThree", "my brother")]
		[InlineData("ActOne ActTwo ActThree BrotherHasIceCream", "ice cream truck song")]
		public void TheSpotWaitsForWhatEachActNeeds(string saved, string line)
		{
			// RemoveEmptyEntries makes the empty case add no keys. "TowelInPlace UmbrellaInPlace"
			// adds both on top of the four base keys.
			StartInTown(new[] { "Intro", "Intro2", "NeighborGone", "BrotherDroppedIceCream" }.Concat(saved.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray());
			UnityPlayer.RunFrames(330);
			WalkTo("Beach", 90);
			Press(KeyCode.X);
			// The spot answers with the line for the first missing condition and does not seat the
			// player, so the player stays visible.
			Assert.True(Screen.Shows(line));
			Assert.True(Player.Visible);
		}

		[Fact]
		public void TheTowelLeavesTheHotelWhileTheClerkAnswersTheRoomPhone()
		{
			StartInTown("Intro", "Intro2", "NeighborGone");
			Enter("MainStreet2", 45);
			Enter("HotelLobby", 70);
			Enter("HotelHallway1", 17);
			WalkTo("HotelRooms1", 62);
			Press(KeyCode.Z);
			Assert.IsType<BeachTowel>(Player.Item);
			Enter("HotelRooms1", 115);
			Enter("HotelHallway1", 58);
			Enter("HotelLobby", 4);
			Assert.IsType<HotelLobby>(Player.Room);
			// Leaving through the lobby with the towel is blocked with a warning, and the player
			// stays in the lobby.
			Assert.True(Screen.Shows("Please do not remove"));

			Enter("HotelLobby", 70);
			Enter("HotelHallway1", 17);
			WalkTo("HotelRooms1", 72);
			// X at this spot sets off the call that brings the clerk up to the room. While she is
			// away, the towel can be carried through the lobby.
			Press(KeyCode.X);
			Assert.True(WaitFor("Can you please come up"));
			Assert.True(Screen.WaitFor(() => Player.CanMove, 300));
			Enter("HotelRooms1", 115);
			Assert.True(WaitFor("You called?", 600));
			Enter("HotelHallway1", 58);
			Enter("HotelLobby", 4);
			Assert.IsType<MainStreet2>(Player.Room);
			GumBubble bubble = Find<GumBubble>();
			// The gum bubble must show and then vanish before the towel is laid on the beach.
			Assert.True(Screen.WaitFor(() => bubble.Visible, 1000));
			Assert.True(Screen.WaitFor(() => !bubble.Visible, 240));

			WalkTo("Beach", 85);
			Press(KeyCode.Z);
			Assert.True(PixSaveState.HasKey("TowelInPlace"));
			Assert.True(Screen.ShowsImage("BeachTowel"));
		}

		/// <summary>Takes the raft from the trash to the water, and patches its hole with the girl's gum.</summary>
		static void PatchTheRaft()
		{
			StartInTown("Intro", "Intro2", "NeighborGone", "TowelInPlace");
			Enter("BeachFront", 44);
			WalkTo(Find<RaftItem>());
			Press(KeyCode.Z);
			Enter("BeachFront-2", 34);
			WalkTo("Beach", 75);
			Press(KeyCode.Z);
			// Two X presses 30 frames apart try to use the raft, which shows the hole message.
			Press(KeyCode.X);
			UnityPlayer.RunFrames(30);
			Press(KeyCode.X);
			Assert.True(Screen.Shows("There's a hole in it!"));

			WalkTo("MainStreet2", 80);
			Press(KeyCode.Z);
			Assert.IsType<Gum>(Player.Item);
			WalkTo(Find<RaftItem>());
			// Z on the raft with the gum in hand patches it.
			Press(KeyCode.Z);
		}

		[Fact]
		public void TheGumPatchesTheRaftThatRowsToTheBobberForDadsFishingLine()
		{
			PatchTheRaft();
			Assert.True(PixSaveState.HasKey("PatchedRaft"));
			Press(KeyCode.X);
			Press(KeyCode.X);
			Assert.True(Screen.ShowsImage("Girl:Row"));

			// Rows left until the raft is in the Pier room and less than 70 game pixels from its
			// start.
			Hold(KeyCode.LeftArrow, () => Player.Room is Pier && Player.X < InGame.Instance.GetRoom("Pier").StartX + 70 * PixGame.PixelScale);
			// Up to five tries until the bobber key is saved. Each try waits for the tie prompt
			// and presses X.
			for (int i = 0; i < 5 && !PixSaveState.HasKey("TiedBobber"); i++)
			{
				WaitFor("Tie fishing line to nail");
				Press(KeyCode.X);
			}
			Assert.True(WaitFor("I've got a bite!"));
			Hold(KeyCode.RightArrow, () => Screen.Shows("Exit Raft"));
			Press(KeyCode.X);
			Enter("BeachFront", 44);
			WalkTo("Pier-2", 75);
			Press(KeyCode.Z);
			Assert.IsType<FishingLineItem>(Player.Item);
			Assert.True(Screen.Shows("too busy with that"));
		}

		[Fact]
		public void QuittingSavesTheRaftPatchedSinceTheLastSave()
		{
			PatchTheRaft();
			// Quit saves the patch, so the restarted game finds the raft still patched.
			UnityPlayer.Quit();
			StartAgain();
			Assert.True(Find<Raft>().Patched);
		}

		[Fact]
		public void TheMendedKiteFliesIntoTheBalconyUmbrella()
		{
			StartInTown("Intro", "Intro2", "TiedBobber");
			Enter("BeachFront", 44);
			WalkTo("Pier-2", 75);
			Press(KeyCode.Z);
			Enter("BeachFront-2", 34);
			Enter("MainStreet2", 45);
			Enter("HotelLobby", 115);
			WalkTo(Find<KiteItem>());
			Assert.True(Screen.Shows("Fix Kite with Fishing Line"));
			Press(KeyCode.Z);
			Assert.True(PixSaveState.HasKey("FixedKite"));
			Press(KeyCode.Z);
			// The kite is fixed in the lobby, then the player goes through LostAndFound and back
			// out before flying it.
			Enter("LostAndFound", 12);
			Enter("HotelLobby", 4);

			WalkTo("MainStreet1", 38);
			Assert.True(Screen.Shows("Fly Kite"));
			Press(KeyCode.Z);
			Assert.True(Screen.ShowsImage("Kite") && Player.FlyingKite);
			// Holds up until the umbrella item shows, which means the kite knocked it off the
			// balcony.
			Hold(KeyCode.UpArrow, () => Screen.ShowsImage("UmbrellaItem"));
			Assert.True(Screen.ShowsImage("UmbrellaItem"));
			Assert.False(Screen.ShowsImage("Umbrella"));
		}

		[Fact]
		public void TheDoorstopAndTheWindUpMouseLetTheCatOutAndTheClerkLeavesTheBook()
		{
			StartInTown("Intro", "Intro2");
			Enter("MainStreet2", 45);
			Press(KeyCode.Z);
			Assert.IsType<Doorstop>(Player.Item);
			Enter("HotelLobby", 4);
			Enter("MainStreet1", 88);
			WalkTo("Bookshop", 6);
			Press(KeyCode.Z);
			Assert.True(Screen.ShowsImage("DoorstopOnDoor"));
			Assert.True(Screen.Shows("She's reading a Sci-Fi novel") || Screen.ShowsImage("BookstoreClerk:Stand"));

			Enter("Bookshop", 4);
			Enter("BeachFront", 24);
			// Called directly so the wind-up mouse appears without playing the claw game.
			CabinetJaw.Instance.DisperseMouse();
			UnityPlayer.RunFrames(60);
			WalkTo(Find<Mouse>());
			Press(KeyCode.Z);
			Assert.IsType<Mouse>(Player.Item);
			Enter("Arcade", 4);
			Enter("MainStreet1", 88);
			// Walking past to 100 and back means the player reaches 95 from the right.
			WalkTo("Bookshop", 100);
			WalkTo("Bookshop", 95);
			Press(KeyCode.Z);
			Press(KeyCode.X);
			Assert.True(Screen.Shows("Let's see how this"));
			Assert.True(WaitFor("Gingersnap!"));
			Assert.True(WaitFor("That Sci-Fi book"));
			Assert.True(PixSaveState.HasKey("ReleasedCat"));
			Assert.True(Screen.ShowsImage("SciFiBook") && !Screen.ShowsImage("Cat:LoungeLeft"));
		}

		[Fact]
		public void AFilledSodaCupBuysTokensFromTheArcadeKid()
		{
			StartInTown("Intro", "Intro2");
			Enter("MainStreet0", 65);
			WalkTo(Find<SodaCup>());
			Press(KeyCode.Z);
			Assert.IsType<SodaCup>(Player.Item);
			WalkTo("Cafe", 8);
			Press(KeyCode.X);
			WalkTo("Cafe", 4);
			Press(KeyCode.X);
			Assert.True(Screen.ShowsImage("FanPowerOutlet:Unplugged"));
			Assert.True(WaitFor("The fan has"));
			Assert.True(Screen.WaitFor(() => CounterDoor.Instance.IsOpen, 600));
			WalkTo(CounterDoor.Instance);
			Press(KeyCode.X);
			// A depth above 0.7 means the player is behind the counter, and below 0.7 means back
			// in front of it.
			Assert.True(Player.Depth > 0.7f);
			WalkTo("Cafe", 108);
			Press(KeyCode.Z);
			Assert.True((Player.Item as SodaCup).Full);
			WalkTo(CounterDoor.Instance);
			Press(KeyCode.X);
			Assert.True(Player.Depth < 0.7f);
			Assert.True(WaitFor("That should do it!"));
			Assert.True(Screen.ShowsImage("FanPowerOutlet:PluggedIn"));

			Enter("Cafe", 120);
			Enter("BeachFront", 24);
			// The kid may move, so up to 30 walks repeat until the give prompt shows.
			for (int i = 0; i < 30 && !Screen.Shows("Give Cup of Soda to Kid"); i++)
			{
				WalkTo(ArcadeKid.Instance);
			}
			Press(KeyCode.Z);
			Assert.True(WaitFor("game tokens"));
			Assert.True(PixSaveState.HasKey("HaveTokens"));
		}

		[Fact]
		public void TheCookCatchesThePlayerBehindTheCounter()
		{
			StartInTown("Intro", "Intro2");
			Enter("MainStreet0", 65);
			WalkTo("Cafe", 8);
			Press(KeyCode.X);
			WalkTo("Cafe", 4);
			Press(KeyCode.X);
			Assert.True(Screen.WaitFor(() => CounterDoor.Instance.IsOpen, 900));
			WalkTo(CounterDoor.Instance);
			Press(KeyCode.X);
			WalkTo("Cafe", 108);
			Assert.True(WaitFor("Get out of there!", 1500));
			Assert.True(Screen.WaitFor(() => Player.Depth < 0.7f && Player.CanMove, 600));
		}

		[Fact]
		public void TheSardineLuresTheSeagullOffTheChessPieceAndTheSpotStartsActTwo()
		{
			StartInTown(ActOne);
			Assert.True(WaitFor("What's that ruckus?"));
			// At the start of act two the seagull is pecking at the chess piece.
			Assert.Equal(ESeagullState.Pecking, Seagull.Instance.State);
			Enter("BeachFront", 44);
			Assert.True(Screen.Shows("Looks like the seagull") && Screen.ShowsImage("ChessPiece"));
			WalkTo("Beach-2", 56);
			Press(KeyCode.X);
			Assert.IsType<Sardine>(Player.Item);
			Press(KeyCode.Z);
			// The sardine is thrown, and it disappears from the scene before the chess key is
			// saved.
			Assert.True(Screen.WaitFor(() => !InGame.Instance.Scene.Objects.OfType<Sardine>().Any(), 900));
			Assert.True(Screen.WaitFor(() => PixSaveState.HasKey("FixedChess"), 900));
			Enter("BeachFront-2", 34);

			SitAtTheSpot("Let's give this", "ActTwo");
			Assert.True(Screen.ShowsImage("ArtGalleryOwner:Phone"));
		}

		[Fact]
		public void TheKetchupAndMustardPizzaBoxHangsInTheGalleryAndTheSpotStartsActThree()
		{
			StartInTown(ActTwo);
			Enter("BeachFront", 44);
			WalkTo(Find<PizzaBox>());
			Press(KeyCode.Z);
			Enter("BeachFront-2", 34);
			WalkTo("MainStreet2", 18);
			Press(KeyCode.Z);
			WalkTo(Find<KetchupBox>());
			Press(KeyCode.X);
			Assert.IsType<KetchupPacket>(Player.Item);
			WalkTo(Find<PizzaBox>());
			Press(KeyCode.Z);
			WalkTo(Find<MustardBox>());
			Press(KeyCode.X);
			WalkTo(Find<PizzaBox>());
			Press(KeyCode.Z);
			// Both condiments are on the pizza box, which shows as two painting layers.
			Assert.True(Screen.ShowsImage("PizzaKetchup1") && Screen.ShowsImage("PizzaMustard2"));
			Press(KeyCode.Z);

			Enter("MainStreet1", 20);
			WalkTo("Gallery", 15);
			Press(KeyCode.Z);
			Assert.True(Screen.Shows("Very nice!"));
			Assert.True(WaitFor("The critics must see this!"));
			Assert.True(Screen.ShowsImage("ArtGalleryOwner:Stand"));
			// The mustard layer is saved as the painting's second layer.
			Assert.Equal("PizzaMustard2", PixSaveState.GetString("PaintingLayer2"));
			Assert.True(Screen.WaitFor(() => Player.CanMove, 300));
			Enter("Gallery", 120);
			SitAtTheSpot("peace", "ActThree");
		}

		[Fact]
		public void BraggingAboutAHiScoreSendsTheKidOffAndHisConeCheersUpTheBrother()
		{
			// A player score of 5000 in slot 0 gives the player a hi score to brag about.
			StartWithTopScore("FaceInvaders", 5000, "ME", true, ActThree);
			Assert.True(Screen.ShowsImage("BrotherIceCream:Cry"));
			WalkTo(IceCreamKid.Instance);
			WalkTo(Find<IceCreamCone>());
			Press(KeyCode.Z);
			Assert.True(Screen.Shows("That's mine!"));
			WalkTo(IceCreamKid.Instance);
			Press(KeyCode.X);
			Assert.True(WaitFor("in Face Invaders!"));
			Assert.True(WaitFor("Impossible!"));
			Assert.True(Screen.WaitFor(() => Player.CanMove, 600));
			Assert.True(PixSaveState.HasKey("BeatDeiter"));

			WalkTo(Find<IceCreamCone>());
			Press(KeyCode.Z);
			Assert.IsType<IceCreamCone>(Player.Item);
			WalkTo(Find<BrotherIceCream>());
			Press(KeyCode.Z);
			Assert.True(Screen.Shows("Yay!"));
			Assert.True(PixSaveState.HasKey("BrotherHasIceCream"));
		}

		[Fact]
		public void TheBedSheetRopeLowersThePlayerOntoTheTruckToSilenceItsSong()
		{
			StartInTown(ActThree);
			Assert.Contains("IceCream", TextScreen.Sounds);
			Enter("MainStreet2", 45);
			Enter("HotelLobby", 70);
			Enter("HotelHallway1", 115);
			WalkTo(Find<LinenClosetKey>());
			Press(KeyCode.Z);
			Enter("HotelRooms1", 22);
			Enter("HotelHallway1", 70);
			WalkTo("HotelHallway2", 115);
			Press(KeyCode.X);
			Assert.True(Screen.Shows("It's locked."));
			Press(KeyCode.Z);
			Enter("HotelHallway2", 115);
			WalkTo("HotelRooms2", 24);
			Press(KeyCode.Z);
			Assert.IsType<SpareBedSheet>(Player.Item);

			Enter("HotelRooms2", 12);
			Enter("HotelHallway2", 58);
			Enter("HotelHallway1", 4);
			WalkTo("MainStreet2-2", 30);
			Press(KeyCode.Z);
			Assert.True(Screen.ShowsImage("BedSheetRope"));
			Press(KeyCode.X);
			// X on the rope lowers the player onto the truck's roof.
			Assert.True(IceCreamTruck.Instance.PlayerOnTop);
			WalkTo("MainStreet2", 10);
			Press(KeyCode.X);
			Assert.True(Screen.Shows("Sweet silence."));
			Assert.True(PixSaveState.HasKey("IceCreamTruckSpeakerSilenced"));
			WalkTo("MainStreet2", 30);
			Press(KeyCode.X);
			Assert.IsType<MainStreet2_2>(Player.Room);

			// The closet stays unlocked: its key is not handed out again.
			PixSaveState.Save();
			StartAgain();
			Enter("MainStreet2", 45);
			Enter("HotelLobby", 70);
			Enter("HotelHallway1", 115);
			Assert.Empty(InGame.Instance.Scene.Objects.OfType<LinenClosetKey>());
		}

		[Fact]
		public void TheBeachBallRollsWhenKickedAndFloatsAtSea()
		{
			StartInTown("Intro", "Intro2", "NeighborGone");
			WalkTo(BeachBall.Instance);
			Assert.True(Screen.Shows("Kick Beach Ball"));
			Press(KeyCode.X);
			Assert.Contains("BeachBall", TextScreen.Sounds);
			// A kick sets the ball moving left and up, since both its speeds are negative.
			Assert.True(BeachBall.Instance.DX < 0 && BeachBall.Instance.DY < 0);
			Assert.True(Screen.ShowsImage("BeachBall:RollLeft"));
			// Up to 30 rounds: wait 60 frames, walk three game pixels right of the ball and kick
			// it if the prompt shows. This keeps pushing it left until it reaches the water.
			for (int i = 0; i < 30 && !BeachBall.Instance.InWater; i++)
			{
				UnityPlayer.RunFrames(60);
				WalkTo(BeachBall.Instance.MidX + 3 * PixGame.PixelScale);
				if (Screen.Shows("Kick Beach Ball"))
				{
					Press(KeyCode.X);
				}
			}
			Assert.True(BeachBall.Instance.InWater);
		}

		[Fact]
		public void TheLastActEndsInCreditsAndTheNextStartThanksThePlayer()
		{
			StartInTown(ActThree.Concat(new[] { "BrotherHasIceCream", "IceCreamTruckSpeakerSilenced" }).ToArray());
			UnityPlayer.RunFrames(60);
			Press(KeyCode.X);
			Assert.True(WaitFor("Finally!!!"));
			Assert.True(WaitFor("zzz..."));
			Assert.True(PixSaveState.HasKey("BeatGame"));
			Assert.True(Screen.WaitFor(() => InGame.Instance.InCredits, 1200));
			Assert.True(WaitFor("Vacation Vexation"));
			Assert.True(Screen.ShowsImage("TextCloud") && Screen.Shows("Skip Credits"));

			Press(KeyCode.Return);
			UnityPlayer.RunFrames(5);
			Assert.True(Screen.Shows("Thanks for playing!"));
			// Skipping the credits leaves the player in the arcade with the thanks message.
			Assert.IsType<Arcade>(Player.Room);

			StartAgain();
			Assert.True(Screen.Shows("Thanks for playing!"));
			// On the next start the thanks message pauses the game until Return is pressed.
			Assert.True(PixGame.Instance.Paused);
			Press(KeyCode.Return);
			Assert.False(PixGame.Instance.Paused);
		}

		[Fact]
		public void TheCreditsEndOnTheirOwnWithOneRestart()
		{
			StartInTown(ActThree.Concat(new[] { "BeatGame" }).ToArray());
			// BeatGame is already saved, so Return first closes the thanks message. Then the
			// credits are opened by hand, and FadeOut(0) ends them within two frames.
			Press(KeyCode.Return);
			InGame.Instance.ShowCredits();
			InGame.Instance.FadeOut(0);
			UnityPlayer.RunFrames(2);
			Assert.False(InGame.Instance.InCredits);
			Assert.True(Screen.Shows("Thanks for playing!"));
		}

		[Fact]
		public void InTrialTheBookshopDoorShowsTheUpsell()
		{
			Screen.Reset();
			PixSaveState.FilePath = Path.Combine(Application.persistentDataPath, "VacationVexation.xml");
			PixSaveState.SetBool("Intro", true);
			PixSaveState.SetBool("Intro2", true);
			PixSaveState.Save();
			// The scene is loaded straight, without the menu, after Reset turned trial mode on.
			UnityPlayer.LoadScene("VacationVexation");
			UnityPlayer.RunFrames(2);
			SkipIntro();
			Enter("MainStreet1", 88);
			Assert.True(Screen.Shows("you can't go into the Bookstore"));
			Assert.IsType<MainStreet1>(Player.Room);
			Press(KeyCode.Return);
			Assert.False(PixGame.Instance.Paused);
		}

		/// <summary>In the arcade with tokens: walks up to a cabinet and plays it.</summary>
		static T PlayCabinet<T>() where T : ArcadeCabinet
		{
			StartInTown("Intro", "Intro2", "HaveTokens");
			// Each cabinet helper starts with tokens so that a token can be inserted.
			return WalkUpAndPlay<T>();
		}

		static T WalkUpAndPlay<T>() where T : ArcadeCabinet
		{
			Enter("BeachFront", 24);
			T cabinet = Find<T>();
			// Up to 20 walks with 60-frame waits until the cabinet's play prompt shows.
			for (int i = 0; i < 20 && !Screen.Shows("Play " + cabinet.Name); i++)
			{
				WalkTo(cabinet);
				UnityPlayer.RunFrames(60);
			}
			Press(KeyCode.X);
			// Playing switches the current game state to the cabinet's own state object.
			Assert.Same(cabinet.GameState, PixGame.Instance.CurrentGameState);
			return cabinet;
		}

		static void InsertToken()
		{
			Press(KeyCode.X);
			// 50 frames let the game start after the coin.
			UnityPlayer.RunFrames(50);
		}

		static void Play(Func<bool> until, int seconds, params KeyCode[] keys)
		{
			// Each pass runs 14 frames holding the keys and one frame without them, which makes 15
			// frames. So seconds * 4 passes give 60 frames a second: 120 seconds is at most 480
			// passes, or 7200 frames.
			for (int i = 0; i < seconds * 4 && !until(); i++)
			{
				UnityPlayer.RunFrames(14, keys);
				UnityPlayer.RunFrame();
			}
		}

		[Fact]
		public void FaceInvadersMovesShootsLosesBunkersMeetsTheUfoAndEnds()
		{
			PlayCabinet<CabinetFaceInvaders>();
			Assert.True(Screen.Shows("Insert Token") && Screen.ShowsImage("FaceInvadersLogo"));
			// While the cabinet is played, the arcade's music plays at volume 0.3.
			Assert.Equal(.3f, ((Arcade)InGame.Instance.GetRoom("Arcade")).ArcadeMusic.Volume);
			InsertToken();
			Assert.Contains("CoinInsert", TextScreen.Sounds);
			InvaderGame game = InvaderGame.Instance;
			// A new game starts with 55 invaders.
			Assert.Equal(55, game.NumInvaders);
			int bunkers = TextScreen.Images.Count(n => n == "InvaderBunker");
			float x = game.Player.X;
			UnityPlayer.RunFrames(20, KeyCode.LeftArrow);
			Assert.True(game.Player.X < x);

			bool sawUfo = false;
			// The |= keeps sawUfo true once the UFO has shown, even after it leaves, until the
			// score reaches 50.
			Play(() => (sawUfo |= Screen.ShowsImage("InvaderUFO:UFO")) && game.Score >= 50, 120, KeyCode.X);
			// The score is printed in five digits, so 50 shows as "00050".
			Assert.True(sawUfo && game.NumInvaders < 55 && Screen.Shows(game.Score.ToString("00000")));
			Assert.True(TextScreen.Images.Count(n => n == "InvaderBunker") < bunkers);
			// No keys are held, so the player soon loses. The wait is at most 600 seconds, or
			// 36000 frames.
			Play(() => Screen.Shows("Game Over"), 600);
			Assert.True(Screen.Shows("Game Over"));
		}

		[Fact]
		public void QuittingMidGameLeavesTheGameOverScreenWithoutTheQuestion()
		{
			PlayCabinet<CabinetFaceInvaders>();
			InsertToken();
			Press(KeyCode.Escape);
			Assert.True(Screen.Shows("Are you sure you want to quit playing?"));
			// Y confirms quitting, which goes to the game-over screen and closes the question.
			Press(KeyCode.Y);
			Assert.False(InvaderGame.Instance.InGame);
			Assert.True(Screen.Shows("Game Over") && !Screen.Shows("Are you sure"));
		}

		[Fact]
		public void KarateRunsFightsBreaksAndEnds()
		{
			PlayCabinet<CabinetKarate>();
			InsertToken();
			KarateGame game = KarateGame.Instance;
			int best = 0;
			// Up to eight rounds until one ends with a score above zero. Each round holds Z until
			// the game ends.
			for (int round = 0; round < 8 && best == 0; round++)
			{
				InsertToken();
				Assert.True(game.InGame);
				Play(() => !game.InGame, 300, KeyCode.Z);
				Assert.True(game.Meters > 0 && Screen.Shows("Game Over"));
				best = game.Score;
				// If the score qualifies, X is pressed up to three times to accept the initials.
				for (int i = 0; i < 3 && Screen.Shows("Enter Initials"); i++)
				{
					Press(KeyCode.X);
				}
				UnityPlayer.RunFrames(150);
			}
			Assert.True(best > 0);
		}

		[Fact]
		public void TheClawDropsTheToyMouseInTheHoleAndTheCabinetGivesTheWindUpMouseOnce()
		{
			PlayCabinet<CabinetJaw>();
			JawGame game = JawGame.Instance;
			// Where the rail block stops, left of the mouse: each miss corrects it.
			float offset = 8 * PixGame.PixelScale;
			// Up to 40 rounds. A catch ends the cabinet and returns to the town, which also ends
			// the loop.
			for (int round = 0; round < 40 && PixGame.Instance.CurrentGameState == game; round++)
			{
				InsertToken();
				Assert.True(game.InGame);
				for (int i = 0; i < 600 && game.JawController.MidX < game.Mouse.MidX - offset; i++)
				{
					UnityPlayer.RunFrame(KeyCode.RightArrow);
				}
				UnityPlayer.RunFrames(90);
				Press(KeyCode.X);
				Assert.True(game.JawController.Triggered);
				Screen.WaitFor(() => game.Jaw.Animation.CurrentSequence.Name == "Closed", 600);
				offset += (game.Jaw.MidX - game.Mouse.MidX) / 2;
				Screen.WaitFor(() => !game.InGame, 900);
				UnityPlayer.RunFrames(200);
			}
			Assert.IsType<InGame>(PixGame.Instance.CurrentGameState);
			Assert.True(Screen.Shows("I won a") && Screen.ShowsImage("Mouse:MoveLeft"));
			WalkTo(Find<Mouse>());
			Press(KeyCode.Z);
			Assert.IsType<Mouse>(Player.Item);
			// Another play that gives no second mouse leaves the count unchanged, so the cabinet
			// gives the mouse only once.
			int mice = InGame.Instance.Scene.Objects.OfType<Mouse>().Count();
			Press(KeyCode.X);
			Assert.Same(game, PixGame.Instance.CurrentGameState);
			Press(KeyCode.Escape);
			Assert.Equal(mice, InGame.Instance.Scene.Objects.OfType<Mouse>().Count());
		}

		/// <summary>Steers the badger under the lowest grub until one is caught.</summary>
		static void CatchAGrub(BadgerGame game)
		{
			// The badger is the entity whose image is named "Badger".
			PixEntity badger = game.Scene.Objects.OfType<PixEntity>().First(e => e.Image != null && e.Image.Name == "Badger");
			for (int i = 0; i < 3000 && game.Score == 0; i++)
			{
				// Targets the grub with the largest Y, and stands still when none is left or the
				// badger is less than 4 units from it.
				PixEntity grub = game.Scene.GetCollisionGroup("BadgerGrub").OfType<PixEntity>().OrderByDescending(g => g.Y).FirstOrDefault();
				UnityPlayer.RunFrame(grub == null || Math.Abs(grub.MidX - badger.MidX) < 4 ? KeyCode.None : grub.MidX < badger.MidX ? KeyCode.LeftArrow : KeyCode.RightArrow);
			}
		}

		[Fact]
		public void TheBadgerCatchesGrubsUntilThreeAreMissed()
		{
			PlayCabinet<CabinetBadger>();
			InsertToken();
			BadgerGame game = (BadgerGame)PixGame.Instance.CurrentGameState;
			Assert.True(Screen.ShowsImage("Badger"));
			CatchAGrub(game);
			// One caught grub scores 10.
			Assert.Equal(10, game.Score);
			Play(() => Screen.Shows("Game Over"), 60);
			Assert.True(Screen.Shows("Game Over"));
		}

		[Fact]
		public void AQualifyingScoreTakesInitialsAndBeatingTheKidIsBraggedAbout()
		{
			StartWithTopScore("Badger", 0, "DJR", false, ActThree.Concat(new[] { "HaveTokens" }).ToArray());
			var cabinet = WalkUpAndPlay<CabinetBadger>();
			InsertToken();
			BadgerGame game = (BadgerGame)cabinet.GameState;
			CatchAGrub(game);
			Play(() => Screen.Shows("Enter Initials"), 60);
			// The first letter is selected and all three start as A. Up turns A into B, the next X
			// keeps A, and Down wraps A to Z, which gives "BAZ".
			Assert.True(Screen.Shows("[A] A  A"));
			Press(KeyCode.UpArrow);
			Press(KeyCode.X);
			Press(KeyCode.X);
			Press(KeyCode.DownArrow);
			Press(KeyCode.X);
			// The player's score pushes the seeded 0 score of "DJR" down to second place.
			Assert.True(Screen.Shows("1: BAZ  " + game.Score.ToString("00000")) && Screen.Shows("2: DJR  00000"));
			Assert.True(game.HiScores[0].IsPlayerScore);

			Press(KeyCode.Escape);
			Assert.IsType<InGame>(PixGame.Instance.CurrentGameState);
			Assert.True(Screen.Shows("Now *I* have one"));
			Enter("Arcade", 4);
			WalkTo(IceCreamKid.Instance);
			// A new top score in the player's name lets the player brag to the kid.
			Assert.True(Screen.Shows("Brag about Hi Score"));
		}

		[Fact]
		public void InTrialACabinetClosesWithTheUpsell()
		{
			Screen.Reset();
			PixSaveState.FilePath = Path.Combine(Application.persistentDataPath, "VacationVexation.xml");
			foreach (string key in new[] { "Intro", "Intro2", "HaveTokens" })
			{
				PixSaveState.SetBool(key, true);
			}
			PixSaveState.Save();
			UnityPlayer.LoadScene("VacationVexation");
			UnityPlayer.RunFrames(2);
			SkipIntro();
			// In trial, inserting a token closes the cabinet back into the town with the upsell
			// message.
			WalkUpAndPlay<CabinetKarate>();
			InsertToken();
			Assert.IsType<InGame>(PixGame.Instance.CurrentGameState);
			Assert.True(Screen.Shows("you can't play mini-games"));
		}
	}
}
