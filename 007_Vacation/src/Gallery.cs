/*
 * Builds a gallery room with a row of artworks and two critics who walk between them and trade
 * remarks. The constructor places each piece a fixed gap to the right of the previous one and
 * registers every piece in the static Art bucket. It then picks a first piece through GetNewArt
 * and places the critics around it. On each Update while critic1 plays its Admire sequence, a
 * countdown decides between moving both critics to another piece and starting a three-step
 * exchange of lines. The hidden empty painting is picked only once it is visible or when
 * ForceLookAtNewPainting is set, and it has its own set of critic1 lines.
 */
using System;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Gallery : IndoorRoom
    {
        /// <summary>
        /// Static, so it is replaced each time a Gallery is constructed; it holds every artwork,
        /// including the hidden empty frame and the podium.
        /// </summary>
        public static RandomBucket<RoomObject> Art { get; private set; }
        /// <summary>
        /// One-shot request read by GetNewArt: when true, the next pick is the empty painting and
        /// the flag is cleared.
        /// </summary>
        public static bool ForceLookAtNewPainting { get; set; } = false;

        private ArtCritic critic1;
        private ArtCritic critic2;

        /// <summary>
        /// Seconds left before the critics move on; it starts at zero, so the first Admire update
        /// with nobody speaking sends them to another piece.
        /// </summary>
        private float admireSeconds = 0;

        private RoomObject currentArt;

        private RandomBucket<string> critic1Bucket;
        private RandomBucket<string> critic1GirlPaintingBucket;
        private RandomBucket<string> critic2Bucket;

        private EmptyPainting missingPainting;

        public Gallery(string zone, int xOffset, int yOffset) : base(zone, xOffset, yOffset, "Gallery")
        {
            // Gap between neighbouring pieces: 8 pixel units, e.g. 56 when PixelScale is 7.
            float distance = PixGame.PixelScale * 8;
            Art = new RandomBucket<RoomObject>();

            missingPainting = new EmptyPainting();
            // Starts hidden; GetNewArt rejects invisible entries, so until something shows it, it
            // is reached only through ForceLookAtNewPainting.
            missingPainting.Visible = false;

            missingPainting.X = StartX + PixGame.PixelScale * 10;

            AddObject(missingPainting, FloorBack - PixGame.PixelScale * 7);

            Art.Add(missingPainting);

            ArtPainting painting1 = new ArtPainting("PaintingRothko");
            painting1.LookAtString = "\"Yellow, White Pink\"";
            // Each piece is placed from the previous piece's right edge, so the order of these
            // blocks fixes the left-to-right layout.
            painting1.X = missingPainting.BoundingBox.Right + distance;
            AddObject(painting1, FloorBack - PixGame.PixelScale * 7);

            Art.Add(painting1);

            ArtPainting painting2 = new ArtPainting("PaintingMondrian");
            painting2.LookAtString = "\"Composition No. 4\"";
            painting2.X = painting1.BoundingBox.Right + distance;
            AddObject(painting2, FloorBack - PixGame.PixelScale * 7);

            Art.Add(painting2);

            ArtPodium sculpture = new ArtPodium();
            sculpture.X = painting2.BoundingBox.Right + distance;
            AddObject(sculpture, FloorMid);

            // The podium counts as art only while it holds an item; GetNewArt skips it when Item
            // is null.
            sculpture.AddItem(new Sculpture(), true);

            Art.Add(sculpture);

            ArtPainting painting3 = new ArtPainting("PaintingSherry");
            painting3.Name = "Paintings";
            painting3.LookAtString = "\"Three Paintings\"";
            painting3.X = sculpture.BoundingBox.Right + distance;
            AddObject(painting3, FloorBack - PixGame.PixelScale * 12);

            Art.Add(painting3);

            // Must run before the critics are placed, because their X positions are read from
            // currentArt.
            GetNewArt();

            critic1 = new ArtCritic("ArtCritic1");
            critic1.RunSpeed = 250 * PixGame.PixelScale;
            critic1.Depth = 0.35f;
            critic1.X = currentArt.X - critic1.Width * 0.5f;

            AddObject(critic1, FloorMid);

            critic2 = new ArtCritic("ArtCritic2");
            // A slightly smaller depth than critic1 keeps the pair in a fixed draw order where
            // they overlap.
            critic2.Depth = critic1.Depth - 0.005f;
            critic2.RunSpeed = 200 * PixGame.PixelScale;
            critic2.SpeechYOffset = (float)(PixGame.PixelScale * 4);

            // The critics start straddling the chosen piece: critic1 centred on its left edge and
            // critic2 on its right edge.
            critic2.X = currentArt.BoundingBox.Right - critic2.Width * 0.5f;

            AddObject(critic2, FloorMid);

            critic1Bucket = new RandomBucket<string>();

            critic1Bucket.Add("A masterpiece!");
            critic1Bucket.Add("Such subtlety!");
            critic1Bucket.Add("Wonderful!");
            critic1Bucket.Add("The composition is\nso bold!");
            critic1Bucket.Add("It is a metaphor about\nthe Artist's childhood.");
            critic1Bucket.Add("This really tells\na story!");
            critic1Bucket.Add("Such a very\nevocative piece!");
            critic1Bucket.Add("The Artist's vision\nis so pure.");
            critic1Bucket.Add("Mesmerizing!");
            critic1Bucket.Add("Riveting!");
            critic1Bucket.Add("How marvelous!");

            critic1GirlPaintingBucket = new RandomBucket<string>();
            critic1GirlPaintingBucket.Add("It even *smells* good!");
            critic1GirlPaintingBucket.Add("A complete triumph!");
            critic1GirlPaintingBucket.Add("The star of\nthe show!");
            critic1GirlPaintingBucket.Add("What skill!");
            critic1GirlPaintingBucket.Add("Such a fresh\nperspective!");

            critic2Bucket = new RandomBucket<string>();

            critic2Bucket.Add("I agree!");
            critic2Bucket.Add("Yes! Yes!");
            critic2Bucket.Add("How true!");
            critic2Bucket.Add("Yes!");
            critic2Bucket.Add("Most certainly!");
            critic2Bucket.Add("Undeniably!");
            critic2Bucket.Add("Quite so!");
            critic2Bucket.Add("I couldn't\nagree more!");
        }

        /// <summary>
        /// Chooses the next piece to admire and stores it in currentArt.
        /// </summary>
        private void GetNewArt()
        {
            if (ForceLookAtNewPainting)
            {
                currentArt = missingPainting;
                ForceLookAtNewPainting = false;
                return;
            }

            RoomObject newArt;

            // Redraws until the pick differs from the current piece, is not an empty podium and is
            // visible; at least one other piece must pass these tests or the loop never ends.
            do
            {
                newArt = Art.Choose();
            } while (newArt == currentArt || (newArt is ArtPodium && (newArt as ArtPodium).Item == null) || !newArt.Visible);

            currentArt = newArt;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Nothing below runs unless the name of critic1's current sequence is Admire.
            if (critic1.Animation.CurrentSequence.Name == "Admire")
            {
                admireSeconds -= secondsElapsed;

                if (admireSeconds < 0)
                {
                    // An expired countdown waits here until both critics are silent, so the move
                    // happens on the first update after the last line ends.
                    if (!critic1.Speaking && !critic2.Speaking)
                    {
                        GetNewArt();

                        // The targets sit half a critic width either side of the piece's centre;
                        // e.g. MidX 400 and width 70 give 365 and 435.
                        critic1.GoToX((currentArt.MidX) - (critic1.Width / 2));
                        critic2.GoToX((currentArt.MidX) + (critic2.Width / 2));

                        admireSeconds = 10 + PixGame.Random.Next() * 5;
                    }
                }
                else
                {
                    // A new exchange starts only when nobody is speaking, critic2 has stopped
                    // moving and the player can move.
                    if (!critic1.Speaking && !critic2.Speaking && !critic2.Moving && AdventureGameState.Instance.Player.CanMove)
                    {
                        string critic1Text = null;

                        // The empty painting draws its praise from a separate bucket.
                        if (currentArt is EmptyPainting)
                        {
                            critic1Text = critic1GirlPaintingBucket.Choose();
                        }
                        else
                        {
                            critic1Text = critic1Bucket.Choose();
                        }

                        // Nested callbacks fix the order: a first SayText with no text lasting 1,
                        // then critic1's line for 3, then critic2's reply for 2.
                        critic1.SayText("", 1, () =>
                        {
                            critic1.SayText(critic1Text, 3, () =>
                            {
                                critic2.SayText(critic2Bucket.Choose(), 2);
                            });
                        });
                    }
                }
            }
        }
    }
}
