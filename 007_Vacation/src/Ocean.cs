/*
 * An empty ocean room holding only an ambient ocean sound object at its left edge.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Ocean : MainStreetRoom
    {
        public Ocean(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Ocean")
        {
            var sound = new OceanSound();
            sound.X = StartX;
            AddObject(sound, FloorMid);
        }
    }
}
