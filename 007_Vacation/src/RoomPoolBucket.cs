/*
 * Weighted random choice among object pools.
 */
using PixelEngine;

namespace Vacation
{
    public class RoomPoolBucket : RandomBucket<IPixObjectPool>
    {
        public RoomPoolBucket Add(IPixObjectPool pool, int num)
        {
            base.Add(pool, num);
            // Returns this type so that chained Add calls keep it.
            return this;
        }
    }
}
