/*
 * The player's bullet, a single instance owned by InvaderGame and re-added each time it is fired.
 * Each frame it checks for an invader hit, then for a nearby bomb, then for flying past the top of
 * the formation. An invader hit updates the game's count, score and wave. Active tracks whether
 * the shot is in the scene, and InvaderPlayer checks it before firing.
 */
using System;
using PixelEngine;

namespace Vacation
{
	/// <summary>
	/// A shot from the Invader game.
	/// </summary>
	public class InvaderShot : PixEntity
	{
        public bool Active
        {
            get;
            private set;
        }

        public InvaderShot()
        {
            Image = PixGame.Instance.GetImage("InvaderShot");
            GenerateCollisionMaskFromImage();
            CollisionEnabled = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Active = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Active = false;
        }

        public void Die()
        {
            PixGame.Instance.RemoveObject(this);
            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth, Mask, ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);
        }
		
		public override void Update(float secondsElapsed)
		{
            base.Update(secondsElapsed);

            // Invader hits take priority, so bombs are only looked for when no invader was struck.
            var i = Scene.CheckCollision(this, "Invader") as Invader;
            if (i != null)
            {
                PixGame.Instance.PlaySound("InvaderExplode");
                // The explosion uses the invader's own mask and position, taken before the invader
                // is removed.
                ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", i.X, i.Y, i.Depth, i.Mask, ArcadeGameState.ArcadePixelScale, (int)i.Width, (int)i.Height);
                PixGame.Instance.RemoveObject(i);
                Die();

                // Marking the invader Dead makes the game's bomb scan skip it, since it stays in
                // the grid.
                i.Dead = true;
                InvaderGame.Instance.NumInvaders--;
                // Type 1 scores 30 points, type 2 scores 20 and type 3 scores 10.
                InvaderGame.Instance.Score += (4 - i.Type) * 10;

                // Clearing the last invader advances the wave, which speeds up later invaders
                // through Invader.Update, and defers the rebuild to the next UpdateGame.
                if (InvaderGame.Instance.NumInvaders == 0)
                {
                    InvaderGame.Instance.Wave++;
                    InvaderGame.Instance.ResetNextFrame = true;
                }
            }
            else
            {
                // A bomb within 4 scaled pixels cancels the shot, and both explode.
                var b = PixGame.Instance.FindClosest(this, "InvaderBomb", ArcadeGameState.ArcadePixelScale * 4) as InvaderBomb;
                if (b != null)
                {
                    PixGame.Instance.PlaySound("InvaderExplode");
                    b.Die();
                    Die();
                }
                else if (Y < InvaderGame.Instance.InvaderStartY - ArcadeGameState.ArcadePixelScale * 15)
                {
                    // Having missed everything, the shot expires 15 scaled pixels above the top
                    // row, the height where UFOs fly.
                    Die();
                    PixGame.Instance.PlaySound("InvaderExplode");
                }
            }
        }
	}
}
