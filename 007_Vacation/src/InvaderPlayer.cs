/*
 * The player's cannon. It moves along the ground from an input axis, fires the game's single
 * shared InvaderShot, and is clamped inside the arcade screen. Active mirrors whether the cannon
 * is in the scene. InvaderGame uses Active to time respawns, and invaders and bombs check it
 * before colliding.
 */
using PixelEngine;

namespace Vacation
{
	/// <summary>
	/// Player for the Invader game.
	/// </summary>
	public class InvaderPlayer : PixEntity
	{
        public bool Active
        {
            get;
            private set;
        }

        public InvaderPlayer()
        {
            Image = PixGame.Instance.GetImage("InvaderPlayer");
            SetCollisionGroup("InvaderPlayer");
            GenerateCollisionMaskFromImage();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Active is set on add and cleared on removal, so each Die and later re-add cycles it.
            Active = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Active = false;
        }

        /// <summary>
        /// Explode the player.
        /// </summary>
        public void Die()
        {
            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth, Mask, ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);
            PixGame.Instance.RemoveObject(this);
            PixGame.Instance.PlaySound("InvaderExplode");
        }
		
		public override void Update(float secondsElapsed)
		{
            base.Update(secondsElapsed);

            // Velocity is recomputed every frame from the axis, so releasing the input stops the
            // player at once.
            DX = PixGame.InputManager.GetAxis("MoveLeftRight") * ArcadeGameState.ArcadePixelScale * 100.0f;

            if (PixGame.InputManager.WasPressed("ArcadeButton1"))
            {
                var s = InvaderGame.Instance.Shot;
                // Only one shot can be in flight: the shared InvaderShot is reused and cannot fire
                // while it is still in the scene.
                if (!s.Active)
                {
                    // The shot starts 6.5 scaled pixels in from the player's left edge, just above
                    // the player, and moves upward.
                    s.X = X + ArcadeGameState.ArcadePixelScale * 6.5f;
                    s.Y = Y - s.Height;
                    s.DY = ArcadeGameState.ArcadePixelScale * -150;
                    PixGame.Instance.AddObject(s);
                    PixGame.Instance.PlaySound("InvaderShoot");
                }
            }

            // Clamping after the move keeps the whole sprite between the screen's left and right
            // edges.
            if (X < InvaderGame.Instance.ArcadeScreenRectangle.X)
            {
                X = InvaderGame.Instance.ArcadeScreenRectangle.X;
            }
            else if (BoundingBox.Right > InvaderGame.Instance.ArcadeScreenRectangle.Right)
            {
                X = InvaderGame.Instance.ArcadeScreenRectangle.Right - Width;
            }
        }
	}
}
