/*
 * Lays the level out as a strip of rooms placed end to end along x and runs their lifecycle. The
 * static side keeps the Rooms list and a running x offset. AddRoom places and initializes each
 * room, and UpdateRooms updates all rooms, tracks the player's room, drops rooms that have ended
 * and scrolled away, and requests a new segment from InfiniteRoomSetup near the strip's end. Each
 * room owns a tiled RoomBackdrop plus optional edge images, and goes from inactive to active to
 * ended as the camera advances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
	public class RoomBackdrop : PixDrawable
	{
		/// <summary>
		/// Source rectangle covering the whole image; it is refreshed on every draw.
		/// </summary>
		Rectangle imageRectangle;
		
		public RoomBackdrop()
		{
			Scale = KarateGame.PixelScale;
		}

		public override void Draw()
		{
			if(!Visible)
				return;

			//Calculate actual draw
			scene = KarateGame.Instance.Scene;
			imageRectangle.Width = Image.Width;
			imageRectangle.Height = Image.Height;

			// Works in screen space so the first tile can be snapped to the screen's left edge.
			int pos = (int) X - (int) PixGame2D.Instance.CameraX;

			if(pos < 0)
			{
				// C# keeps the sign of the dividend, so pos ends between minus one tile width and
				// 0, still on the backdrop's tile grid. With a 96-pixel image at Scale 4 (tile
				// 384), X 1000 and CameraX 1500: -500 % 384 = -116, and drawing starts at world x
				// 1384, which is 1000 + 384.
				pos %= (int) (imageRectangle.Width * Scale);
			}
			else if(pos > PixGame.Instance.ScreenWidth)
			{
				// A backdrop that starts to the right of the screen draws nothing.
				return;
			}
			pos += (int) PixGame2D.Instance.CameraX;

			//Calculates the number of times to draw the texture
			int max = (int) Math.Min(PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth, X + srcRectangle.Width);

			// Tiles stop at the screen's right edge or at X + srcRectangle.Width, whichever comes
			// first. KarateRoom.Initialize passes the room width to SrcRectangle. Only each tile's
			// start is compared, so the last tile may reach past that bound.
			while(pos < max)
			{
				scene.DrawImage(Image, pos, Y, Depth, ref imageRectangle, this.Color, Scale);

				pos += (int) (imageRectangle.Width * Scale);
			}
		}
	}

	public class KarateRoom
	{
		/// <summary>
		/// Set by UpdateRooms to the room whose span contains the player's x; it keeps its old
		/// value when no room does.
		/// </summary>
		public static KarateRoom CurrentRoom;

		//Infinite rooms variables
		private static InfiniteRoomSetup infiniteRoomSetup;
		//end

		//singleton rooms handling
		public static List<KarateRoom> Rooms = new List<KarateRoom>();
		/// <summary>
		/// World x at which the next added room will start; InitalizeRooms resets it to 0.
		/// </summary>
		private static int currentRoomStart = 0;
		public static int DefaultRoomSize = 15;
		

		private RoomBackdrop backdrop;
		private PixDrawable backdropEnd;
		private PixDrawable backdropEndFront;
		private PixDrawable backdropStart;
		private PixDrawable backdropStartFront;
		private PixImage skyImage;

		//Represents the starting x position of this room.
		protected int startX;
		//Represents the width of this room.
		protected int width;
		//Represents the state of this room, whether or not it is being updated
		protected bool active;
		/// <summary>
		/// Set once the camera's right edge comes within 40 scaled pixels of the room's end, and
		/// cleared only by Initialize.
		/// </summary>
		private bool ended;

		protected bool visible;

		protected bool Ended
		{
			get { return ended; }
		}
		
		public PixImage BackdropImage
		{
			get { return backdrop.Image; }
			// Each set builds a new RoomBackdrop 2 scaled pixels above y 0 at depth 0.9.
			// Initialize dereferences it, so every room needs BackdropImage before it is passed to
			// AddRoom.
			set { backdrop = new RoomBackdrop() { Y = KarateGame.PixelScale * -2, Image = value, Depth = .9f}; }
		}

		public PixImage BackdropEndImage
		{
			get { return backdropEnd == null ? null : backdropEnd.Image; }
			set 
			{ 
				// Start and end images use depth 0.89 and the front variants 0.1. Unlike
				// RoomBackdrop, which fetches the scene in Draw, these are bound to the current
				// scene when set.
				backdropEnd = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = .89f};
				backdropEnd.Scale = KarateGame.PixelScale;
				backdropEnd.SetScene(KarateGame.Instance.Scene);
			}
		}

		public PixImage BackdropEndFrontImage
		{
			get { return backdropEndFront == null ? null : backdropEndFront.Image; }
			set
			{
				backdropEndFront = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = 0.1f };
				backdropEndFront.Scale = KarateGame.PixelScale;
				backdropEndFront.SetScene(KarateGame.Instance.Scene);
			}
		}

		public PixImage BackdropStartImage
		{
			get { return backdropStart == null ? null : backdropStart.Image; }
			set
			{
				backdropStart = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = .89f };
				backdropStart.Scale = KarateGame.PixelScale;
				backdropStart.SetScene(KarateGame.Instance.Scene);
			}
		}

		public PixImage BackdropStartFrontImage
		{
			get { return backdropStartFront == null ? null : backdropStartFront.Image; }
			set
			{
				backdropStartFront = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = 0.1f };
				backdropStartFront.Scale = KarateGame.PixelScale;
				backdropStartFront.SetScene(KarateGame.Instance.Scene);
			}
		}

		public PixImage SkyImage
		{
			get { return skyImage; }
			set { skyImage = value; }
		}

		public int StartX
		{
			get { return startX; }
			set { startX = value; }
		}
		public int Width { 
			get { return width; } 
			set { width = value; } 
		}

		public static void InitalizeRooms()
		{
			Rooms.Clear();

			currentRoomStart = 0;
			
			InitializeInfinite();
		}

		private static void InitializeInfinite()
		{
			infiniteRoomSetup = new InfiniteRoomSetup();

			int size = KarateGame.PixelScale * 96 * 6;

			int backdrop3Size = size - 170 * KarateGame.PixelScale;

			// Opening room: four cells of courtyard with no spawns, ending with the interior-start
			// image that the first interior segment follows.
			AddRoom(new StandardRoom() { Width = KarateGame.PixelScale * 96 * 4, BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"), BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"), 
				SpawnCollections = new List<SpawnCollection>() });
		}
		
		/// <summary>
		/// Width must be set before the call because it advances the running offset. Initialize
		/// runs last because it places the backdrops from StartX and Width.
		/// </summary>
		public static void AddRoom(KarateRoom room)
		{
			room.StartX = currentRoomStart;
			Rooms.Add(room);
			currentRoomStart += room.Width;
			room.Initialize();
		}

		public static void UpdateRooms()
		{
			foreach(KarateRoom room in Rooms)
			{
				room.Update();

				// Both edges are inclusive, so at a shared boundary the later room in the list
				// wins.
				if (room.StartX <= KarateGame.Instance.Player.X && room.StartX + room.Width >= KarateGame.Instance.Player.X)
				{
					CurrentRoom = room;
				}

				if (room.Ended && !room.visible)
				{
					// Removal is deferred to the reusable toDelete list because a List cannot be
					// changed while a foreach walks it.
					toDelete.Add(room);
				}
			}

			foreach(KarateRoom room in toDelete)
			{
				Rooms.Remove(room);
			}

			toDelete.Clear();
			
			// Adds at most one segment per call; with Rooms empty, nothing is added.
			if(Rooms.Count > 0 && Rooms[Rooms.Count - 1].StartX + Rooms[Rooms.Count - 1].Width < PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth + KarateGame.PixelScale * 10)
			{
				infiniteRoomSetup.AddSegment();

			}
		}
		// temp list for deleting rooms
		private static List<KarateRoom> toDelete = new List<KarateRoom>();

		public static void DrawRooms()
		{
			foreach(KarateRoom room in Rooms)
			{
				room.Draw();
			}
		}

		public KarateRoom()
		{
			// Object initializers run after this constructor, so a Width given there replaces this
			// default.
			Width = KarateGame.PixelScale * 96 * DefaultRoomSize;
		}

		public virtual void Initialize()
		{
			backdrop.X = startX;
			backdrop.SrcRectangle = new Rectangle(0, 0, width, (int) backdrop.Height);

			if(backdropEnd != null)
			{
				// End images are right-aligned: with startX 0, width 768 and a 384-wide image, X
				// is 384.
				backdropEnd.X = startX + width - backdropEnd.Width;
			}

			if (backdropEndFront != null)
			{
				backdropEndFront.X = startX + width - backdropEndFront.Width;
			}

			if (backdropStart != null)
			{
				backdropStart.X = startX;
			}

			if (backdropStartFront != null)
			{
				backdropStartFront.X = startX;
			}
			
			// Resetting the flags lets the same room object be added again, as InfiniteRoomSetup
			// does.
			active = false;
			visible = false;
			ended = false;
		}

		public virtual void Update()
		{
			if(ended)
				return;

			if(!active)
			{
				// The room turns active once the camera's right edge reaches startX, unless the
				// camera's left edge is already past the room's end.
				if (PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth >= startX && !(PixGame2D.Instance.CameraX > startX + Width))
				{
					active = true;
					visible = true;
				}
				else
					return;
			}

			if(active)
			{
				// This check also runs in the call that activated the room. With startX 2000,
				// Width 5760, PixelScale 4 and an 800-wide screen, the room activates at CameraX
				// 1200 and ends once CameraX exceeds 6800.
				if(PixGame2D.Instance.CameraX + PixGame.Instance.ScreenWidth > startX + Width - KarateGame.PixelScale*40)
				{
					active = false;
					ended = true;
				}
			}
		}

		public virtual void Draw()
		{
			if (!visible)
				return;
			// Once the camera's left edge passes the room's end, the room stops drawing until
			// Initialize runs again; if it has also ended, UpdateRooms then removes it.
			if(PixGame2D.Instance.CameraX > startX + Width)
			{
				visible = false;
			}
			else
			{
				backdrop.Draw();
				
				if(backdropEnd != null)
				{
					backdropEnd.Draw();
				}

				if (backdropEndFront != null)
				{
					backdropEndFront.Draw();
				}

				if (backdropStart != null)
				{
					backdropStart.Draw();
				}

				if (backdropStartFront != null)
				{
					backdropStartFront.Draw();
				}
			}
		}
	}
}
