/*
 * A diner who loops her eating animation and switches to a speaking frame whenever she talks. When
 * the box fan stops, she complains, and Cook.FixFan runs after her line ends.
 */
using System;
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class CafeLady : Speaker
	{
		/// <summary>
		/// Blocks repeat complaints during one stop. It resets once the fan speed is above zero
		/// again.
		/// </summary>
		private bool complained = false;

		public static CafeLady Instance { get; private set; }

		public CafeLady()
		{
			Instance = this;

			Animation = new PixAnimation("CafeLady");
			Animation.AddSequence("Eat", new int[]{ 0, 0, 1, 0, 1, 1 }, 0.5f, true);
			Animation.AddSequence("Speak", new int[]{ 2 }, 0.3f);

			Depth = 0.65f;

			Name = "Lady";
			LookAtString = "She's really doing\na number on that soup.";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Eat");
		}

		public override void SayText(string text, float seconds, bool freezeSpeaker, Action endAction)
		{
			base.SayText(text, seconds, freezeSpeaker, endAction);
			// The speaking frame replaces whatever animation was playing once the base bubble has
			// been set up.
			Animation.PlaySequence("Speak", 0, true);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (complained && BoxFan.Instance.FanSpeed > 0)
			{
				complained = false;
			}

			// She stays quiet while Cook.CanCatchPlayer is true, which is the stretch when the
			// cook is walking back after plugging the fan in. The saved key selects the "again"
			// wording for every stop after the first one ever, including after a reload.
			if (!complained && BoxFan.Instance.FanSpeed == 0 && !Cook.Instance.CanCatchPlayer)
			{
				if (PixSaveState.HasKey("CafeLadyComplained"))
				{
					SayText("Excuse me!\nThe fan has\nstopped again!", 3, Cook.Instance.FixFan);
				}
				else
				{
					SayText("Excuse me!\nThe fan has\nstopped!", 3, Cook.Instance.FixFan);
					PixSaveState.SetBool("CafeLadyComplained", true);
				}
				complained = true;
			}
		}
	}
}
