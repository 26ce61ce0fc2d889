/*
 * Defines four main-street rooms. MainStreet0 seats Mom at a café table beside a locked door and
 * adds crackers while act one is under way. MainStreet0_2 adds nothing to its base. MainStreet1
 * holds the gallery sign with a seagull perch, shows a lost-and-found sign before act two, and
 * makes a one-time remark on entry. MainStreet1_2 holds a balcony and, until it is put in place,
 * an umbrella on it.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class MainStreet0 : MainStreetRoom
    {
        public MainStreet0(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet0")
        {
            AddLeftExit();
            AddRightExit();

            var door = new LockedDoor();
            door.X = StartX + 35 * PixGame.PixelScale;
            AddObject(door, FloorBack - 2 * PixGame.PixelScale);

            float floor = FloorBack;

            var table = new SimpleObject("CafeTable");
            table.X = StartX + 107 * PixGame.PixelScale;
            AddObject(table, floor);

            var chair1 = new SimpleObject("ChairLeft");
            // The chair's right edge overlaps the table's left edge by one scaled pixel, mirroring
            // chair2 on the other side.
            chair1.X = table.X - chair1.Width + PixGame.PixelScale;
            AddObject(chair1, floor);

            var chair2 = new SimpleObject("ChairRight");
            chair2.X = table.BoundingBox.Right - PixGame.PixelScale;
            AddObject(chair2, floor);

            var mom = new Mom();
            mom.X = chair2.X - 2 * PixGame.PixelScale;
            // Mom is placed relative to the right-hand chair: two scaled pixels left of it and
            // three above the floor.
            AddObject(mom, floor - 3 * PixGame.PixelScale);

            // The crackers show only after ActOne is set and before ActTwo is.
            if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("ActTwo"))
            {
                var crackers = new SimpleObject("Crackers");
                crackers.Depth = 0.7f;
                // The right edge of the crackers lands two scaled pixels past Mom's X.
                crackers.X = mom.X - crackers.Width + 2 * PixGame.PixelScale;
                AddObject(crackers, table.Y + PixGame.PixelScale);
            }
        }
    }

    /// <summary>
    /// A backdrop-only room, with no exits or objects beyond what the base sets up.
    /// </summary>
    public class MainStreet0_2 : MainStreetRoom
    {
        public MainStreet0_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet0-2")
        {
        }
    }

    public class MainStreet1 : MainStreetRoom
    {
        public MainStreet1(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet1")
        {
            AddLeftExit();
            AddRightExit();

            var gallerySign = new SimpleObject("GallerySign");
            gallerySign.X = StartX + 7 * PixGame.PixelScale;
            AddObject(gallerySign, FloorBack - 19 * PixGame.PixelScale);

            // The perch sits five scaled pixels in from the sign's left edge and one below its
            // top.
            Seagull.AddPerch(new Vector2(gallerySign.X + 5 * PixGame.PixelScale, gallerySign.Y + PixGame.PixelScale));

            if (!PixSaveState.HasKey("ActTwo"))
            {
                var lostAndFound = new SimpleObject("LostAndFoundSign");
                lostAndFound.X = StartX + 18 * PixGame.PixelScale;
                AddObject(lostAndFound, FloorBack - 4 * PixGame.PixelScale);
            }
        }

        public override void Start()
        {
            base.Start();

            // MentionedGallery keeps this remark to the first entry after act two begins.
            if (PixSaveState.HasKey("ActTwo") && !PixSaveState.HasKey("MentionedGallery"))
            {
                AdventureGameState.Instance.Player.SayText("It looks like the gallery\nis open now.");
                PixSaveState.SetBool("MentionedGallery", true);
            }
        }
    }

    public class MainStreet1_2 : MainStreetRoom
    {
        /// <summary>
        /// No exits are added here, unlike MainStreet1.
        /// </summary>
        public MainStreet1_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet1-2")
        {
            var balcony = new Balcony();
            balcony.X = StartX + 6 * PixGame.PixelScale;
            balcony.Y = StartY + 31 * PixGame.PixelScale;
            AddObject(balcony);

            if (!PixSaveState.HasKey("UmbrellaInPlace"))
            {
                var umbrella = new Umbrella();
                umbrella.Depth = 0.6f;
                // The umbrella hangs near the balcony's right side, with its floor two scaled
                // pixels above the balcony's bottom.
                umbrella.X = balcony.BoundingBox.Right - 10 * PixGame.PixelScale;
                AddObject(umbrella, balcony.BoundingBox.Bottom - 2 * PixGame.PixelScale);
            }
        }
    }
}
