/*
 * Drives the hot dog vendor's idle sales calls. A countdown picks a random line from a fixed set
 * whenever it runs out, skipping the line while the player is speaking, and always restarts the
 * countdown.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class HotDogCartOwner : Speaker
	{
        /// <summary>
        /// Starts at zero, so the first Update already drops below zero and the vendor calls out
        /// right away.
        /// </summary>
        private float speechSeconds;
        private RandomBucket<string> speechBucket;

        public HotDogCartOwner()
        {
            Image = PixGame.Instance.GetImage("HotDogCartOwner");
            Name = "Hot Dog Vendor";
            LookAtString = "He seems very big\non Hot Dogs.";
            
            speechBucket = new RandomBucket<string>();
            speechBucket.Add("Git yer Hot Dogz here!");
            speechBucket.Add("Hot, Hot, Hot Dogz!");
            speechBucket.Add("Hottest Dogz around!");
            speechBucket.Add("Tasty Hot Dogz!");
            speechBucket.Add("Yummy Hot Dogz!");
            speechBucket.Add("You know you want one!");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Speech bubble
            speechSeconds -= secondsElapsed;
            if (speechSeconds < 0)
            {
                if (!AdventureGameState.Instance.Player.Speaking)
                {
                    SayText(speechBucket.Choose());
                }

                // Next(5) yields 0 to 4, so the next call comes 5 to 9 seconds later.
                speechSeconds = 5 + PixGame.Random.Next(5);
            }
        }
    }
}
