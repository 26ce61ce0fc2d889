/*
 * Table whose ornament comes from the Flowers or Oranges pool at even odds, and which returns
 * itself to its own Pool through the release hook.
 */
using PixelEngine;

namespace Vacation
{
    public class TableFlowers : Table
    {
        public static PixelEngine.PixObjectPool<TableFlowers> Pool = new PixelEngine.PixObjectPool<TableFlowers>(4);

        private static RandomBucket<IPixObjectPool> breakablePool = new RandomBucket<IPixObjectPool>().Add(Flowers.Pool as IPixObjectPool, 1).Add(Oranges.Pool as IPixObjectPool, 1);

        protected override SlideBreakableObstacle GetBreakable()
        {
            // Obtains an object from the chosen pool and casts it.
            return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
        }

        protected override void ReleaseToPool()
        {
            Pool.ReleasePixObject(this);
        }
    }
}
