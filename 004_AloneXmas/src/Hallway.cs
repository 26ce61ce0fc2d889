/*
 * Builds the hallway one width right of the origin and one room height up. It places a kitty bed
 * and three kittens resting on it. Each kitten is also registered in InGame.Instance.Kittens,
 * which makes it reachable from outside this room.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Hallway : InsideRoom
	{
		#region Public Functions

		public Hallway()
			: base("HouseFront", Room.RoomWidth, -Room.RoomHeight, "Hallway")
		{
			var kittyBed = new KittyBed();
			kittyBed.X = StartX + PixGame.PixelScale * 80;
			kittyBed.Y = FloorMid - kittyBed.Height;
			AddObject(kittyBed);

			float nextKittyX = kittyBed.X + PixGame.PixelScale * 2;
			float nextKittyDepth = kittyBed.Depth + 0.01f;
			// Three kittens are laid out from the bed's X plus 2 scaled pixels, each 2 scaled
			// pixels further right and 0.01 deeper. That gives offsets of 2, 4 and 6. Collision
			// and gravity are switched off so they stay posed on the bed, and the third faces
			// left.
			for (int i = 0; i < 3; i++)
			{
				var kitten = new Kitten();
				kitten.CollisionEnabled = false;
				kitten.Gravity = 0;
				kitten.X = nextKittyX;
				kitten.Y = FloorMid - kitten.Height;
				kitten.Depth = nextKittyDepth;
				AddObject(kitten);
				kitten.Animation.PlaySequence(i == 2 ? "StandLeft" : "StandRight");

				InGame.Instance.Kittens.Add(kitten);

				nextKittyX += PixGame.PixelScale * 2;
				nextKittyDepth += 0.01f;
			}
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Stop()
		{
			base.Stop();
		}
		#endregion //Public Functions
	}
}
