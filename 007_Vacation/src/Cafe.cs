/*
 * Furnishes the cafe from left to right. It places storage holding the cleaning solution, two
 * table-and-chair groups, a painting, a fan with its outlet and a cupboard. Then come the counter
 * door, the counter with four stools, a soda machine and a cook. Several pieces are positioned
 * from a neighbour's X or bounding box, so their order of creation matters. Save flags add or omit
 * the seated lady with her bowl, the hotel clerk and the soda cup. The cook is put straight into
 * the scene with its own wandering bounds.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Cafe : IndoorRoom
    {
        public Cafe(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Cafe")
        {
            var storage = new SimpleObject("CafeStorage");
            storage.X = StartX + PixGame.PixelScale * 17;
            storage.CollisionPriority = .1f; //toss items behind the storage
            AddObject(storage, FloorBack);

            var cleaningSolution = new CleaningSolution();
            cleaningSolution.X = storage.X + PixGame.PixelScale;
            // The solution's height is derived from storage.Y, so the storage must be placed
            // first.
            AddObject(cleaningSolution, storage.Y + PixGame.PixelScale);

            var chairLeft = new SimpleObject("ChairLeft");
            chairLeft.X = StartX + PixGame.PixelScale * 29;
            AddObject(chairLeft, FloorMid);

            var table = new SimpleObject("CafeTable");
            // The table starts one scale unit left of the chair's right edge, so the two overlap
            // by one unit. chairRight and the counter use the same rule against their left
            // neighbour.
            table.X = chairLeft.BoundingBox.Right - PixGame.PixelScale;
            AddObject(table, FloorMid);

            // The lady and her bowl appear only before ActOne is set.
            if (!PixSaveState.HasKey("ActOne"))
            {
                var maggie = new CafeLady();
                maggie.X = chairLeft.X;
                AddObject(maggie, FloorBack - PixGame.PixelScale * 2);

                var bowl = new SimpleObject("CafeBowl");
                bowl.Depth = .7f;
                bowl.X = table.X;
                AddObject(bowl, table.Y + PixGame.PixelScale);
            }

            // The hotel clerk sits here from ActThree until BeatGame is set.
            if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatGame"))
            {
                var manager = new HotelClerkInCafe();
                manager.X = chairLeft.X + PixGame.PixelScale;
                AddObject(manager, FloorMid);
            }

            // The table variable is reused for a second table at 54 scale units, and the flowers
            // and right chair are placed against it.
            table = new SimpleObject("CafeTable");
            table.X = StartX + PixGame.PixelScale * 54;
            AddObject(table, FloorMid);

            var flowers = new InteractableEntity("Flowers");
            flowers.Name = "Flowers";
            flowers.LookAtString = "Pretty.";
            flowers.X = table.X + PixGame.PixelScale * 2;
            AddObject(flowers, table.Y + PixGame.PixelScale);

            var chairRight = new SimpleObject("ChairRight");
            chairRight.X = table.BoundingBox.Right - PixGame.PixelScale;
            AddObject(chairRight, FloorMid);

            var beachPainting = new SimpleObject("PaintingBeach");
            beachPainting.X = StartX + PixGame.PixelScale * 40;
            AddObject(beachPainting, StartY + PixGame.PixelScale * 23);

            var boxFan = new BoxFan();
            boxFan.X = StartX + PixGame.PixelScale * 45;
            AddObject(boxFan, FloorBack);
            
            var cupboard = new CafeCupboard();
            cupboard.X = StartX + PixGame.PixelScale * 3;
            AddObject(cupboard, FloorBack);

            var outlet = new FanPowerOutlet();
            outlet.X = StartX + PixGame.PixelScale * 4;
            outlet.Depth = .7f;
            AddObject(outlet, FloorBack);

            var door = new CounterDoor();
            // The door is at 71 scale units, and the counter follows it one unit short of the
            // door's right edge.
            door.X = StartX + 71 * PixGame.PixelScale;
            AddObject(door, FloorMid);

            var counter = new SimpleObject("CafeCounter");
            counter.X = door.BoundingBox.Right - PixGame.PixelScale;
            counter.Depth = .7f;
            AddObject(counter, FloorMid);

            // The four stools land at counter.X plus 2, 12, 22 and 32 scale units.
            float stoolX = counter.X + PixGame.PixelScale * 2;
            float stoolXAdd = PixGame.PixelScale * 10;
            var stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);
            stoolX += stoolXAdd;
            stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);
            stoolX += stoolXAdd;
            stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);
            stoolX += stoolXAdd;
            stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);

            var machine = new SodaMachine();
            // The machine sits 35 scale units right of the door, at the counter's height.
            machine.X = door.X + PixGame.PixelScale * 35;
            AddObject(machine, counter.Y);

            // The soda cup is present only until HaveTokens is set. It rests 9 scale units left of
            // the machine with Gravity set to zero.
            if (!PixSaveState.HasKey("HaveTokens"))
            {
                var soda = new SodaCup();
                soda.X = machine.X - PixGame.PixelScale * 9;
                soda.Gravity = 0;
                AddObject(soda, counter.Y + PixGame.PixelScale);
            }

            // The cook wanders between the door's X plus its own width and the counter's right
            // edge minus its width. Its Y puts its bottom at FloorBack. Room is set explicitly,
            // and the cook goes to the scene through Scene.AddObject rather than this room's
            // AddObject.
            var ckr = new Cook();
            ckr.X = counter.X + PixGame.PixelScale * 30;
            ckr.WanderStartX = door.X + ckr.Width;
            ckr.WanderEndX = counter.BoundingBox.Right - ckr.Width;
            ckr.Y = FloorBack - ckr.Height;
            ckr.Room = this;
            PixGame.Instance.Scene.AddObject(ckr);
        }
    }
}
