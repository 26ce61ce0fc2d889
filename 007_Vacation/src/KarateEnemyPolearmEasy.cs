/*
 * Polearm variant that always thrusts high and is kept in its own pool.
 */
namespace Vacation
{
    public class KarateEnemyPolearmEasy : KarateEnemyPolearm
    {
        public new static PixelEngine.PixObjectPool<KarateEnemyPolearmEasy> Pool = new PixelEngine.PixObjectPool<KarateEnemyPolearmEasy>(4);

        public override void Initialize()
        {
            base.Initialize();

            // Runs after base.Initialize so it overrides the choice based on meters.
            this.upperThrustOnly = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // The base skips its pool for this type, so this is the only release.
            Pool.ReleaseObject(this);
        }
    }
}
