/*
 * Animates a gum bubble that appears at random intervals. Update counts a timer down, then shows
 * the bubble, plays the Blow sequence and its sound, and parks the timer at 100 so it cannot fire
 * again mid-blow. When the sequence completes, Pop hides the bubble, plays the pop sound and draws
 * a new delay. Sounds play only while the bubble's room is the current room.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class GumBubble : RoomObject
    {
        private float secondsToBubble;

        public GumBubble()
        {
            Animation = new PixAnimation("GumBubble");
            Animation.AddSequence("Pop", new[] { 0 }, 0, false, Pop);
            Animation.AddSequence("Blow", new[] { 0, 1, 2 }, 1.0f, false, Pop);
            Visible = false;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Pop");
        }

        private void Pop()
        {
            Visible = false;

            if (Room == AdventureGameState.Instance.CurrentRoom)
            {
                PixGame.Instance.PlaySound("GumPop", Volume);
            }
            

            // Random.Next() gives a fraction, so the next bubble comes 5 to 15 seconds later.
            secondsToBubble = 5.0f + (PixGame.Random.Next() * 10);
        }

        private void Blow()
        {
            if (Room == AdventureGameState.Instance.CurrentRoom)
            {
                PixGame.Instance.PlaySound("GumBlow", Volume);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            secondsToBubble -= secondsElapsed;

            if (secondsToBubble < 0)
            {
                Visible = true;
                // Blow's completion calls Pop, and AddedToGame starts with Pop so that the first
                // countdown gets set.
                Animation.PlaySequence("Blow", 0, true);
                Blow();
                // 100 s is only a guard; Pop replaces it as soon as the blow finishes.
                secondsToBubble = 100;
            }
        }
    }
}
