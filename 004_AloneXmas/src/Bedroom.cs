/*
 * Builds the bedroom as an inside room of the house front area, with a bed, a painting and a
 * mirror the player can look at. On start it plays a two-line remark once, but only if the player
 * is in this room with feet at or below the back floor line.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	public class Bedroom: InsideRoom
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public Bedroom():
			base("HouseFront", 0, -Room.RoomHeight, "Bedroom")
		{
			Bed bed = new Bed();
			// Positions are offsets from StartX in PixelScale units, so the layout scales with
			// pixel size.
			bed.X = StartX + PixGame.PixelScale * 10;
			bed.Y = FloorMid - bed.Height;
			AddObject(bed);

			SimpleObject mainPainting = new SimpleObject("PaintingGirlBedroom");
			mainPainting.X = StartX + PixGame.PixelScale * 45;
			mainPainting.Y = FloorBack - PixGame.PixelScale * 20;
			AddObject(mainPainting);

			InteractableEntity mirror = new InteractableEntity();
			mirror.InitializeFromSimpleImage("Dresser");
			mirror.Name = "Mirror";
			mirror.LookAtString = "Looking good!";
			mirror.X = StartX + PixGame.PixelScale * 75;
			mirror.Y = FloorBack - mirror.Height;
			AddObject(mirror);
		}

		private bool saidText = false;
		
		public override void Start()
		{
			base.Start();

			if(AdventureGameState.Instance.Player.Room == this)
			{
				// A player bottom above FloorBack sets firstStart and skips the remark on this
				// start.
				if(AdventureGameState.Instance.Player.BoundingBox.Bottom < FloorBack)
				{
					firstStart = true;
				}
				else if(!saidText)
				{
					// The player stays frozen through both four-second lines, because only the
					// innermost callback unfreezes.
					AdventureGameState.Instance.Player.Freeze();

					AdventureGameState.Instance.Player.SayText("I just want to go to bed\nand wake up Xmas morning.", 4, () =>
					{
						AdventureGameState.Instance.Player.SayText("But I have to get the house\nready for Xmas first.", 4, () =>
						{
							AdventureGameState.Instance.Player.Unfreeze();
						});
					});
						
					// This is set right away rather than in a callback, so a restart during the
					// speech cannot repeat it.
					saidText = true;
				}
			}
		}

		public override void Stop()
		{
			base.Stop();
		}
	}
}
