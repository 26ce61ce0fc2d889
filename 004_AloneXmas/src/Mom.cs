/*
 * Builds a mother actor who keeps saying lines about wrapping a present until the player gives her
 * a Tape item. Handing over the tape stops her chatter and drops a BrotherPresent. Once her
 * thank-you line finishes, she is removed from the room and shown in the BedParents bed held in
 * Bed.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;
using System;

namespace AloneXmas
{
	public class Mom : Speaker
	{ 
		public Mom()
		{
			Animation = new PixAnimation("Mom");
			Animation.AddSequence("Wrap", new int[] { 0, 1, 1, 0, 0, 1 }, 1f, true);
			Animation.AddSequence("WalkLeft", new int[] { 2 }, 0f, false);
			Depth -= 0.1f; // in front of living room
				// These Add calls work because field initializers such as sayTextBucket run before
				// the constructor body.
				sayTextBucket.Add("I need to finish\nwrapping this present!", 1);
			sayTextBucket.Add("Where did I put\nthat tape?", 1);
			sayTextBucket.Add("I'm sure I got\ntape when I drove\nto the store.", 1);
			
			Name = "Mom";
			LookAtString = "She's having trouble\nwrapping that present.";

      present = new BrotherPresent();
		}
		private BrotherPresent present;

		public BedParents Bed { get; set; }

		bool wrapping = true;
		float talkSeconds = 0f;
		RandomBucket<String> sayTextBucket = new RandomBucket<string>();

		public override bool CanSpeak()
		{
			return Room == AdventureGameState.Instance.CurrentRoom;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			Animation.PlaySequence("Wrap");
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (wrapping)
			{
				talkSeconds -= secondsElapsed;
				if (talkSeconds < 0)
				{
					SayText(sayTextBucket.Choose(), 2f);
					// talkSeconds starts at 0, so her first line comes on the first Update; later
					// gaps are 3 plus PixGame.Random.Next(10) seconds.
					talkSeconds = 3 + PixGame.Random.Next(10);
				}
			}
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is Tape;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			if (item is Tape)
			{
				return "Give Tape to Mom";
			}

			return null;
		}

		public override void ItemInteract(InventoryItem item)
		{
			if (item is Tape)
			{
				AdventureGameState.Instance.Player.Item = null;

				PixGame.Instance.PlaySound("Click", Volume);

				Animation.PlaySequence("WalkLeft");
				SayText("Thanks, Dear.\nNow I can go to bed!", 3f, delegate 
                {
						Room.RemoveObject(this);
						// Bed must be assigned before the tape is given, because this callback
						// uses it.
						Bed.Animation.PlaySequence("MomInBed");
                });

				wrapping = false;

				present.Drop(this, true);
			}
		}
	}
}
