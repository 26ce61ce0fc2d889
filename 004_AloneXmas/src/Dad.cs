/*
 * Builds a furnace-repair actor who alternates between working left and working right on a timer
 * until the furnace runs. Each time workSeconds runs out, he steps two pixel-scale units to the
 * other side. Once HaveWrench is set he marks FinishedWork, and after two short 2-second turns he
 * stands, announces the warmth and sets Furnace.Instance.Running, which makes every later Update
 * return early.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;
using System;

namespace AloneXmas
{
	public class Dad : Speaker
	{
		/// <summary>
		/// Decides on each left turn, before the wrench arrives, whether he complains and thumps
		/// the furnace.
		/// </summary>
		PixelEngine.BoolBucket talkBucket = new BoolBucket(PixGame.Random);

		private float workSeconds;
		public bool HaveWrench { get; set; }
		public bool FinishedWork { get; set; }
		public bool WorkingLeft { 
			get {
				// Thump counts as working left because it is started only right after a step left.
				return Animation.CurrentSequence.Name == "WorkLeft" || Animation.CurrentSequence.Name == "Thump";
			} 
		}

		public Dad()
		{
			Animation = new PixAnimation("Dad");
			Animation.AddSequence("WorkLeft", new int[] { 0, 1, 1, 0, 1, 0, 0, 1 }, 1f, true);
			Animation.AddMirroredSequence("WorkRight", "WorkLeft");
			Animation.AddSequence("Thump", new int[] { 0, 1, 0, 1, 0 }, 3f, false, Thump);
			Animation.AddSequence("Stand", new int[] { 2 }, 0f, false);
		}

		public override bool CanSpeak()
		{
			return Room == AdventureGameState.Instance.CurrentRoom;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// If the furnace is working, don't bother with anything!

			if (Furnace.Instance.Running) return;


			workSeconds -= secondsElapsed;
			if (workSeconds < 0)
			{
				//done with current task so start a new one!
				if (WorkingLeft) // repairing furnace
				{
					if (FinishedWork)
					{
						if (AppStore.AchievementInterface != null)
						{
							AppStore.AchievementInterface.AwardAchievement("Furnace");
						}

						Animation.PlaySequence("Stand");
						SayText("Ahh, warmth!", 2f);
						Furnace.Instance.Running = true;
					}
					else // was working left
					{
						X += PixGame.PixelScale * 2; // Dad step right
						Animation.PlaySequence("WorkRight");

						if (HaveWrench)
						{
							SayText("My Wrench!", 2f);
							FinishedWork = true;
						}
					}
				}
				else
				{
					X -= PixGame.PixelScale * 2; // Dad step left
					Animation.PlaySequence("WorkLeft");

					if (FinishedWork)
					{
						SayText("This should do it!", 2f);
					}
					else
					{
						if (talkBucket.Choose())
						{
							if (PixGame.Random.Next() < .5f)
							{
								SayText("Stupid Furnace!", 2f);
							}
							else
							{
								SayText("%*$!", 2f); // ...or you can just yell in an unintelligible language!
							}
							
							Animation.PlaySequence("Thump", 0f, true); // this is shown afterSayText!
						}
					}
				}
				if (FinishedWork)
				{
					workSeconds = 2f;
				}
				else
				{
					// Unfinished work waits 5 seconds plus five times a random draw; for example,
					// a draw of 0.4 gives 7 seconds.
					workSeconds = 5 + (PixGame.Random.Next() * 5);
				}
			}
		}

		public void Thump()
		{
			// Called from the Thump sequence; the sound plays only on odd CurrentFrame values, so
			// the noise alternates.
			if (Animation.CurrentFrame % 2 != 0)
			{
				PixGame.Instance.PlaySound("Thump", Volume);
			}
		}
	}
}
