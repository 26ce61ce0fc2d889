/*
 * Spawns entities into a scrolling room and links them into a static doubly linked chain.
 * Initialize works out the spawn range between the start and end backdrops and initializes each
 * spawn collection. While the room is active, Update asks every collection in turn for a new
 * entity. Each entity is linked after the last spawned object, added to the game, and its right
 * edge becomes the minimum position passed to the next PushNextSpawn call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine.GUI;

namespace Vacation
{
    public class StandardRoom : KarateRoom
    {
        public List<SpawnCollection> SpawnCollections
        {
            get { return spawnCollections; }
            set { spawnCollections = value; }
        }

        public int StartSpawn
        {
            get { return startSpawn; }
            set { startSpawn = value; }
        }
        public int EndSpawn
        {
            get { return endSpawn; }
            set { endSpawn = value; }
        }


        private float minSpawnPos;
	    private List<SpawnCollection> spawnCollections = new List<SpawnCollection>();
        private int startSpawn;
        private int endSpawn;
        /// <summary>
        /// Static, so the chain of spawned objects continues across every StandardRoom instance,
        /// and Initialize does not reset it.
        /// </summary>
        private static IRoomObject lastObject = null;


        public StandardRoom()
            : base()
        {
	    }
		public override void Initialize()
		{
			base.Initialize();

            // The default is 100 scaled pixels past startX; for example, PixelScale 2 and startX 0
            // give 200. A start backdrop replaces this default with its width, and a front image
            // can only widen it.
            startSpawn = startX + KarateGame.PixelScale * 100;
			if (BackdropStartImage != null)
				startSpawn = startX + BackdropStartImage.Width;
			if (BackdropStartFrontImage != null)
				startSpawn = Math.Max(startSpawn, startX + BackdropStartFrontImage.Width);
			int back = 0;
			if (BackdropEndImage != null)
				back = BackdropEndImage.Width;
			if (BackdropEndFrontImage != null)
				back = Math.Max(back, BackdropEndFrontImage.Width);
			// The range stops short of the wider end image; for example, startX 0, width 3000 and
			// end widths 400 and 500 give 2500.
			endSpawn = startX + width - back;

			foreach (SpawnCollection sc in spawnCollections)
				sc.Initialize(this);
			// Reset to 0 on each Initialize; Update then raises it to the right edge of each
			// spawned entity.
			minSpawnPos = 0;
		}

        public override void Update()
        {
            base.Update();
            if (!active)
                return;

            foreach (SpawnCollection sc in spawnCollections)
            {
                // The position is pushed before each collection's Update, so a collection sees the
                // edge of an entity spawned earlier in the same loop.
                sc.PushNextSpawn((int)minSpawnPos);
                PixelEngine.PixEntity e = sc.Update() as PixelEngine.PixEntity;
                if (e != null)
                {
                    // Only IRoomObject entities join the chain; other entities are still added to
                    // the game and still move minSpawnPos.
                    if (e is IRoomObject)
                    {
                        ((IRoomObject)e).SetRoom(this);
                        ((IRoomObject)e).NextObject = null;
                        ((IRoomObject)e).PreviousObject = lastObject;
                        if (lastObject != null) lastObject.NextObject = e as IRoomObject;
                        lastObject = e as IRoomObject;
                    }
                    PixelEngine.PixGame.Instance.AddObject(e);
                    // For example, an entity at X 800 with a width of 64 sets this to 864.
                    minSpawnPos = e.X + e.Width;
                }
            }
        }
    }
}
