/*
 * Runs a washing machine container that takes detergent, then pyjamas, and washes them.
 * ItemInteract accepts detergent and decides which items may go in. Interact starts a 10-second
 * wash when detergent and the pyjamas are both present. Update counts the wash down, then marks
 * the pyjamas clean and wet, stops the loop sound, rings a timer and clears the detergent state.
 * The loop sound is stopped when the machine leaves the game and restarted on re-entry if a wash
 * is still running.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class WashingMachine : OpenableContainer
	{
		public WashingMachine()
		{
			Animation = new PixAnimation(
				PixGame.Instance.GetImage("WashingMachine"),
				15 * PixGame.PixelScale,
				15 * PixGame.PixelScale
			);
			Animation.AddSequence("Closed", new int[] { 0 });
			Animation.AddSequence("Washing", new int[] { 0, 1 }, 0.6f * 2, true);
			Animation.AddSequence("Open", new int[] { 2 });
			Animation.AddSequence("OpenWithDetergent", new int[] { 3 });
			ItemXOffset = 4 * PixGame.PixelScale;
			ItemYOffset = 11 * PixGame.PixelScale;
			Name = "Washing Machine";
			ShortName = "Washer";
		}

		public override string ActionString
		{
			get
			{
				// Offered only when the door is open, detergent has been added and the pyjamas are
				// inside.
				if (Open && haveDetergent && Item is Pyjamas)
				{
					return "Wash Pyjamas";
				}
				return base.ActionString;
			}
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Restarts the loop sound when the machine re-enters the game in the middle of a wash.
            if (operateSeconds > 0)
            {
	            if (operateSound == null)
		            operateSound = PixGame.Instance.StartSound("WashingMachine", true);
            }
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (operateSound != null)
            {
                operateSound.Stop();
                operateSound = null;
            }
        }

        public override void Interact(RoomObject entity)
		{
			// While a wash is running, the player gets a refusal and other entities are ignored.
			if (operateSeconds > 0)
			{
				if (entity is AlonePlayer)
				{
					InGame.Instance.Player.SayText("Not while it is running!", 2);
				}
			}
			else if (entity is AlonePlayer && haveDetergent && Item is Pyjamas)
			{
				CloseContainer(entity);
				Animation.PlaySequence("Washing");
				operateSound = PixGame.Instance.StartSound("WashingMachine", true);
				// Update subtracts the elapsed time from this value. A positive value also blocks
				// interaction and triggers the sound restart on re-entry.
				operateSeconds = 10;
			}
			else
				base.Interact(entity);
		}

		public override void ItemInteract(InventoryItem item)
		{
			// Detergent is taken from the player's hands and only sets a flag. For other items the
			// checks run in order: anything but pyjamas is refused, then clean pyjamas, then
			// pyjamas without detergent. Only dirty pyjamas with detergent reach the base
			// container.
			if (item is Detergent)
			{
				InGame.Instance.Player.Item = null;
				PlaySound(item.Sound);
				InGame.Instance.Player.SayText("Good! Ready to wash!", 2);
				haveDetergent = true;
				OpenAnimationSequence = "OpenWithDetergent";
				Animation.PlaySequence(OpenAnimationSequence);
			}
			else if (!(item is Pyjamas))
				InGame.Instance.Player.SayText("Why would I want to\nwash that?", 2);
			else if ((item as Pyjamas).Clean)
				InGame.Instance.Player.SayText("They are already clean!", 2);
			else if (!haveDetergent)
				InGame.Instance.Player.SayText("Nope. Not without some\ndetergent in there.", 2);
			else
				base.ItemInteract(item);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (operateSeconds > 0)
			{
				operateSound.SetVolume(Volume);
				operateSeconds -= secondsElapsed;
				// For example, at 60 frames a second, with about 0.0167 seconds per frame, the
				// 10-second wash finishes on roughly the 600th update.
				if (operateSeconds <= 0)
				{
					haveDetergent = false;
					(Item as Pyjamas).Name = "Clean, Wet Pyjamas";
					(Item as Pyjamas).Wet = true;
					Item.Animation.PlaySequence("Clean");
					Animation.PlaySequence("Closed");
					operateSound.Stop();
					operateSound = null;
					PlaySound("TimerRing");
					haveDetergent = false;
					// Restores the plain open frame, matching the cleared detergent flag.
					OpenAnimationSequence = "Open";
				}
			}
		}

		bool haveDetergent = false;
		float operateSeconds = 0;
		PixSoundInstance operateSound;
	}
}
