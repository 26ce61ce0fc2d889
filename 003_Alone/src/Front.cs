/*
 * Defines three rooms: the front yard, the street and the laundry room. Each constructor picks its
 * room through the base constructor, sets exits or the line the player says, and places objects by
 * offsets in PixelScale units from StartX, EndX, StartY and the floor lines. The front yard also
 * links its sprinkler to the neighbour and the dog.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AdventureLib;
using Fence = AloneXmas.Fence;
using Furnace = AloneXmas.Furnace;

namespace Alone
{
    public class FrontYard : OutsideRoom
    {
        public Peabody Neighbor { get; private set; }
        public float NextYardGroundLevel { get; private set; }

        public FrontYard()
            : base("HouseFront", -1, 0, "FrontYard")
        {
            AddLeftExit();

            // Ground line for the neighbouring yard, 4 scaled pixels above EndY; the fence,
            // neighbour, sprinkler, doghouse and dog stand on it, while the bushes and tree use
            // FloorBack.
            NextYardGroundLevel = EndY - PixGame.PixelScale * 4;

            PlayerSayText = "Mr. Peabody is always mowing.\nHe's so annoying!";

            Fence fence = new Fence("FrontFence", 19);
            fence.Depth = .91f;
            AddObject(fence, 0, NextYardGroundLevel);
            
            Neighbor = new Peabody();
            Neighbor.X = EndX - PixGame.PixelScale * 60;
            Neighbor.Y = NextYardGroundLevel - Neighbor.Height;
            AddObject(Neighbor);

            SimpleObject bush = new SimpleObject("FlowerBush");
            bush.X = StartX + PixGame.PixelScale * 5;
            bush.Y = FloorBack - bush.Height;
            bush.Depth = .94f;
            AddObject(bush);

            FloweringTree tree = new FloweringTree();
            tree.X = StartX + PixGame.PixelScale * 40;
            tree.Y = FloorBack - tree.Height;
            tree.Depth = .94f;
            AddObject(tree);

            bush = new SimpleObject("FlowerBush");
            bush.X = StartX + PixGame.PixelScale * 60;
            bush.Y = FloorBack - bush.Height;
            bush.Depth = .94f;
            AddObject(bush);

            Sprinkler sprinkler = new Sprinkler();
            sprinkler.X = StartX + PixGame.PixelScale * 90;
            sprinkler.Y = NextYardGroundLevel - sprinkler.Height;
            AddObject(sprinkler);
            sprinkler.Neighbor = Neighbor;
            // The link runs both ways: the sprinkler holds the neighbour and the neighbour holds
            // the sprinkler.
            Neighbor.Sprinkler = sprinkler;

            DogHouse doghouse = new DogHouse();
            doghouse.X = StartX + PixGame.PixelScale * 95;
            doghouse.Y = NextYardGroundLevel - doghouse.Height;
            doghouse.Depth = .95f;
            AddObject(doghouse);

            MrPickles dog = new MrPickles();
            // The dog is placed from the doghouse's X, so the doghouse must be positioned first;
            // with the doghouse at StartX + 95 scaled pixels, the dog lands at StartX + 99.
            dog.X = doghouse.X + PixGame.PixelScale * 4;
            dog.Y = NextYardGroundLevel - dog.Height;
            AddObject(dog);
            sprinkler.Dog = dog;
        }
    }

    public class FrontStreet : OutsideRoom
    {
        public FrontStreet()
            : base("HouseFront", -2, 0, "FrontStreet")
        {
            AddRightExit();
            // Moves StartMoveX 60 scaled pixels right of whatever the base constructor set.
            StartMoveX += PixGame.PixelScale * 60;

            PlayerSayText = "Finally home...\nI need some peace and quiet.";
        }
    }

    public class LaundryRoom : InsideRoom
    {
        public LaundryRoom() : base("HouseFront", 2, 1, "LaundryRoom")
        {
            // Floor is overridden before any object is placed, at 19 scaled pixels above StartY.
            Floor = StartY - PixGame.PixelScale * 19;

            Detergent detergent = new Detergent();
            detergent.X = StartX + PixGame.PixelScale * 5;
            detergent.Y = FloorMid - detergent.Height;
            // The detergent gets FloorMid as its own floor level as well as standing on it.
            detergent.FloorLevel = FloorMid;
            AddObject(detergent);

            Furnace furnace = new Furnace();
            furnace.X = StartX + PixGame.PixelScale * 20;
            furnace.Y = FloorFront - furnace.Height;
            AddObject(furnace);

            WashingMachine washing = new WashingMachine();
            washing.X = StartX + PixGame.PixelScale * 60;
            washing.Y = FloorMid - washing.Height;
            AddObject(washing);

            ClothesDryer dryer = new ClothesDryer();
            dryer.X = StartX + PixGame.PixelScale * 85;
            dryer.Y = FloorMid - dryer.Height;
            AddObject(dryer);
        }
    }
}
