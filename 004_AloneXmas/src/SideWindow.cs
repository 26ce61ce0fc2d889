/*
 * A window that opens on first use and afterwards moves whatever uses it to the other side,
 * looking up its new room from the new position.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class SideWindow : InteractableEntity
	{
		bool mOpen;

		public bool Open {
			get {
				return mOpen;
			}
			set {
				mOpen = value;
			}
		}

		public override string ActionString {
			get {
				return Open ? "Climb Through Window" : "Open Window";
			}
		}

		public SideWindow ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("SideWindow"), 13 * PixGame.PixelScale, 20 * PixGame.PixelScale);
			Animation.AddSequence ("Closed", new int[]{0}, 0, false);
			Animation.AddSequence ("Open", new int[]{1}, 0, false);
			Open = false;
		}

		public override void Interact (RoomObject entity)
		{
			base.Interact (entity);
			if (Open) {
				// An entity on the left lands just past the right edge of the window. One on the
				// right ends with its right side at the window's centre.
				if (entity.X < MidX) {
					entity.X = BoundingBox.Right;
				} else {
					entity.X = MidX - entity.Width;
				}
				entity.Room = AdventureGameState.Instance.GetContainingRoom (entity);
                PixGame.Instance.PlaySound("Ladder", Volume);
			} else {
				PixGame.Instance.PlaySound ("Click", Volume);
				Animation.PlaySequence ("Open");
				Open = true;
			}
		}
	}
}
