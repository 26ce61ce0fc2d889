/*
 * Builds the arcade interior, which has a counter with its owner, a row of cabinets with an outlet
 * linked to the first one, and a kid whose presence depends on save flags. Start launches the room
 * music at zero volume. Update lifts it to full while the adventure state is current, and Stop
 * ends it.
 */
using AdventureLib;
using PixelEngine;
using System.Collections.Generic;

namespace Vacation
{
    public class Arcade : IndoorRoom
    {
        /// <summary>
        /// Holds only the three cabinets placed at 60, 75 and 90 scale units from StartX, in that
        /// order. The cabinet at 110 is placed in the room but not listed.
        /// </summary>
        public List<ArcadeCabinet> ArcadeCabinets = new List<ArcadeCabinet>();

        /// <summary>
        /// Gets the arcade music.
        /// </summary>
        /// <value>The arcade music.</value>
        public PixSoundInstance ArcadeMusic { get; private set; }

        public Arcade(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Arcade")
        {
            var counter = new SimpleObject("ArcadeCounter");
            counter.X = StartX + PixGame.PixelScale * 15;
            AddObject(counter, FloorMid);

            var mike = new ArcadeOwner();
            // The owner stands 5 scale units into the counter, on the back floor line rather than
            // the middle one.
            mike.X = counter.X + PixGame.PixelScale * 5;
            AddObject(mike, FloorBack);

            ArcadeCabinet cabinet = new CabinetFaceInvaders();
            cabinet.X = StartX + PixGame.PixelScale * 60;
            AddObject(cabinet, FloorMid);
            ArcadeCabinets.Add(cabinet);
            var outlet = new CabinetOutlet();
            // Only the first cabinet gets an outlet, linked through Cabinet and placed 4 scale
            // units to its left.
            outlet.Cabinet = cabinet;
            outlet.X = cabinet.X - PixGame.PixelScale * 4;
            AddObject(outlet, FloorBack);

            cabinet = new CabinetBadger();
            cabinet.X = StartX + PixGame.PixelScale * 75;
            AddObject(cabinet, FloorMid);
            ArcadeCabinets.Add(cabinet);

            cabinet = new CabinetKarate();
            cabinet.X = StartX + PixGame.PixelScale * 90;
            AddObject(cabinet, FloorMid);
            ArcadeCabinets.Add(cabinet);

            var cabinet2 = new CabinetJaw();
            cabinet2.X = StartX + PixGame.PixelScale * 110;
            AddObject(cabinet2, FloorMid);

            // The kid is absent only while ActThree is set and BeatDeiter is not. For example,
            // ActThree plus BeatDeiter brings the kid back.
            if (!PixSaveState.HasKey("ActThree") ||
                PixSaveState.HasKey("BeatDeiter"))
            {
                var kid = new ArcadeKid();
                kid.X = StartX + PixGame.PixelScale * 50;
                AddObject(kid, FloorMid);
            }
        }

        public override void Start()
        {
            base.Start();
            // The music starts silent, and the first Update in the adventure state raises it.
            ArcadeMusic = PixGame.Instance.StartSound("Arcade", true);
            ArcadeMusic.SetVolume(0);
        }

        public override void Stop()
        {
            base.Stop();
            // ArcadeMusic is assigned only in Start, so Stop must follow Start.
            ArcadeMusic.Stop();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // Full volume only while the town is played: an open cabinet has quieted it.
            if (ArcadeMusic != null && PixGame.Instance.CurrentGameState == AdventureGameState.Instance)
            {
                ArcadeMusic.SetVolume(1);
            }
        }
    }
}
