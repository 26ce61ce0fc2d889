/*
 * Runs the fishing dad. He acts as one end of a fishing line through Offset and switches between a
 * calm "Fish" loop and a "Catch" loop. StartCatch or a saved "TiedBobber" flag puts him into
 * catching. While he is catching, Update has him shout a random line at random intervals.
 */
using System;
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class Dad : MovingActor, IFishingLineEndpoint
	{
		private RandomBucket<string> catchStrings =
			new RandomBucket<string>()
				.Add("It's a big one!", 1)
				.Add("What a fighter!", 1)
				.Add("Phew!", 1);
		private float talkSeconds;

		public static Dad Instance { get; private set; }

		public Vector2 Offset
		{
			get
			{
				// The line attaches one pixel-scale in from the left on frame 0, and two
				// pixel-scales in from the right on other frames, always two pixel-scales down.
				return new Vector2(
					Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 0 ? PixGame.PixelScale : Width - PixGame.PixelScale * 2, 
					PixGame.PixelScale * 2);
			}
		}

		private bool catching;
		public bool Catching
		{ 
			get
			{ 
				return catching;
			}
			private set
			{
				catching = value;
			}
		}

		public override string LookAtString
		{
			get
			{
				return Catching ? "He's really\nworking hard!" : "Dad loves fishing,\nbut he's not very good.";
			}
		}

		public Dad()
		{
			Animation = new PixAnimation("Dad");
			Animation.AddSequence("Fish", new int[] { 0, 1, 1, 1, 0, 0, 1, 0 }, 0.5f, true);
			// Uses the same frames as "Fish". Only the third argument differs.
			Animation.AddSequence("Catch", new int[] { 0, 1, 1, 1, 0, 0, 1, 0 }, 5f, true);
			Depth = 0.35f;
			Name = "Dad";

			TextBubble.AvoidActionContext = true;

			Instance = this;
		}

		public void StartCatch()
		{
			Animation.PlaySequence("Catch");
			SayText("I've got a bite!");
			talkSeconds = 5;
			Catching = true;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			// Restores the catching state after a reload, without repeating the bite line.
			if (PixSaveState.HasKey("TiedBobber"))
			{
				Animation.PlaySequence("Catch");
				Catching = true;
			}
			else
			{
				Animation.PlaySequence("Fish");
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (Catching)
			{
				talkSeconds -= secondsElapsed;
				if (talkSeconds < 0)
				{
					SayText(catchStrings.Choose());
					// Each shout schedules the next one using a fresh random draw.
					talkSeconds = 5 + PixGame.Random.Next() * 10;
				}
			}
		}
	}
}
