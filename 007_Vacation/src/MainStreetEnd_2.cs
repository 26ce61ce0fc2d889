/*
 * A street room with no objects of its own; it only passes its backdrop name.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class MainStreetEnd_2 : MainStreetRoom
    {
        public MainStreetEnd_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreetEnd-2")
        {
        }
    }
}
