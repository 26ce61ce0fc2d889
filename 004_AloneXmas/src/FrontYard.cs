/*
 * Builds the outside front yard one room width left of the house front origin. It has a left exit,
 * a fence, two bushes, a tree holding a hidden light, a Santa and a dog house. The neighbor and
 * dog are created, positioned and linked here.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	public class FrontYard: OutsideRoom
	{
		public SideDoor SideDoor
		{
			get;

			private set;
		}

		public Peabody Neighbor
		{
			get;

			private set;
		}

		public MrPickles Dog
		{
			get;

			private set;
		}

		public float NextYardGroundLevel
		{
			get;

			private set;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public FrontYard():
			base("HouseFront", -Room.RoomWidth, 0, "FrontYard")
		{
			AddLeftExit();

			// This line is four scaled pixels above EndY, and the fence and dog house stand on it
			// rather than on the floor lines.
			NextYardGroundLevel = EndY - PixGame.PixelScale * 4;
			
			PlayerSayText = "Our neighbor Mr. Peabody's\ninflatable Santa\nis so annoying!";

			Fence frontFence = new Fence("FrontFence", 19);
			frontFence.Depth = 0.91f;
			AddObject(frontFence, 0, NextYardGroundLevel);

			Neighbor = new Peabody();
			Neighbor.X = EndX - PixGame.PixelScale * 60;
			Neighbor.Y = FloorMid - Neighbor.Height;
			Dog = new MrPickles();
			Dog.X = Neighbor.X + PixGame.PixelScale * 9;
			Dog.Y = FloorMid - Dog.Height;
			// The dog's depth is 0.01 below the neighbor's, so their draw order is fixed when they
			// overlap.
			Dog.Depth = Neighbor.Depth - 0.01f;
			Neighbor.Dog = Dog;

			SimpleObject flowerBush1 = new SimpleObject("FlowerBush");
			flowerBush1.X = StartX + PixGame.PixelScale * 4;
			flowerBush1.Y = FloorBack - flowerBush1.Height;
			flowerBush1.Depth = 0.94f;
			AddObject(flowerBush1);

			NeighborTree neighborTree = new NeighborTree();
			neighborTree.X = StartX + PixGame.PixelScale * 41;
			neighborTree.Y = FloorBack - neighborTree.Height;
			neighborTree.Depth = 0.95f;
			AddObject(neighborTree);
			XmasLight light = new XmasLight();
			// The light starts hidden at scale 5 and goes into the tree's items instead of the
			// room.
			light.Visible = false;
			light.Scale = 5;
			neighborTree.AddItem(light, true);

			Santa santa = new Santa();
			santa.X = StartX + PixGame.PixelScale * 17;
			santa.Y = FloorBack - santa.Height;
			santa.Depth = 0.94f;
			AddObject(santa);
			
			SimpleObject flowerBush2 = new SimpleObject("FlowerBush");
			flowerBush2.X = StartX + PixGame.PixelScale * 55;
			flowerBush2.Y = FloorBack - flowerBush2.Height;
			flowerBush2.Depth = 0.94f;
			AddObject(flowerBush2);

			InteractableEntity dogHouse = new InteractableEntity();
			dogHouse.InitializeFromSimpleImage("DogHouse");
			dogHouse.Name = "Dog House";
			dogHouse.LookAtString = "Mr. Peabody keeps\nhis dog in the house\nduring the winter.";
			dogHouse.X = StartX + PixGame.PixelScale * 95;
			dogHouse.Y = NextYardGroundLevel - dogHouse.Height;
			dogHouse.Depth = 0.95f;
			AddObject(dogHouse);
		}
	}
}
