/*
 * Base for ground enemies in the room chain. Each enemy waits idle until the player comes within
 * activateDistance, then calls the overridable Activate hook. Update removes the enemy once it
 * scrolls off the left of the camera, and grants 75 points the first time the player passes its
 * right edge while it is still collidable. Die turns collision off, removes the enemy, plays a
 * sound and bursts its mask into pixel particles; subclasses supply animation, pooling and weapon
 * checks.
 */
using PixelEngine;

namespace Vacation
{
    public class KarateEnemy : PixEntity, IRoomObject
    {
        #region IRoomObject
        /// <summary>
        /// Neighbour links for IRoomObject, stored as given with no checks.
        /// </summary>
        private IRoomObject previousObject;
        private IRoomObject nextObject;

        public IRoomObject PreviousObject
        {
            get
            {
                return this.previousObject;
            }
            set
            {
                this.previousObject = value;
            }
        }

        public IRoomObject NextObject
        {
            get
            {
                return this.nextObject;
            }
            set
            {
                this.nextObject = value;
            }
        }

        /// <summary>
        /// By default an enemy blocks the high lane and not the low one; subclasses override this.
        /// </summary>
        public virtual bool BlocksHigh
        {
            get
            {
                return true;
            }
        }

        public virtual bool BlocksLow
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does nothing at this level.
        /// </summary>
        public virtual void SetRoom(KarateRoom room)
        {
        }
        #endregion

        /// <summary>
        /// Makes the jump bonus a one-time award per spawn; Initialize clears it so a pooled enemy
        /// can score again.
        /// </summary>
        private bool wasJumped = false;

        protected float activateDistance;
        protected bool active;

        public virtual void Die()
        {
            // Turned off first so the jump bonus in Update cannot fire for a killed enemy.
            this.CollisionEnabled = false;
            PixGame.Instance.RemoveObject(this);

            PixGame.Instance.PlaySound("KarateEnemyDie");

            KarateGame.Instance.KarateParticleSystem.EmitFromMask("Pixel", this.X, this.Y, this.Depth, this.mask, KarateGame.PixelScale, (int)this.width, (int)this.height);
        }

        public override void Initialize()
        {
            base.Initialize();

            this.CollisionEnabled = true;
            // Subclasses reassign this after calling base.Initialize, which replaces the 200 set
            // here.
            this.activateDistance = KarateGame.PixelScale * 200;
            this.active = false;
            this.wasJumped = false;

            // Stands the sprite on the floor line.
            this.Y = KarateGame.Instance.FloorOffset - this.Animation.SpriteHeight;
            this.Gravity = 0;
            this.DX = 0;
        }

        protected virtual void Activate()
        {
        }


        public virtual void KilledPlayer()
        {

        }

        /// <summary>
        /// Returning false means the player's attack always wins; the player calls this only while
        /// attacking an enemy it overlaps.
        /// </summary>
        public virtual bool CheckWeaponCollision(PixEntity entity)
        {
            return false;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!this.active)
            {
                // Positive while the player is to the left. Activation fires once the gap is under
                // activateDistance, and also when the player is already past.
                float deltaX = this.X - KarateGame.Instance.Player.X;
                if (deltaX < this.activateDistance)
                {
                    this.active = true;
                    this.Activate();
                }
            }

            // The return skips the score check for an enemy that is being removed.
            if (this.X < PixGame2D.Instance.CameraX - this.Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }

            // gained score for jumping this enemy
            if (!this.wasJumped && this.CollisionEnabled && KarateGame.Instance.Player.X > this.X + this.Width)
            {
                this.wasJumped = true;
                KarateGame.Instance.Score += 75;
            }
        }
    }
}
