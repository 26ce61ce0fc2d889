/*
 * A credits scene places one cloud per credit entry in a row, then flies the seagull from cloud to
 * cloud. Each arrival calls SeagullArrived, which advances cloudPosition and starts the next
 * flight. After the last cloud the gull heads far to the right and a 5-second fade begins. Update
 * makes the gull squawk at random intervals and switches to the "InGame" state once FadeLevel
 * reads 0.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Credits : PixObject
    {
        /// <summary>
        /// Index in clouds of the cloud the gull is currently flying to.
        /// </summary>
        private int cloudPosition;
        /// <summary>
        /// Starts at zero, so the first Update squawks right away.
        /// </summary>
        private float squawkSeconds;
        private PixSoundInstance music;

        /// <summary>
        /// Each entry becomes one cloud, in order. Empty strings give hidden clouds that still take
        /// a slot and a gull stop, which leaves gaps in the row.
        /// </summary>
        string[] credits = new string[]
        {
            "Vacation Vexation",
            "By Sample Studio Software",
            "",
            "Programming/Art/Sound:",
            "Alex Sample",
            "",
            "Game Design:",
            "Alex Sample",
            "Jamie Example",
            "",
            "Playtesting:",
            "Jamie Example",
            "Tester01",
            "Tester02",
            "Tester03",
            "Tester04",
            "Tester05",
            "Tester06",
            "Tester07",
            "Tester08",
            "Tester09",
            "Tester10",
            "",
            "Font:",
            "Sam Placeholder",
            "",
            "Thanks to the following\nFreesound users:",
            "sounduser01",
            "sounduser02",
            "sounduser03",
            "sounduser04",
            "sounduser05",
            "sounduser06",
            "sounduser07",
            "sounduser08",
            "sounduser09",
            "sounduser10",
            "sounduser11",
            "sounduser12",
            "sounduser13",
            "sounduser14",
            "sounduser15",
            "sounduser16",
            "sounduser17",
            "sounduser18",
            "sounduser19",
            "sounduser20",
            "sounduser21"
        };

        List<TextCloud> clouds = new List<TextCloud>();

        public Credits()
        {
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Clouds must exist before FlyToCloud reads clouds[cloudPosition].
            AddClouds();
            cloudPosition = 0;
            FlyToCloud();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            if (music != null)
            {
                music.Stop();
                music = null;
            }
        }

        private void FlyToCloud()
        {
            Seagull.Instance.SimpleDraw = true;
            // The target is the cloud's horizontal middle, 5 scaled pixels past its bounding box
            // Bottom.
            Seagull.Instance.FlyTo(new Microsoft.Xna.Framework.Vector2(clouds[cloudPosition].MidX, clouds[cloudPosition].BoundingBox.Bottom
                + PixGame.PixelScale * 5));
            // Each arrival chains the next flight through this callback.
            Seagull.Instance.ArriveAction = SeagullArrived;
        }

        private void SeagullArrived()
        {
            cloudPosition++;
            // With 48 entries, the 48th arrival brings cloudPosition to 48, which equals Count and
            // ends the tour.
            if (cloudPosition == clouds.Count)
            {
                Seagull.Instance.FlyTo(new Microsoft.Xna.Framework.Vector2(Seagull.Instance.X + 1000000, Seagull.Instance.Y));

                AdventureGameState.Instance.FadeOut(5);
                        
            }
            else {
                FlyToCloud();
            }
        }

        public void AddClouds()
        {
            float x = Seagull.Instance.X;
            float y = Seagull.Instance.Y - PixGame.PixelScale * 200;

            foreach (string s in credits)
            {
                // Each cloud sits 75 scaled pixels further along plus a random extra, so the
                // spacing varies.
                x += PixGame.PixelScale * 75 + PixGame.Random.Next(PixGame.PixelScale * 25);
                TextCloud cloud = new TextCloud(s);

                if (string.IsNullOrEmpty(s))
                {
                    cloud.Visible = false;
                }

                cloud.X = x;
                // Y is jittered by a random amount below 50 scaled pixels, starting from the
                // gull's Y minus 200 scaled pixels.
                cloud.Y = y + PixGame.Random.Next(PixGame.PixelScale * 50);
                PixGame.Instance.Scene.AddObject(cloud);
                clouds.Add(cloud);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            squawkSeconds -= secondsElapsed;

            if (squawkSeconds < 0)
            {
                Seagull.Instance.Squack(true);
                // The next squawk is scheduled 5 seconds plus Next(5) away.
                squawkSeconds = 5 + PixGame.Random.Next(5);
            }

            // FadeOut(5) is started at the last cloud. The state switches as soon as FadeLevel
            // reads 0.
            if (AdventureGameState.Instance.FadeLevel == 0)
            {
                PixGame.Instance.SetGameState("InGame");
            }
        }
    }
}
