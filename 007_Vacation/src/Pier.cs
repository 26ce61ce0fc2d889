/*
 * Pier holds only a nail at a fixed spot. Pier_2 limits walking on its left, registers a seagull
 * perch there, and places a tackle box before act one that holds fishing line until the kite is
 * fixed.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class Pier : MainStreetRoom
    {
        public Pier(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Pier")
        {
            var nail = new PierNail();
            nail.X = StartX + 71 * PixGame.PixelScale;
            nail.Y = StartY + 26 * PixGame.PixelScale;

            AddObject(nail);
        }
    }

    public class Pier_2 : PierRoom
    {
        public Pier_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Pier-2")
        {
            AddRightExit();

            // The walkable area begins 47 scaled pixels in, and the perch below sits five scaled
            // pixels beyond that on the middle floor.
            StartMoveX = StartX + 47 * PixGame.PixelScale;

            Seagull.AddPerch(new Vector2(StartMoveX + 5 * PixGame.PixelScale, this.FloorMid));

            if (!PixSaveState.HasKey("ActOne"))
            {
                var tackleBox = new TackleBox();
                tackleBox.X = StartX + 70 * PixGame.PixelScale;
                AddObject(tackleBox, FloorMid);

                // The tackle box is left empty if the kite was already fixed.
                if (!PixSaveState.HasKey("FixedKite"))
                {
                    tackleBox.AddItem(new FishingLineItem(), true);
                }
            }
        }
    }
}
