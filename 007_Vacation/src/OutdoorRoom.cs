/*
 * MainStreetRoom gives outdoor rooms front, middle and back floor offsets of 7, 8 and 10 scaled
 * pixels and a blue background colour; IndoorRoom adds nothing to VacationRoom.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class MainStreetRoom : VacationRoom
    {
        public MainStreetRoom(string zone, int xOffset, int yOffset, string backdropImage)
            : base(zone, xOffset, yOffset, backdropImage)
        {
            FloorFrontOffset = 7 * PixGame.PixelScale;
            FloorMidOffset = 8 * PixGame.PixelScale;
            FloorBackOffset = 10 * PixGame.PixelScale;

            BackgroundColor = new PixColor(41, 147, 200);
        }
    }

    public class IndoorRoom : VacationRoom
    {
        public IndoorRoom(string zone, int xOffset, int yOffset, string backdropImage)
            : base(zone, xOffset, yOffset, backdropImage)
        {
        }
    }
}
