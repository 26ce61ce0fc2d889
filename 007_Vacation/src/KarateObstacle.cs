/*
 * Base for static obstacles in the room chain. It sets the Obstacle collision group, blocks
 * neither lane by default and stores the previous and next IRoomObject links without checks.
 * Subclasses add images, pools and overrides for blocking.
 */
using PixelEngine;

namespace Vacation
{
    public class KarateObstacle : PixEntity, IRoomObject
    {
        public KarateObstacle()
        {
            // Derived constructors run after this one and may set another group.
            this.SetCollisionGroup("Obstacle");
        }

        #region IRoomObject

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

        public virtual bool BlocksHigh
        {
            get
            {
                return false;
            }
        }

        public virtual bool BlocksLow
        {
            get
            {
                return false;
            }
        }

        public virtual void SetRoom(KarateRoom room)
        {
        }

        #endregion
    }
}
