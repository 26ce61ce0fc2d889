/*
 * Base for pier rooms. It sets these floor offsets after the base constructor, so the smaller
 * values 3, 5 and 6 scaled pixels replace MainStreetRoom's, and it sets a camera Y offset of 20.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class PierRoom : MainStreetRoom
    {
        public PierRoom(string zone, int xOffset, int yOffset, string backgroundImage)
            : base(zone, xOffset, yOffset, backgroundImage)
        {
            FloorFrontOffset = 3 * PixGame.PixelScale;
            FloorMidOffset = 5 * PixGame.PixelScale;
            FloorBackOffset = 6 * PixGame.PixelScale;

            CameraYOffset = 20 * PixGame.PixelScale;
        }
    }
}
