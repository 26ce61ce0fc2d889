/*
 * Second hotel room: an open cupboard holding a spare bed sheet, then a bed, a night stand with a
 * room telephone and a couch, each placed a few pixel units right of the previous piece.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class HotelRooms2 : IndoorRoom
    {
        public HotelRooms2(string zone, int xOffset, int yOffset) : base(zone, xOffset, yOffset, "HotelRooms2")
        {
            ItemContainer cupboard = new ItemContainer();
            cupboard.Image = PixGame.Instance.GetImage("Cupboard");
            cupboard.Open = true;
            cupboard.ItemYOffset = (float)(PixGame.PixelScale * 12);

            cupboard.X = StartX + PixGame.PixelScale * 18;

            AddObject(cupboard, FloorMid);

            // The sheet is added every time the room is built, with no save-key check.
            cupboard.AddItem(new SpareBedSheet(), true);

            Bed bed = new Bed();
            bed.X = StartX + PixGame.PixelScale * 42;
            AddObject(bed, FloorMid);

            SimpleObject nightStand = new SimpleObject("NightStand");
            nightStand.Depth = 0.9f;
            nightStand.X = bed.BoundingBox.Right + PixGame.PixelScale;
            AddObject(nightStand, FloorMid);

            RoomTelephone telephone = new RoomTelephone();
            // Depth 0.89 keeps the phone just under the night stand's 0.9, and its X sits one
            // pixel unit left of the stand.
            telephone.Depth = 0.89f;
            telephone.X = nightStand.X - PixGame.PixelScale;
            AddObject(telephone, nightStand.Y + PixGame.PixelScale);

            SimpleObject couch = new SimpleObject("Couch");
            couch.X = nightStand.BoundingBox.Right + PixGame.PixelScale * 6;
            AddObject(couch, FloorMid);

            SimpleObject painting = new SimpleObject("PaintingHills");
            // The painting hangs one pixel unit left of the couch and 12 pixel units above the
            // back floor line.
            painting.X = couch.X - PixGame.PixelScale;
            AddObject(painting, FloorBack - PixGame.PixelScale * 12);
        }
    }
}
