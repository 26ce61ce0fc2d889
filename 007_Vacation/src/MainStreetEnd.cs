/*
 * A street room with no objects of its own; it only names its backdrop.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class MainStreetEnd : MainStreetRoom
    {
        public MainStreetEnd(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreetEnd")
        {
        }
    }
}
