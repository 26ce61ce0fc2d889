/*
 * Adds a balcony, raises the camera 30 scale units and confines movement to one unit inside the
 * balcony's edges.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class MainStreet2_3 : BalconyRoom
    {
        public MainStreet2_3(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet2-3")
        {
            CameraYOffset = PixGame.PixelScale * 30;
            var cook = new Balcony();
            cook.X = StartX + PixGame.PixelScale * 11;
            AddObject(cook, FloorFront);

            StartMoveX = cook.X + PixGame.PixelScale;
            EndMoveX = cook.BoundingBox.Right - PixGame.PixelScale;
        }
    }
}
