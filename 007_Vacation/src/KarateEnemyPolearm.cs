/*
 * Polearm enemy that, once the player is within 100 scaled pixels, steps forward and thrusts
 * either high or low. The thrust it picks decides which lane it blocks and where its weapon mask
 * sits. CheckWeaponCollision tests that mask against the player, so an attack that meets the blade
 * kills the player instead of the enemy. Under 1000 meters it only thrusts high.
 */
using PixelEngine;

namespace Vacation
{
    public class KarateEnemyPolearm : KarateEnemy
    {
        public static PixObjectPool<KarateEnemyPolearm> Pool = new PixObjectPool<KarateEnemyPolearm>(4);

        /// <summary>
        /// Even odds of high or low once both are allowed.
        /// </summary>
        private static RandomBucket<bool> thrustBucket = new RandomBucket<bool>().Add(true, 1).Add(false, 1);

        private bool thrustingHigh;
        public bool ThrustingHigh
        {
            get
            {
                return this.thrustingHigh;
            }
        }

        /// <summary>
        /// Together with BlocksLow, exactly one lane is blocked at any time, following the current
        /// thrust.
        /// </summary>
        public override bool BlocksHigh
        {
            get
            {
                return this.thrustingHigh;
            }
        }

        public override bool BlocksLow
        {
            get
            {
                return !this.thrustingHigh;
            }
        }

        protected bool upperThrustOnly = false;
        /// <summary>
        /// Separate pixel mask for the blade, built from its own image.
        /// </summary>
        private PixMask weaponMask;

        public KarateEnemyPolearm()
        {
            this.Animation = new PixAnimation("EnemyPolearm");
            this.Animation.AddSequence("Stand", new int[] { 0, 1 }, 1.8f, true);
            this.Animation.AddSequence("ThrustLow", new int[] { 2 }, 0, false);
            this.Animation.AddSequence("ThrustHigh", new int[] { 3 }, 0, false);
            this.Animation.AddSequence("Die", new int[] { 4 }, 0, false);

            this.SetCollisionGroup("Enemy");
            this.GenerateCollisionMaskFromAnimation();

            this.Y = KarateGame.Instance.FloorOffset - this.Animation.SpriteHeight;
            this.Gravity = 0;

            this.weaponMask = new PixMask(PixGame.Instance.GetImage("PolearmMask"));
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Set here so a reused instance blocks high until Activate picks again.
            this.thrustingHigh = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            // The easy polearm goes back to its own pool only.
            if (!(this is KarateEnemyPolearmEasy))
                Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Animation.PlaySequence("Stand");

            // Checked at each Initialize, so a pooled enemy uses the distance reached at the
            // moment it spawns.
            this.upperThrustOnly = KarateGame.Instance.Meters < 1000;

            // Replaces the base value of 200 set in base.Initialize.
            this.activateDistance = 100 * KarateGame.PixelScale;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }

        protected override void Activate()
        {
            base.Activate();

            // Steps 3 scaled pixels left as the thrust starts.
            this.X -= 3 * KarateGame.PixelScale;

            if (this.upperThrustOnly)
                this.thrustingHigh = true;
            else this.thrustingHigh = thrustBucket.Choose();

            if (this.thrustingHigh)
            {
                this.Animation.PlaySequence("ThrustHigh");
                this.weaponMask.MaskOffsetX = this.Animation.SpriteWidth;
            }
            else
            {
                this.Animation.PlaySequence("ThrustLow");
                this.weaponMask.MaskOffsetX = 0;
            }

            // Aligns the weapon mask with the current frame rectangle plus the mask image's own
            // offset, so the test in CheckWeaponCollision follows the thrust pose.
            this.weaponMask.MaskOffsetX = this.Animation.SpriteSubRectangle.X + this.weaponMask.Image.XOffset;
            this.weaponMask.MaskOffsetY = this.Animation.SpriteSubRectangle.Y + this.weaponMask.Image.YOffset;
        }

        public override bool CheckWeaponCollision(PixEntity entity)
        {
            // Pixel test between the blade mask and the other entity's mask.
            return PixelCollision.CheckCollision(this, this.weaponMask, entity, entity.Mask);
        }

        public override void KilledPlayer()
        {
        }
    }
}
