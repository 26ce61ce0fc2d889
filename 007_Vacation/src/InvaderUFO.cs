/*
 * A flying saucer that loops a two-frame animation, passing PlaySound as the sequence's callback,
 * and checks every update whether the player's shot hit it or it has left the arcade screen.
 */
using PixelEngine;

namespace Vacation
{
    public class InvaderUFO : PixEntity
    {
        public InvaderUFO()
        {
            Animation = new PixAnimation("InvaderUFO");
            Animation.AddSequence("UFO", new int[] { 0, 1 }, 4, true, PlaySound);
            GenerateCollisionMaskFromAnimation();
            CollisionEnabled = true;

            Animation.PlaySequence("UFO");
        }

        private void PlaySound()
        {
            PixGame.Instance.PlaySound("InvaderUFO");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (InvaderGame.Instance.Shot.Active &&
                PixelCollision.CheckCollision(this, InvaderGame.Instance.Shot))
            {
                InvaderGame.Instance.Shot.Die();
                Die();
            }
            else if (BoundingBox.Right < InvaderGame.Instance.ArcadeScreenRectangle.X ||
                X > InvaderGame.Instance.ArcadeScreenRectangle.Right)
            {
                // This test runs only when there was no hit. The UFO is removed once its right
                // edge is left of the screen or its left edge is past the screen's right edge.
                Scene.RemoveObject(this);
            }
        }

        private void Die()
        {
            PixGame.Instance.PlaySound("InvaderExplode");
            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth, Mask, ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);
            Scene.RemoveObject(this);

            // Each destroyed UFO adds 200 to the score, after it has been removed from the scene.
            InvaderGame.Instance.Score += 200;
        }
    }
}
