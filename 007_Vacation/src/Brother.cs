/*
 * A wandering character that stores the most recently constructed instance in a static property,
 * builds a two-frame animation with a mirrored walk, and fills a random bucket of speech lines.
 * Once added to the game it starts wandering, and interacting with it makes it laugh and wander
 * again. Each update sets its collision priority before the base update runs.
 */
using System;
using PixelEngine;

namespace Vacation
{
    public class Brother : AdventureLib.BehavingActor
    {
        public static Brother Instance
        {
            get{return br;}
            private set{br=value;}
        }

        /// <summary>
        /// Backing field for Instance; every construction overwrites it, so it holds the latest
        /// Brother.
        /// </summary>
        private static Brother br;
        public Brother()
            : base()
        {
            Animation = new PixAnimation("Brother");
            Animation.AddSequence("Stand", new int[] { 0, 1 }, 0, false);
            Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true, Step);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            // Playback speed scales with the absolute value of DX; for example, a DX of -50 gives
            // 50 * .02 = 1.
            Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * .02f;
            Depth = .19f;
            RunSpeed = 600 * PixGame.PixelScale;
            ObeyObjectBounds = true;
            SayTextBucket = new RandomBucket<string>();
            SayTextBucket.Add("I love the beach!");
            SayTextBucket.Add("I want some\nice cream!");
            SayTextBucket.Add("What are you doing?");
            SayTextBucket.Add("Let's play!");
            SayTextBucket.Add("Vacations are the best!");
            SayTextBucket.Add("I'm faster than you!");
            ActionString = "Tickle Little Brother";
            CollisionPriority = .3f;
            Instance = this;
        }
        public override void AddedToGame()
        {
            base.AddedToGame();
            StartWander();
        }
        /// <summary>
        /// Passed as the frame callback for WalkLeft, and so used by the mirrored WalkRight as
        /// well; it does nothing.
        /// </summary>
        void Step() { }
        public override void Interact(AdventureLib.RoomObject entity)
        {
            SayText("Hee hee!", 2);
            StartWander();
        }
        public override void Update(float secondsElapsed)
        {
            // Collision priority is .6 while carrying an item and .3 otherwise.
            if (Item != null)
            {
                CollisionPriority = .6f;
            }
            else
            {
                CollisionPriority = .3f;
            }
            base.Update(secondsElapsed);
        }
    }
}
