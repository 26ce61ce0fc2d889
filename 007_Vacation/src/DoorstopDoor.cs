/*
 * Implements a door that can be propped open with a doorstop item, swapping images, sounds and
 * action text on both this door and its paired OtherDoor. ItemInteract takes the doorstop from the
 * player and calls PropOpen, which stores this door's sound and the paired door's sound before
 * replacing them. Close puts those stored values back, so it relies on PropOpen having run first.
 * While open, Draw overlays the doorstop image at the door's bottom-right.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class DoorstopDoor : Door
	{
		/// <summary>
		/// Captured at construction so Close can restore the closed look.
		/// </summary>
		PixImage closedImage;
        PixImage doorstopImage = PixGame.Instance.GetImage("DoorstopOnDoor");
        /// <summary>
        /// Sound backups filled by PropOpen and read back by Close.
        /// </summary>
        string doorSoundBak;
		string otherDoorSound;

        public bool Open { get; private set; }

		public DoorstopDoor(string imageName) : base(imageName)
		{
			closedImage = Image;
            // The opening check here returns true unconditionally.
            OpenAction = CheckOpen;
		}

        private bool CheckOpen(PixEntity entity)
		{
            return true;
        }
    
		public override bool CanItemInteract(InventoryItem item)
		{
			return item is Doorstop;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			// Returns null once the door is open, so no prop action is offered then.
			return (!Open && item is Doorstop) ? "Prop open door with doorstop" : null;
		}

		public override void ItemInteract(InventoryItem item)
		{
			PixGame.Instance.PlaySound(DoorSound, Volume);
			AdventureGameState.Instance.Player.Item = null;
            PropOpen(item as Doorstop);
        }

        // Prop open the doorstop door
		public void PropOpen(Doorstop doorStop)
		{
			// This door takes the paired door's current image, and the paired door then shows the
			// shared open-door image.
			Image = OtherDoor.Image;
			doorSoundBak = DoorSound;
			DoorSound = "Ladder";

			OtherDoor.Image = PixGame.Instance.GetImage("DoorOpen");
			otherDoorSound = OtherDoor.DoorSound;
			OtherDoor.DoorSound = "Ladder";

			OtherDoor.ActionString = "Go inside";

			Depth = 0.9f;
			// The door is raised two pixels and the entity offset moved down two pixels to
			// compensate; Close reverses both by the same amount.
			Y -= PixGame.PixelScale * 2;
			DoorEntityYOffset += PixGame.PixelScale * 2;
			ActionString = "Go outside";
			Open = true;

			// Put the prop

			doorStop.X = BoundingBox.Right - doorStop.Width;
			// The doorstop sits flush with the door's right edge at its bottom. It stays in the
			// room but is hidden and held in place by zero gravity, while Draw shows it on the
			// door instead.
			Room.AddObject(doorStop, BoundingBox.Bottom);
			doorStop.Gravity = 0;
			doorStop.Visible = false;
			doorStop.Door = this;
		}

		public void Close()
		{
			Open = false;

			// Must run before Image is reset: the paired door gets back the image this door
			// borrowed from it in PropOpen.
			OtherDoor.Image = Image;
			OtherDoor.DoorSound = otherDoorSound;

			Image = closedImage;
			DoorSound = doorSoundBak;

			Y += PixGame.PixelScale * 2;
			DoorEntityYOffset -= PixGame.PixelScale * 2;
			// Both doors share the same action text after closing.
			ActionString = OtherDoor.ActionString = "Open door";

			PixGame.Instance.PlaySound(DoorSound, Volume);
		}

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);
        }

        public override void Draw()
        {
            base.Draw();

            if (Open)
            {
                Scene.DrawImage(doorstopImage, BoundingBox.Right - PixGame.PixelScale * 4, BoundingBox.Bottom, Depth);
            }
        }
	}
}
