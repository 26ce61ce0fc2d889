/*
 * Furnishes the living room at the origin. It places a window, the tree with its wall socket, an
 * end table, a recliner, a family painting and the stockings. The tree, stockings and end table
 * are exposed for outside use. AddKittens later adds three dancing or standing kittens around the
 * end table.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace AloneXmas
{
	public class LivingRoom : InsideRoom
	{
		#region Properties

		public XmasTree XmasTree { get; private set; }

		public Stockings Stockings { get; private set; }

		public EndTable EndTable { get; private set;}

		#endregion //Properties

		#region Public Functions

		public LivingRoom()
			: base("HouseFront", 0, 0, "LivingRoom")
		{
			var window = new InsideWindow();
			window.X = StartX + PixGame.PixelScale * 15;
			window.Y = StartY + PixGame.PixelScale * 22;
			AddObject(window);

			this.XmasTree = new XmasTree();
			this.XmasTree.X = StartX + PixGame.PixelScale * 35;
			this.XmasTree.Y = FloorMid - XmasTree.Height;
			AddObject(this.XmasTree);

			var wallSocket = new WallSocket();
			// The socket's right edge overlaps the tree's left side by 5 scaled pixels. The tree
			// keeps a reference to it.
			wallSocket.X = XmasTree.X - wallSocket.Width + PixGame.PixelScale * 5;
			wallSocket.Y = FloorMid - wallSocket.Height;
			AddObject(wallSocket);
			this.XmasTree.WallSocket = wallSocket;

			this.EndTable = new EndTable();
			this.EndTable.X = StartX + PixGame.PixelScale * 67;
			this.EndTable.Y = FloorMid - this.EndTable.Height;
			AddObject(this.EndTable);

			var lazyBoy = new SimpleObject("LayZBoy");
			lazyBoy.X = StartX + PixGame.PixelScale * 82;
			lazyBoy.Y = FloorMid - lazyBoy.Height;
			AddObject(lazyBoy);

			var painting = new SimpleObject("PaintingFamily");
			painting.X = StartX + PixGame.PixelScale * 50;
			painting.Y = FloorBack - PixGame.PixelScale * 30;
			AddObject(painting);

			this.Stockings = new Stockings();
			this.Stockings.X = StartX + PixGame.PixelScale * 51;
			// The stockings hang from 3 scaled pixels above the painting's bottom edge, at 0.01
			// less depth than the painting.
			this.Stockings.Y = painting.BoundingBox.Bottom - PixGame.PixelScale * 3;
			this.Stockings.Depth = painting.Depth - 0.01f;
			AddObject(this.Stockings);
		}

		public override void Start()
		{
			base.Start();
		}

		public override void Stop()
		{
			base.Stop();
		}

		/// <summary>
		/// Each call creates three new kittens around the end table: two on the floor, one raised 4
		/// scaled pixels, and one standing on the table top. Each kitten's FloorLevel is set to the
		/// same Y passed to AddObject, so a repeat call adds three more.
		/// </summary>
		public void AddKittens()
		{
			var kitten = new Kitten();
			kitten.X = EndTable.X - kitten.Width + PixGame.PixelScale * 5;
			kitten.Activate();
			kitten.Animation.PlaySequence("DanceRight");
			kitten.Animation.RandomizeFrame();
			AddObject(kitten, FloorMid);
			kitten.FloorLevel = FloorMid;

			var kitten2 = new Kitten();
			kitten2.X = EndTable.BoundingBox.Right - PixGame.PixelScale * 3;
			kitten2.Activate();
			kitten2.Animation.RandomizeFrame();
			kitten2.Animation.PlaySequence("DanceLeft");
			AddObject(kitten2, FloorMid - PixGame.PixelScale * 4);
			kitten2.FloorLevel = FloorMid - PixGame.PixelScale * 4;
			
			var kitten3 = new Kitten();
			kitten3.X = EndTable.X + PixGame.PixelScale * 3;
			kitten3.Activate();
			kitten3.Animation.PlaySequence("StandRight");
			// The table-top height is EndTable.Y plus one scaled pixel, so the third kitten stands
			// just inside the table's top edge.
			AddObject(kitten3, EndTable.Y + PixGame.PixelScale);
			kitten3.FloorLevel = EndTable.Y + PixGame.PixelScale;
		}
		#endregion //Public Functions
	}
}
