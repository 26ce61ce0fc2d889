/*
 * Lost-and-found room that caps EndMoveX at 57 pixel units past StartX and holds a table with a
 * kite item on it.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class LostAndFound : IndoorRoom
    {
        public LostAndFound(string zone, int xOffset, int yOffset) : base(zone, xOffset, yOffset, "LostAndFound")
        {
            EndMoveX = StartX + PixGame.PixelScale * 57;

            LostAndFoundTable table = new LostAndFoundTable();
            table.X = StartX + PixGame.PixelScale * 25;
            AddObject(table, FloorMid);
            
            table.AddObject(new KiteItem());
        }
    }
}
