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

		/// <summary>From the menu: the fourth game; its intro skipped, her first line said.</summary>
		static void Start()
		{
			Screen.StartMenuPastLogo();
			UnityPlayer.Press(KeyCode.UpArrow);
			UnityPlayer.Press(KeyCode.Return);
			UnityPlayer.RunFrames(70);
			UnityPlayer.Press(KeyCode.Return);
			UnityPlayer.RunFrames(250);
		}

		/// <summary>The girl at an object of a room, as if she had walked there.</summary>
		static T At<T>(string roomName) where T : RoomObject
		{
			Room room = Game.GetRoom(roomName);
			Girl.Room = room;
			Game.SetRoom(room);
			T target = Game.Scene.Objects.OfType<T>().First(o => o.Room == room);
			Girl.X = target.MidX - Girl.Width / 2;
			Girl.Y = room.FloorMid - Girl.Height;
			Girl.Stop();
			Game.MoveCameraInstantly = true;
			UnityPlayer.RunFrames(2);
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
			UnityPlayer.RunFrames(2);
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

		[Fact]
		public void TheGirlWalksThroughTheHouseAndOutToTheNeighbours()
		{
			Start();
			InRoom("Bedroom");
			Assert.True(Screen.ShowsImage("Girl:WalkRight"));

			UnityPlayer.RunFrames(60, KeyCode.RightArrow);
			Press(KeyCode.X);
			UnityPlayer.RunFrames(80, KeyCode.RightArrow);
			InRoom("Hallway");

			At<StairsDown>("Hallway");
			Press(KeyCode.X, 60);
			InRoom("Kitchen");
			UnityPlayer.RunFrames(120, KeyCode.LeftArrow);
			Press(KeyCode.X);
			UnityPlayer.RunFrames(200, KeyCode.LeftArrow);
			InRoom("LivingRoom");
			UnityPlayer.RunFrames(200, KeyCode.LeftArrow);
			Press(KeyCode.X);
			UnityPlayer.RunFrames(260, KeyCode.LeftArrow);
			InRoom("PeabodyFrontYard");
			Assert.True(Screen.ShowsImage("NeighborDoor"));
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
			PixSaveState.SetBool("MadeCostumeWitch", true);
			PixSaveState.SetBool("MadeCostumeGhost", true);
			At<Wardrobe>("Bedroom");
			Brother.Instance.Room = Girl.Room;
			Brother.Instance.X = Girl.X;
			Brother.Instance.Y = Girl.Room.FloorMid - Brother.Instance.Height;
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
			Assert.True(Screen.WaitFor(() => Girl.CanMove, 900));

			Press(KeyCode.X);
			Press(KeyCode.Z);
			Press(KeyCode.Return);
			Press(KeyCode.X);
			Press(KeyCode.Z);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Return);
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
			Assert.Equal(1, bell.NumVisits);

			Press(KeyCode.X);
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
			Assert.Equal(3, bell.NumVisits);
			Costume.GetCostume("Bat Hero").PutOn();
			Costume.GetCostume("Cowboy").PutOn();
			Press(KeyCode.X);
			Assert.True(Shows("I think we've gotten as much\ncandy as we can from here."));
		}
	}
}
