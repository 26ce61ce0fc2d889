/*
 * Builds the brother's bedroom in the house back area with a bed, a poster to look at and a
 * cupboard holding a wrench. On start it activates the shared Brother instance when firstStart is
 * set and the brother is not yet ready for bed.
 */
using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	public class BedroomBrother: InsideRoom
	{
		public BrotherBed BrotherBed
		{
			get;

			private set;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public BedroomBrother():
			base("HouseBack", -Room.RoomWidth, -10000 - Room.RoomHeight, "BedroomBrother")
		{
			BrotherBed = new BrotherBed();
			BrotherBed.X = StartX + PixGame.PixelScale * 10;
			BrotherBed.Y = FloorMid - BrotherBed.Height;
			AddObject(BrotherBed);

			InteractableEntity poster = new InteractableEntity();
			poster.InitializeFromSimpleImage("KungFuPoster");
			poster.Name = "Poster";
			poster.LookAtString = "\"Kung Fu FIGHT!\"\nThat game was too\nhard for me...";
			poster.X = StartX + PixGame.PixelScale * 35;
			poster.Y = StartY + PixGame.PixelScale * 24;
			AddObject(poster);

			Cupboard cupboard = new Cupboard();
			cupboard.X = StartX + PixGame.PixelScale * 100;
			cupboard.Y = FloorBack - cupboard.Height;
			AddObject(cupboard);
			// AddItem runs after AddObject, so the cupboard is already in the room when it gets
			// the wrench.
			cupboard.AddItem(new Wrench(), true);
		}

		public override void Start()
		{
			base.Start();

			if(firstStart && !Brother.Instance.ReadyForBed)
			{
				Brother.Instance.Activate();
			}
		}
	}
}
