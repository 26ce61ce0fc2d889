/*
 * Gray enemy with a two-frame idle and a single alert frame. It has no weapon mask, so any attack
 * that reaches it kills it. It activates later than the base enemy, at 75 scaled pixels, and
 * returns to its own Pool when removed.
 */
using PixelEngine;

namespace Vacation
{
    public class KarateEnemyGray : KarateEnemy
    {
        public static PixObjectPool<KarateEnemyGray> Pool = new PixObjectPool<KarateEnemyGray>(5);

        public KarateEnemyGray()
        {
            this.Animation = new PixAnimation("EnemyGray");
            this.Animation.AddSequence("Stand", new int[] { 0, 1 }, 1.2f, true);
            this.Animation.AddSequence("Alert", new int[] { 5 }, 0, false);
            this.Animation.AddSequence("Die", new int[] { 4 }, 0, false);

            this.SetCollisionGroup("Enemy");
            this.GenerateCollisionMaskFromAnimation();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Animation.PlaySequence("Stand");

            // Repeats values that base.Initialize already set.
            this.Y = KarateGame.Instance.FloorOffset - this.Animation.SpriteHeight;
            this.Gravity = 0;

            // Must follow base.Initialize, which sets 200 scaled pixels.
            this.activateDistance = KarateGame.PixelScale * 75;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }

        protected override void Activate()
        {
            base.Activate();

            // Switches to the alert pose; the enemy does not move.
            this.Animation.PlaySequence("Alert");
        }
    }
}
