/*
 * Builds the bait-selling stretch of pier: a parrot on its perch, a radio, the bait seller and a
 * bait bucket, with a seagull perch over the bucket.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Beach_2 : PierRoom
    {
        public Beach_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Beach-2")
        {
            AddLeftExit();
            AddRightExit();

            var perch = new SimpleObject("ParrotPerch");
            perch.X = StartX + 4 * PixGame.PixelScale;
            AddObject(perch, FloorMid);

            var parrot = new Parrot();
            parrot.Depth = 0.6f;
            parrot.X = perch.X - 2 * PixGame.PixelScale;
            // perch.Y is read only after AddObject has been given the floor, and the parrot is
            // placed at perch.Y plus four scaled pixels.
            AddObject(parrot, perch.Y + 4 * PixGame.PixelScale);

            var radio = new Radio();
            radio.X = StartX + 11 * PixGame.PixelScale;
            AddObject(radio, FloorMid - 8 * PixGame.PixelScale);

            var seller = new BaitSeller();
            seller.X = StartX + 52 * PixGame.PixelScale;
            AddObject(seller, FloorBack - 7 * PixGame.PixelScale);

            var bucket = new BaitBucket();
            bucket.X = seller.X + 2 * PixGame.PixelScale;
            AddObject(bucket, FloorMid);
            // The perch point is the bucket's horizontal centre, one scaled pixel down from its
            // top.
            Seagull.AddPerch(new Vector2(bucket.MidX, bucket.Y + PixGame.PixelScale));
        }
    }
}
