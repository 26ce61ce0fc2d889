/*
 * Shows a bustling maid. The first time the player touches her, the player remarks on it, and a
 * save key keeps that remark from ever repeating.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Maid : RoomObject
    {
        public Maid()
        {
            Animation = new PixAnimation("Maid");
            Animation.AddSequence("Bustle", new int[] { 0, 0, 1, 0, 1, 1 }, 0.5f, true);
            Animation.PlaySequence("Bustle");
            Depth = 0.35f;

            // Initialize collision
            CollisionEnabled = true;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The save key is checked before the costlier collision test and persists, so the
            // remark occurs only once across saves.
            if (!PixSaveState.HasKey("MaidMessage"))
            {
                if (PixelCollision.CheckCollision(this, AdventureGameState.Instance.Player))
                {
                    AdventureGameState.Instance.Player.SayText("I don't want the\nmaid to see me!", 3.0f);
                    PixSaveState.SetBool("MaidMessage", value: true);
                }
            }
        }
    }
}
