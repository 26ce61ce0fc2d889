using PixelEngine;
using Microsoft.Xna.Framework;
using System;

namespace Vacation
{
	/// <summary>
	/// Provides a simple interface for spawning things.
	/// </summary>
	public class SpawnCollection
	{
		/// <summary>
		/// Hook for subclasses to set up their spawn state from the room they belong to; the base
		/// class does nothing.
		/// </summary>
		public virtual void Initialize(StandardRoom room)
		{

		}

		/// <summary>
		/// Updates the spawn collection, possibly returning a new thing to be spawned.
		/// </summary>
		/// <returns>A newly spawned object or null.</returns>
		public virtual PixCollidableObject Update()
		{
			// The base collection never spawns anything.
			return null;
		}

		/// <summary>
		/// Queues the next location that this collection can spawn at.
		/// </summary>
		/// <param name="pos">The new position to potentially spawn at.</param>
		public virtual void PushNextSpawn(int pos)
		{

		}
	}

	/// <summary>
	/// Provides a configurable random spawn collection.
	/// </summary>
	public class RandomSpawnCollection : SpawnCollection
	{
		//space between the two spawn types, and a variance that can be added
		private int spawnDeltaBase;

		private int spawnDeltaVariance;

		private int nextSpawn;

		private int maxSpawn;

		//The different spawns that can occur and their chances to occur relative to each other
		private RandomBucket<IPixObjectPool> spawnPools;

		public RandomBucket<IPixObjectPool> SpawnPools
		{
			get { return this.spawnPools; }
			set { this.spawnPools = value; }
		}

		public virtual int SpawnDeltaBase
		{
			get { return this.spawnDeltaBase; }
			set { this.spawnDeltaBase = value; }
		}

		public virtual int SpawnDeltaVariance
		{
			get { return this.spawnDeltaVariance; }
			set { this.spawnDeltaVariance = value; }
		}

		public int MaxSpawn
		{
			get { return maxSpawn; }
			set { maxSpawn = value; }
		}

		public int NextSpawn
		{
			get { return nextSpawn; }
			set { nextSpawn = value; }
		}

		public override void Initialize(StandardRoom room)
		{
			base.Initialize(room);

			// The first spawn sits half a base gap past the room's StartSpawn, plus a random
			// amount scaled by the variance. Later gaps use the full base.
			nextSpawn = room.StartSpawn + this.SpawnDeltaBase / 2 + (int) (PixGame.Random.Next() * this.SpawnDeltaVariance);
			maxSpawn = room.EndSpawn;
		}

		public override PixCollidableObject Update()
		{
			// Spawns once the screen's right edge reaches nextSpawn, and only while that edge is
			// still before the room's EndSpawn. It yields at most one object per call, even if the
			// edge has passed several spawn points.
			if (KarateGame.Instance.Scene.CameraX + PixGame.Instance.ScreenWidth >= nextSpawn && KarateGame.Instance.Scene.CameraX + PixGame.Instance.ScreenWidth < maxSpawn)
			{
				PixCollidableObject toReturn = Spawn();
				toReturn.X = nextSpawn;

				// Advancing after each spawn keeps the next spawn at least one base gap further
				// on.
				nextSpawn += this.SpawnDeltaBase + (int) (PixGame.Random.Next()* this.SpawnDeltaVariance);
			
				return toReturn;
			}

			return null;
		}

		public override void PushNextSpawn(int pos)
		{
			// Only moves the next spawn later, never earlier.
			if (pos > nextSpawn)
				nextSpawn = pos;
		}

		private PixCollidableObject Spawn()
		{
			// The pool is picked by the bucket's relative weights.
			return spawnPools.Choose().ObtainPixObject() as PixCollidableObject;
		}
	}

	/// <summary>
	/// A spawn collection that gradually increases the difficulty.
	/// </summary>
	public class IncreasingDifficultySpawnCollection : RandomSpawnCollection
	{
		private float percent;

		public override int SpawnDeltaBase
		{
			get
			{
				// Only reads are scaled. The setter is inherited, so assigned values stay
				// unscaled.
				return (int) (base.SpawnDeltaBase * percent);
			}
		}

		public override int SpawnDeltaVariance
		{
			get
			{
				return (int) (base.SpawnDeltaVariance * percent);
			}
		}

		public override void Initialize(StandardRoom room)
		{
			// The first spawn's gap reads percent too.
			percent = 0.4f + Math.Max(0, 1 - KarateGame.Instance.Meters / 2000f) * 0.6f;
			base.Initialize(room);
		}

		public override PixCollidableObject Update()
		{
			// Must run before base.Update because the delta getters read percent. At 0 m it gives
			// 1.0, at 1000 m 0.7, and from 2000 m on 0.4, so gaps shrink with distance.
			percent = 0.4f + Math.Max(0, 1 - KarateGame.Instance.Meters / 2000f) * 0.6f;

			return base.Update();
		}
	}
}
