/*
 * BalconyRoom sets fixed floor offsets of 1, 3 and 3 scale units. MainStreet2_2 raises the camera,
 * adds a balcony and limits movement to the balcony's width.
 */
using PixelEngine;

namespace Vacation
{
    public class BalconyRoom : MainStreetRoom
    {
        public BalconyRoom(string zone, int xOffset, int yOffset, string backdropImage)
            : base(zone, xOffset, yOffset, backdropImage)
        {
            FloorFrontOffset = PixGame.PixelScale;
            FloorMidOffset = PixGame.PixelScale * 3;
            FloorBackOffset = PixGame.PixelScale * 3;
        }
    }

    public class MainStreet2_2 : BalconyRoom
    {
        public MainStreet2_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet2-2")
        {
            CameraYOffset = PixGame.PixelScale * 30;
            var cook = new Balcony();
            cook.X = StartX + PixGame.PixelScale * 11;
            AddObject(cook, FloorFront);

            // Movement is confined to one scale unit inside each edge of the balcony.
            StartMoveX = cook.X + PixGame.PixelScale;
            EndMoveX = cook.BoundingBox.Right - PixGame.PixelScale;
        }
    }
}
