/*
 * Hotel room whose furniture runs left to right, with each piece placed from the previous one's
 * right edge, and whose contents depend on save keys. While ActThree is saved, a maid and an open
 * laundry basket appear, and the basket holds the linen closet key until the LinenClosetDoor key
 * exists. The beach towel lies on the first bed until TowelInPlace is saved.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class HotelRooms1 : IndoorRoom
    {
        public HotelRooms1(string zone, int xOffset, int yOffset) : base(zone, xOffset, yOffset, "HotelRooms1")
        {
            SimpleObject nightStand = new SimpleObject("NightStand");
            nightStand.Depth = 0.9f;
            nightStand.X = StartX + PixGame.PixelScale * 21;
            AddObject(nightStand, FloorMid);

            SimpleObject telephone = new SimpleObject("Telephone");
            // Depth 0.89 sits just below the night stand's 0.9, which keeps the phone in a fixed
            // draw order against the stand.
            telephone.Depth = 0.89f;
            telephone.X = nightStand.X - PixGame.PixelScale;
            AddObject(telephone, nightStand.Y + PixGame.PixelScale);

            SimpleObject bedSingle = new SimpleObject("BedSingle");
            bedSingle.X = nightStand.BoundingBox.Right + PixGame.PixelScale;
            AddObject(bedSingle, FloorMid);

            SimpleObject wall = new SimpleObject("PaintingFlowers");
            wall.X = bedSingle.X;
            AddObject(wall, FloorBack - PixGame.PixelScale * 16);

            // Only the presence of ActThree matters; without it, neither the maid nor the basket
            // is created.
            if (PixSaveState.HasKey("ActThree"))
            {
                Maid maid = new Maid();
                maid.X = bedSingle.X - PixGame.PixelScale * 2;
                AddObject(maid, FloorMid);

                ItemContainer laundry = new ItemContainer();
                laundry.Image = PixGame.Instance.GetImage("LaundryBasket");
                laundry.Open = true;
                laundry.ItemYOffset = (float)(PixGame.PixelScale * 2);
                laundry.Depth = 0.35f;
                // The item depth of 0.4 differs from the basket's 0.35, so a held key keeps a
                // fixed draw order relative to the basket.
                laundry.ItemDepth = 0.4f;

                laundry.X = StartX + PixGame.PixelScale * 15;
                AddObject(laundry, FloorMid);

                if (!PixSaveState.HasKey("LinenClosetDoor"))
                {
                    laundry.AddItem(new LinenClosetKey(), true);
                }
            }

            Bed bed = new Bed();
            bed.X = StartX + PixGame.PixelScale * 52;
            AddObject(bed, FloorMid);

            // Once TowelInPlace is saved, the towel is no longer created here.
            if (!PixSaveState.HasKey("TowelInPlace"))
            {
                bed.AddItem(new BeachTowel(), true);
            }

            wall = new SimpleObject("PaintingSailboat");
            wall.X = bed.BoundingBox.Right - PixGame.PixelScale * 5;
            AddObject(wall, FloorBack - PixGame.PixelScale * 16);

            nightStand = new SimpleObject("NightStand");
            nightStand.Depth = 0.9f;
            nightStand.X = bed.BoundingBox.Right + PixGame.PixelScale;
            AddObject(nightStand, FloorMid);

            // The second night stand holds a RoomTelephone, while the first holds a plain
            // SimpleObject phone.
            RoomTelephone roomTelephone = new RoomTelephone();
            roomTelephone.Depth = 0.89f;
            roomTelephone.X = nightStand.X - PixGame.PixelScale;
            AddObject(roomTelephone, nightStand.Y + PixGame.PixelScale);

            bed = new Bed();
            bed.X = nightStand.BoundingBox.Right + PixGame.PixelScale;
            AddObject(bed, FloorMid);
        }
    }
}
