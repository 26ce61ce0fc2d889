/*
 * Runs the cook, who wanders at random between WanderStartX and WanderEndX until FixFan is called.
 * FixFan then plays a scripted walk-through: open the counter door, step through, check the fan,
 * plug in the outlet, return and close the door. Wandering is paused while the script runs. During
 * the return leg CanCatchPlayer is true, and a player found at depth above 0.7 is scolded once and
 * walked out.
 */
using System;
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class Cook : BehavingActor
	{
		private float actionSeconds;
		private ScriptedSequence fanSequence;
		private bool fixingFan;
		private bool scoldedPlayer;

		// CafeLady calls this to get the Cook to fix
		// the fan!
		public void FixFan()
		{
			// Each fix starts with catching disabled and the scold reset, so a player can be
			// scolded at most once per fan trip.
			fixingFan = true;
			CanCatchPlayer = false;
			scoldedPlayer = false;
			fanSequence.Start();
		}

		public static Cook Instance { get; private set; }

		/// <summary>
		/// The left end of the wander range. It is also where the fan trip starts and ends and
		/// where a scolded player is sent.
		/// </summary>
		public float WanderStartX { get; set; }
		public float WanderEndX { get; set; }

		/// <summary>
		/// Set true in ArrivedAtXEnd and false again by the script's last step.
		/// </summary>
		public bool CanCatchPlayer { get; private set; }

		public Cook()
		{
			Instance = this;

			Animation = new PixAnimation("Cook");
			Animation.AddSequence("Stand", new int[] { 0 }, 0);
			Animation.AddSequence("FaceIn", new int[] { 1 }, 0);
			Animation.AddSequence("Lean", new int[] { 2 }, 0);
			Animation.AddSequence("Bustle", new int[] { 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 1, 2, 2 }, 1.0f, true);
			Animation.AddSequence("WalkLeft", new int[] { 3, 4 }, 0.0f, true);
			Animation.AddMirroredSequence("WalkRight", "WalkLeft");

			RunSpeed = 150 * PixGame.PixelScale;
			Depth = 0.75f;

			Name = "Cook";
			LookAtString = "He certainly looks\nthe part.";

			fanSequence = new ScriptedSequence();
			fanSequence.Steps = new[] 
			{ 
				new SequenceStep
				{
					StartAction = () => 
					{ 
						SayText("Coming!", 2); 
						// Steps with a FinishCheck wait until he stops walking. The timed steps
						// advance after StepLengthSeconds.
						GoToX(WanderStartX);
					}, 
					FinishCheck = seq => !Moving 
				},
				new SequenceStep
				{
					StartAction = () => 
					{ 
						Animation.PlaySequence("Stand");
					},
					StepLengthSeconds = 0.5f
				},
				new SequenceStep
				{
					StartAction = () =>
					{ 
						CounterDoor.Instance.Open(); 
					},
					StepLengthSeconds = 0.5f
				},
				new SequenceStep
				{
					StartAction = () => 
					{ 
						// One pixel lower and a depth of 0.31 place him past the counter. A later
						// step reverses both changes.
						Y += PixGame.PixelScale;
						Depth = 0.31f;
					},
					StepLengthSeconds = 0.5f
				},
				new SequenceStep
				{
					StartAction = () => 
					{ 
						GoToX(BoxFan.Instance.MidX);
					}, 
					FinishCheck = seq => !Moving 
				},
				new SequenceStep
				{
					StartAction = () =>
					{ 
						Animation.PlaySequence("Lean"); 
					},
					StepLengthSeconds = 2
				},
				new SequenceStep
				{
					StartAction = () => 
					{ 
						SayText("???", 2); 
					},
					StepLengthSeconds = 3
				},
				new SequenceStep
				{
					StartAction = () => 
					{ 
						GoToX(FanPowerOutlet.Instance.MidX); 
					}, 
					FinishCheck = seq => !Moving 
				},
				new SequenceStep
				{
					StartAction = () =>
					{ 
						Animation.PlaySequence("Lean");
					},
					StepLengthSeconds = 3
				},
				new SequenceStep
				{
					StartAction = ArrivedAtXEnd, 
					FinishCheck = seq => !Moving 
				},
				new SequenceStep
				{
					StartAction = () =>
					{ 
						Animation.PlaySequence("FaceIn"); 
					},
					StepLengthSeconds = 0.5f
				},
				new SequenceStep
				{
					StartAction = () => 
					{ 
						Y -= PixGame.PixelScale;
						Depth = 0.75f;
					},
					StepLengthSeconds = 0.5f
				},
				new SequenceStep
				{
					StartAction = () =>
					{ 
						CounterDoor.Instance.Close();
						fixingFan = false;
						CanCatchPlayer = false;
					} 				
				}
			};
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (fixingFan)
			{
				fanSequence.Update(secondsElapsed);

				// The scold fires once. The player is frozen, walked back to WanderStartX and
				// released only after CounterDoor.PlayerLeave.
				if (CanCatchPlayer && !scoldedPlayer && AdventureGameState.Instance.Player.Depth > 0.7f)
				{
					AdventureGameState.Instance.Player.Freeze();
					SayText("Hey!\nGet out of there!", 2.0f, () =>
					{
						AdventureGameState.Instance.Player.SayText("Oops!", 2);
						AdventureGameState.Instance.Player.GoToX(WanderStartX, () =>
						{
							CounterDoor.Instance.PlayerLeave();
							AdventureGameState.Instance.Player.Unfreeze();
						});
					});
					scoldedPlayer = true;
				}
			}
			else
			{
				// When the wander timer expires he picks a new spot. For example, random draws of
				// 0.4, 0.3 and 0.4 give a target 40% of the way along the range, bustling because
				// 0.3 < 0.5, and a wait of (5 + 4) / 2 = 4.5 seconds.
				actionSeconds -= secondsElapsed;
				if (actionSeconds < 0)
				{
					Stop();
					float targetX = WanderStartX + (WanderEndX - WanderStartX) * PixGame.Random.Next();
					bool bustle = PixGame.Random.Next() < 0.5f;
					GoToX(targetX, () => 
					{
						Animation.PlaySequence(bustle ? "Bustle" : "Stand");
					});
					actionSeconds = 5.0f + PixGame.Random.Next() * 10.0f;
					if (bustle) actionSeconds /= 2;
				}
			}
		}

		private void ArrivedAtXEnd()
		{			
			// Plugs the outlet in and starts the walk back at once while his line plays. The
			// lady's thanks follow once his line ends.
			FanPowerOutlet.Instance.PlugIn();
			SayText("That should do it!", 3.0f, () => 
			{
				CafeLady.Instance.SayText("Thank you!");
			});
			GoToX(WanderStartX);
			CanCatchPlayer = true;
		}
	}
}
