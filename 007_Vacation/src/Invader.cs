/*
 * A single alien that moves by its own animation. Its sequence is given Move as a callback, and
 * Move shifts it sideways and raises the game's Moved flag. Every frame, Update retunes the
 * animation speed from how many invaders remain and ends the game if the alien touches or passes
 * the player. InvaderGame flips Direction and lowers every alien together, and InvaderShot sets
 * Dead when it hits one.
 */
using System;
using PixelEngine;

namespace Vacation
{
	/// <summary>
	/// An alien from the Invaders game.
	/// </summary>
	public class Invader : PixEntity
	{
        /// <summary>
        /// The direction that the invader is moving.
        /// </summary>
        public int Direction
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the invader is dead.
        /// </summary>
        public bool Dead
        {
            // Cleared whenever the invader is added to the scene and set by InvaderShot on a hit.
            // The game's bomb scan reads it because its grid still holds removed invaders.
            get;
            set;
        }
		
		/// <summary>
		/// Type of the invader.
		/// </summary>
		public int Type
		{
			get;
			private set;
		}

        public Invader(int type)
        {
            Type = type;
            Animation = new PixAnimation("Invaders");
            // Type 1 uses frames 0 and 1, type 2 uses frames 2 and 3, and type 3 uses frames 4 and
            // 5. Move is only referenced here as the sequence callback, so every sideways step
            // comes from the animation.
            switch (type)
            {
                case 1:
                    Animation.AddSequence("Invader", new int[] { 0, 1 }, 1.5f, true, Move);
                    break;

                case 2:
                    Animation.AddSequence("Invader", new int[] { 2, 3 }, 1.5f, true, Move);
                    break;

                case 3:
                    Animation.AddSequence("Invader", new int[] { 4, 5 }, 1.5f, true, Move);
                    break;
            }

            SetCollisionGroup("Invader");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            
            Animation.PlaySequence("Invader");
            Direction = 1;
            Animation.RandomizeFrameLocked();
            Dead = false;
        }

        /// <summary>
        /// Move the invader.
        /// </summary>
        private void Move()
        {
            // Raising Moved lets InvaderGame play one step sound and roll for one bomb per frame,
            // however many invaders stepped.
            InvaderGame.Instance.Moved = true;
            if (Direction > 0)
            {
                X += ArcadeGameState.ArcadePixelScale * 4;
            }
            else
            {
                X -= ArcadeGameState.ArcadePixelScale * 4;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Speed rises as invaders die and with each wave. For example, 55 invaders in wave 0
            // give n = 55 and speed 15 / 55^0.7, about 0.91, while one invader left gives n = 1
            // and speed 15. Max keeps n at least 1, so the power and the division stay finite.
            int n = Math.Max(InvaderGame.Instance.NumInvaders - InvaderGame.Instance.Wave * 2, 1);

            Animation.CurrentSequence.AnimationSpeed = 15.0f / (float)Math.Pow(n, 0.7f);

            var player = InvaderGame.Instance.Player;

            if (player.Active)
            {
                if (PixelCollision.CheckCollision(this, player))
                {
                    InvaderGame.Instance.PlayerDie(true);
                }

                // An invader lower than the player's top edge ends the game even without touching,
                // just as a collision does.
                if (Y > player.Y)
                {
                    InvaderGame.Instance.PlayerDie(true);
                }
            }
        }
	}
}
