/*
 * Hallway room with two identical wall lights, 15 pixel units above the back floor line, at 30 and
 * 85 pixel units from the room's start.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class HotelHallway : IndoorRoom
    {
        public HotelHallway(string zone, int xOffset, int yOffset) : base(zone, xOffset, yOffset, "HotelHallway")
        {
            SimpleObject light = new SimpleObject("WallLight");
            light.X = StartX + PixGame.PixelScale * 30;
            AddObject(light, FloorBack - PixGame.PixelScale * 15);

            light = new SimpleObject("WallLight");
            light.X = StartX + PixGame.PixelScale * 85;
            AddObject(light, FloorBack - PixGame.PixelScale * 15);
        }
    }
}
