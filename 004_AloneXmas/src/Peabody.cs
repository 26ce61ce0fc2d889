/*
 * Builds a singing neighbour who loops a carol, makes his dog howl, and leaves the street after
 * being pelted five times. AddedToGame starts the looping XmasCarol sound unless RunOff is already
 * set, and RemovedFromGame stops it. Update keeps the carol's volume matched to his own and
 * triggers periodic howls. On the fifth hit, Pelt sends him and the dog walking left, and Update
 * removes him once he is far enough left of FrontStreet's StartX.
 */
using AdventureLib;
using PixelEngine;
using System;

namespace AloneXmas
{
    public class Peabody : Speaker
    {
        PixSoundInstance xmasCarol;
        public static Peabody Instance { get; set; }
        public bool RunOff { get; set; }
        public bool Activated { get; set; }
        public MrPickles Dog { get; set; }
        public Peabody()
		{
			Instance = this;

			Animation = new PixAnimation("Neighbor");
            // walking and singing sequence
            Animation.AddSequence("SingLeft", new int[] {0,1,1,0,0,1}, 1f, true);
            Animation.AddMirroredSequence("SingRight","SingLeft");
            Animation.AddSequence("WalkLeft", new int[] { 2,3 },6f,true);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            
            this.Name = "Mr. Peabody";
            LookAtString = "Mr. Peabody sure\ngets into the\nholiday spirit.";

            Animation.PlaySequence("SingRight");

        }


        /// <summary>
        /// With PixelScale 7 this is 105, used as a leftward DX for both him and the dog.
        /// </summary>
        private float WalkSpeed = 15 * PixGame.PixelScale;

        float howlSeconds = 2f;
        public override void AddedToGame()
        {
            base.AddedToGame();
            // start the audio only if not running off!
            if (!RunOff)
            {
                // Peabody begins to sing!
                xmasCarol = PixGame.Instance.StartSound("XmasCarol", true);
                xmasCarol.SetVolume(Volume);
            }

        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (xmasCarol != null)
            {
                xmasCarol.Stop();
                xmasCarol = null;
            }
        }
        int peltTimes=0;

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Howls happen only while the carol plays, so they end when he runs off; Dog must be
            // set before this runs.
            if (xmasCarol != null)
            {
                // his volume goes down as he walks away
                xmasCarol.SetVolume(Volume);

                howlSeconds -= secondsElapsed;
                if (howlSeconds<0)
                {
                    PixGame.Instance.PlaySound("DogHowl", Volume);
                    Dog.Animation.PlaySequence("HowlRight", 0f, true);
                    // For example, Random.Next(5) returning 2 sets the next howl 8 seconds away.
                    howlSeconds = 6 + PixGame.Random.Next(5);
                }       
            }

            // With PixelScale 7, he is removed once he is more than 350 units left of the street's
            // StartX.
            if (X < AdventureGameState.Instance.GetRoom("FrontStreet").StartX - PixGame.PixelScale*50)
            {
                Room.RemoveObject(this);
            }
        }

        public void Pelt()
        {
            peltTimes++;

            // Only hits 1, 3 and 5 get a response; other hits pass silently.
            if (peltTimes == 1)
            {
                SayText("Well, I never!\nKeep that up and\nwe'll have to leave!", 3f);
            }
            else if (peltTimes == 3)
            {
                SayText("My oh my!\nWhat bad behavior!", 3f);
            }
            else if (peltTimes == 5)
            {
                if (AppStore.AchievementInterface != null)
                {
                    AppStore.AchievementInterface.AwardAchievement("Neighbor");
                }
                SayText("I warned you!!\nCome on, Mr. Pickles!", 3f);
                Animation.PlaySequence("WalkLeft");
                DX = -WalkSpeed;

                Dog.Animation.PlaySequence("WalkLeft");
                Dog.DX = -WalkSpeed;

                xmasCarol.Stop();
                xmasCarol = null;

                RunOff = true;
            }
        }
    }
}
