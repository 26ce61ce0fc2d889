using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	/// <summary>
	/// Game intro sequence.
	/// </summary>
	public class IntroSequence : PixObject
	{
		ScriptedSequence introSequence = null;
		FadeCredits introCredits;
		PixText pressStartText;

		/// <summary>
		/// Constructor
		/// </summary>
		public IntroSequence()
		{
			introSequence = new ScriptedSequence();
			// Steps: fade in with the camera above the house scrolling down, then show credits
			// until the scroll reaches the bottom. After that hold for 6 s, fade out for 1.5 s,
			// and start play.
			introSequence.Steps = new SequenceStep[] { new SequenceStep()
				{
					StepLengthSeconds = 4,
					StartAction = () =>
					{
        				AdventureGameState.Instance.FadeIn(1f);
						// The camera starts three room heights up with CameraDY 50, so it scrolls
						// down.
						PixGame2D.Instance.CameraX = -Room.RoomWidth;
						PixGame2D.Instance.CameraY = -Room.RoomHeight * 3;
						PixGame2D.Instance.CameraDY = 50;
						
						InGame.Instance.StartGame();
					}
				},
				// Show credits
				new SequenceStep()
				{
					StartAction = () =>
					{
        				PixGame.Instance.AddObject(introCredits);
					},
					
					FinishCheck = (sequence) =>
					{
						// The step ends once the screen's bottom edge has passed Room.RoomHeight.
						return PixGame2D.Instance.CameraY > Room.RoomHeight - PixGame.Instance.ScreenHeight;
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds = 6,
					StartAction = () =>
					{
						PixGame2D.Instance.CameraDY = 0;
						// The camera snaps to the exact stop position because the scroll can
						// overshoot it by up to one frame's movement.
						PixGame2D.Instance.CameraY = Room.RoomHeight - PixGame.Instance.ScreenHeight;
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds = 1.5f,
					StartAction = () =>
					{
						InGame.Instance.FadeOut(0.6f);
					}
				},
				new SequenceStep()
				{
					StartAction = () =>
					{
						InGame.Instance.ReallyStartGame();
					}
				}
			};

			pressStartText = new PixText()
			{
				Text = "Press Start",
				Color = PixelEngine.PixColor.Yellow,
				DrawAbsolute = true,
				Depth = 0,
				Y = PixGame.Instance.ScreenHeight * 0.6f
			};
			// Horizontal centring must follow the initializer so that Width reflects the text.
			// Example: screen 320, text 80 gives X 120.
			pressStartText.X = (PixGame.Instance.ScreenWidth - pressStartText.Width) / 2;

			introCredits = new FadeCredits()
			{
				Credits = new string[]
				{
					"Quiet Christmas",
					"A \"Quiet, Please!\" Game",
					"from Example Studio",
				}
			};
		}



		/// <summary>
		/// Called on the first update after the object is added to the game. You can override this in your classes
		/// to add specific behavior when an object is added to the game.
		/// </summary>
		public override void AddedToGame()
		{
			base.AddedToGame();

			PixGame.Instance.BackgroundColor = PixColor.Black;

			introSequence.Start();
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			PixGame.Instance.RemoveObject(introCredits);
			PixGame.Instance.RemoveObject(pressStartText);
		}

		/// <summary>
		/// Update the object's logic, animation, etc. 
		/// This is where you manipulate the object in code.
		/// </summary>
		/// <param name="secondsElapsed">The number of seconds since the last update frame.</param>
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// On touch devices only the Interrupt click skips, and the camera also jumps into
			// place. Elsewhere any initial input skips. Returning skips the sequence update for
			// this frame.
			if(PixGame.SupportsTouch)
			{
				if(PixGame.InputManager.WasClicked("Interrupt"))
				{
					InGame.Instance.ReallyStartGame();
					AdventureGameState.Instance.MoveCameraInstantly = true;
					return;
				}
			}
			else if(PixGame.InputManager.GetInitialInput(true, true))
			{
				InGame.Instance.ReallyStartGame();
				return;
			}

			introSequence.Update(secondsElapsed);
		}
	}
}
