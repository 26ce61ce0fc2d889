/*
 * A falling enemy bomb that moves down at a fixed speed once added. It costs the player one life
 * on contact, bursts into particles below the ground line, and can be destroyed through Die by the
 * player's shot.
 */
using PixelEngine;

namespace Vacation
{
	/// <summary>
	/// A bomb from the Invader game.
	/// </summary>
	public class InvaderBomb : PixEntity
	{
        public InvaderBomb()
        {
            Animation = new PixAnimation("InvaderBomb");
            Animation.AddSequence("Bomb", new int[] { 0, 1 }, 10.0f, true);

            SetCollisionGroup("InvaderBomb");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            
            Animation.PlaySequence("Bomb");
            // Positive DY sends the bomb down the screen.
            DY = ArcadeGameState.ArcadePixelScale * 50;
        }

        public void Die()
        {
            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth, Mask, ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);
            PixGame.Instance.RemoveObject(this);
        }
		
		public override void Update(float secondsElapsed)
		{
            base.Update(secondsElapsed);

            var p = InvaderGame.Instance.Player;
            if (p.Active && PixelCollision.CheckCollision(this, p))
            {
                // Plain PlayerDie costs a single life rather than ending the game. In this case
                // the bomb is removed without particles.
                InvaderGame.Instance.PlayerDie();
                PixGame.Instance.RemoveObject(this);
            }
            else if (Y > InvaderGame.Instance.BaseY)
            {
                Die();
                PixGame.Instance.PlaySound("InvaderExplode");
            }
		}
	}
}
