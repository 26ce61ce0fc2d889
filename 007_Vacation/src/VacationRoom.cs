/*
 * Turns grid coordinates into room pixels. A yOffset of 0 maps to -RoomHeight, and each higher
 * yOffset places the room at a more negative Y.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class VacationRoom : Room
    {
        public VacationRoom(string zone, int xOffset, int yOffset, string backdropImage)
            : base(zone, xOffset * Room.RoomWidth, -(yOffset + 1) * Room.RoomHeight, backdropImage)
        {
        }
    }
}
