/*
 * Builds the rooms that extend the endless level and appends them in segments that alternate
 * between interior and courtyard. The constructor prepares a fixed start room and end room for
 * each kind, plus a RandomBucket of middle rooms that differ only in their spawn pools.
 * KarateRoom.UpdateRooms calls AddSegment when the last room's right edge nears the camera. Each
 * call appends a start room, the middle rooms (one or two indoors, one outdoors) and an end room
 * through KarateRoom.AddRoom. The same room objects are reused on every call: AddRoom gives each a
 * new StartX and re-runs its Initialize.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
	/// <summary>
	/// Handles the setup for infinite rooms.
	/// </summary>
	public class InfiniteRoomSetup
	{
		//the size bases for interiors.
		private const int interiorSizeBase = 1;
		private const int interiorSizeDelta = 2;

		//the room used indoors
		private KarateRoom interiorStart;
		private KarateRoom interiorEnd;
		private RandomBucket<KarateRoom> interiorBucket;

		//the rooms used outdoors
		private KarateRoom courtyardStart;
		private KarateRoom courtyardEnd;
		private RandomBucket<KarateRoom> courtyardBucket;

		//whether it is interior or courtyard
		private bool interior = true;

		/// <summary>
		/// Builds every room object once, and AddSegment only re-adds these instances, so a change
		/// to a room here shows up in every segment that uses it.
		/// </summary>
		public InfiniteRoomSetup()
		{
			//Setup the interior for the possibilities 
			interiorStart = new StandardRoom() { BackdropImage = PixGame.Instance.GetImage("Backdrop"), Width = KarateGame.PixelScale * 96 * 2 };

			interiorEnd = new StandardRoom() { BackdropImage = PixGame.Instance.GetImage("Backdrop"), Width = KarateGame.PixelScale * 96 * 2 };

			interiorBucket = new RandomBucket<KarateRoom>(PixGame.Random);
			// The middle rooms set no Width, so they keep the value from the constructors;
			// KarateRoom's constructor sets it to PixelScale * 96 * DefaultRoomSize.
			interiorBucket.Add(new StandardRoom()
			{
				BackdropImage = PixGame.Instance.GetImage("Backdrop"),
				SpawnCollections = new List<SpawnCollection>() 
				{ 
					new IncreasingDifficultySpawnCollection() 
					{ 
						// Spawn gaps are built from SpawnDeltaBase and SpawnDeltaVariance.
						// IncreasingDifficultySpawnCollection multiplies both by a factor that
						// falls from 1.0 at 0 m to 0.4 from 2000 m on, so spawns get denser with
						// distance.
						SpawnDeltaBase = KarateGame.PixelScale * 100, 
						SpawnDeltaVariance = KarateGame.PixelScale * 50, 
						SpawnPools = new RoomPoolBucket() 
						{ 
							{KarateEnemyGray.Pool, 2}, 
							{KarateEnemyPolearm.Pool, 1}, 
							{LargeJarCracked.Pool, 1}, 
							{BreakableCrate.Pool, 1}, 
							{TableFlowers.Pool, 2} 
						} 
					} 
				} 
			}, 1);

			// Same as the first interior room, except that UnbreakableCrate replaces
			// BreakableCrate.
			interiorBucket.Add(new StandardRoom()
			{
				BackdropImage = PixGame.Instance.GetImage("Backdrop"),
				SpawnCollections = new List<SpawnCollection>() 
				{ 
					new IncreasingDifficultySpawnCollection() 
					{ 
						SpawnDeltaBase = KarateGame.PixelScale * 100, 
						SpawnDeltaVariance = KarateGame.PixelScale * 50, 
						SpawnPools = new RoomPoolBucket() 
						{ 
							{KarateEnemyGray.Pool, 2}, 
							{KarateEnemyPolearm.Pool, 1}, 
							{LargeJarCracked.Pool, 1}, 
							{UnbreakableCrate.Pool, 1}, 
							{TableFlowers.Pool, 2} 
						} 
					} 
				} 
			}, 1);

			//courtyard
			courtyardStart = new StandardRoom()
			{
				BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
				BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
				Width = KarateGame.PixelScale * 96
			};

			// Initialize puts BackdropStartImage at StartX and right-aligns BackdropEndImage to
			// StartX + Width. The courtyard therefore opens with the interior's end art and closes
			// with the interior's start art.
			courtyardEnd = new StandardRoom()
			{
				BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
				BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
				Width = KarateGame.PixelScale * 96
			};

			courtyardBucket = new RandomBucket<KarateRoom>(PixGame.Random);
			courtyardBucket.Add(new StandardRoom()
			{
				BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
				SpawnCollections = new List<SpawnCollection>() 
				{ 
					new IncreasingDifficultySpawnCollection() 
					{ 
						SpawnDeltaBase = KarateGame.PixelScale * 100, 
						SpawnDeltaVariance = KarateGame.PixelScale * 50, 
						SpawnPools = new RoomPoolBucket() 
						{ 
							{CherryTree.Pool, 1}, 
							{BreakableCrate.Pool, 1},
							{KarateEnemyGray.Pool, 2}
						} 
					} 
				} 
			}, 1);

			// Same as the first courtyard room, with OxCart added to the pools.
			courtyardBucket.Add(new StandardRoom()
			{
				BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
				SpawnCollections = new List<SpawnCollection>() 
				{ 
					new IncreasingDifficultySpawnCollection() 
					{ 
						SpawnDeltaBase = KarateGame.PixelScale * 100, 
						SpawnDeltaVariance = KarateGame.PixelScale * 50, 
						SpawnPools = new RoomPoolBucket() 
						{ 
							{CherryTree.Pool, 1}, 
							{OxCart.Pool, 1}, 
							{BreakableCrate.Pool, 1},
							{KarateEnemyGray.Pool, 2}
						} 
					} 
				} 
			}, 1);
		}

		/// <summary>
		/// interior starts true, and the opening room from KarateRoom.InitializeInfinite ends with
		/// the interior-start image, so segments run interior, courtyard, interior and so on.
		/// </summary>
		public void AddSegment()
		{
			if (interior)
			{
				// Next(2) yields 0 or 1, so an interior holds one or two middle rooms.
				int cnt = 1 + PixGame.Random.Next(2);

				//Always must begin and end with a start and ends
				KarateRoom.AddRoom(interiorStart);

				// Checked before the loop, so Reset happens when ChooseCount is below the number
				// of rooms about to be drawn, and never part-way through the draws.
				if(interiorBucket.ChooseCount() < cnt)
				{
					interiorBucket.Reset();
				}

				for (int i = 0; i < cnt; i++)
				{
					KarateRoom toAdd = interiorBucket.Choose();

					KarateRoom.AddRoom(toAdd);
				}

				// With PixelScale 3 and two middle rooms of the default width, an interior spans
				// 576 + 4320 + 4320 + 576 = 9792 pixels.
				KarateRoom.AddRoom(interiorEnd);
			}
			else
			{
				//Just add both of them, unmodified
				KarateRoom.AddRoom(courtyardStart);
				// The courtyard always gets exactly one middle room.
				KarateRoom.AddRoom(courtyardBucket.Choose());
				KarateRoom.AddRoom(courtyardEnd);
			}

			// Flipped after both branches, so the next call builds the other kind of segment.
			interior = !interior;
		}
	}
}
