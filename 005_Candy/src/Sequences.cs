/*
 * Two scripted sequences run as game objects: each builds its list of steps in the constructor,
 * starts it when added to the game and advances it from its own Update, so the steps only run
 * while the object is in the game. The intro starts the game behind a slow camera pan and title
 * credits, then fades out and hands over to the real start. Any skip input jumps straight to that
 * hand-over. The ending fades to the living room, lets the pair eat and fall asleep, clears the
 * game down to itself, and rolls credits before showing the game-over popup once.
 */
using AdventureLib;
using PixelEngine;
using FadeCredits = AloneXmas.FadeCredits;

namespace Candy
{
	/// <summary>
	/// Game intro: the camera drifts along the street at dusk under the title, then play starts
	/// in the girl's room. On touch devices "Interrupt" skips it, elsewhere any input.
	/// </summary>
	public class IntroSequence : PixObject
	{
		/// <summary>
		/// Runs its steps one after another; it is started in AddedToGame and advanced only from
		/// Update.
		/// </summary>
		ScriptedSequence introSequence;
		/// <summary>
		/// Kept as a field so RemovedFromGame can take the credits off screen even when the intro
		/// is skipped midway.
		/// </summary>
		FadeCredits introCredits;

		public IntroSequence()
		{
			introCredits = new FadeCredits()
			{
				Credits = new string[]
				{
					"Candy, Please!",
					"A \"Quiet, Please!\" Game",
					"from Example Studio",
				}
			};

			introSequence = new ScriptedSequence();
			introSequence.Steps = new SequenceStep[] {
				new SequenceStep()
				{
					StepLengthSeconds = 2,
					StartAction = () =>
					{
						AdventureGameState.Instance.FadeIn(1f);
						InGame.Instance.StartGame();
						// The camera starts at the X where the leftmost neighbour's yard begins
						// and drifts right. Setting Y to RoomHeight minus ScreenHeight lines the
						// bottom of the screen up with the bottom of the room.
						PixGame2D.Instance.CameraX = -Room.RoomWidth * 4;
						PixGame2D.Instance.CameraY = Room.RoomHeight - PixGame.Instance.ScreenHeight;
						PixGame2D.Instance.CameraDX = 60;
					}
				},
				new SequenceStep()
				{
					StartAction = () => PixGame.Instance.AddObject(introCredits),
					FinishCheck = (sequence) => introCredits.Finished
				},
				new SequenceStep()
				{
					StepLengthSeconds = 1.5f,
					StartAction = () => InGame.Instance.FadeOut(0.6f)
				},
				new SequenceStep()
				{
					StartAction = () => InGame.Instance.ReallyStartGame()
				}
			};
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			PixGame.Instance.BackgroundColor = PixColor.Black;

			introSequence.Start();
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			// Needed because skipping leaves the credits object in the game.
			PixGame.Instance.RemoveObject(introCredits);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// On touch devices only the dedicated Interrupt input skips. Elsewhere any initial
			// input does.
			if (PixGame.SupportsTouch)
			{
				if (PixGame.InputManager.WasClicked("Interrupt"))
				{
					InGame.Instance.ReallyStartGame();
					// Returning here keeps the sequence from being advanced after the game has
					// really started.
					return;
				}
			}
			else if (PixGame.InputManager.GetInitialInput(true, true))
			{
				InGame.Instance.ReallyStartGame();
				return;
			}

			introSequence.Update(secondsElapsed);
		}
	}

	/// <summary>
	/// Game ending: the two eat their candy in the living room until they fall asleep, then the
	/// credits and the game-over popup.
	/// </summary>
	public class EndingSequence : PixObject
	{
		ScriptedSequence endSequence;
		FadeCredits credits;
		/// <summary>
		/// Guards ShowGameOver so it is called only once, even though credits.Finished stays true
		/// on later frames.
		/// </summary>
		bool shownGameOver;

		public EndingSequence()
		{
			credits = new FadeCredits()
			{
				Credits = new string[]
				{
					"Candy, Please!",
					"A \"Quiet, Please!\" Game\nby Example Studio",
					"Programming, Art, Sound:\nAlex Rivers",
					"Game Design:\nAlex Rivers\nJamie Stone",
					"Happy Halloween!",
				}
			};

			// Captured by the step lambdas and null until the second step creates them, so the
			// sleep step depends on running after it.
			GirlEatingCandy girl = null;
			BrotherEatingCandy brother = null;
			endSequence = new ScriptedSequence();
			endSequence.Steps = new SequenceStep[] {
				new SequenceStep()
				{
					StepLengthSeconds = 2,
					StartAction = () => InGame.Instance.FadeOut(2f)
				},
				new SequenceStep()
				{
					StepLengthSeconds = 8,
					StartAction = () =>
					{
						InGame.Instance.FadeIn(0.6f);
						// The walking brother is removed because a seated eating brother takes his
						// place.
						PixGame.Instance.RemoveObject(Brother.Instance);

						LivingRoom livingRoom = AdventureGameState.Instance.GetRoom("LivingRoom") as LivingRoom;
						AdventureGameState.Instance.SetRoom(livingRoom);
						AdventureGameState.Instance.CenterCameraOnRoom();

						girl = new GirlEatingCandy();
						// As in the room constructors, AddObject takes X relative to the room
						// start, so StartX is subtracted from the table's world X. Taking off the
						// girl's width puts her right edge against the table's left edge.
						livingRoom.AddObject(girl, livingRoom.EndTable.X - livingRoom.StartX - girl.Width, livingRoom.FloorMid);
						girl.Animation.PlaySequence("EatCandyRight");
						brother = new BrotherEatingCandy();
						// The brother's left edge sits at the table's right edge, so the two face
						// each other across it.
						livingRoom.AddObject(brother, livingRoom.EndTable.BoundingBox.Right - livingRoom.StartX, livingRoom.FloorMid);
						brother.Animation.PlaySequence("EatCandyLeft");
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds = 4,
					StartAction = () =>
					{
						girl.Animation.PlaySequence("SleepRight");
						brother.Animation.PlaySequence("SleepLeft");
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds = 3,
					StartAction = () => InGame.Instance.FadeOut(3f)
				},
				new SequenceStep()
				{
					StepLengthSeconds = 1,
					StartAction = () =>
					{
						// Everything but this sequence goes, so the credits show on black.
						PixGame.Instance.RemoveAllObjectsExcept(this);
						PixGame.Instance.BackgroundColor = PixColor.Black;

						ScreenFade fade = new ScreenFade(PixColor.Black, 0.01f);
						fade.FadeIn(0.6f);
						PixGame.Instance.Scene.AddObject(fade, true);

						// The camera is reset so the credits and fade are drawn from the screen
						// origin.
						PixGame2D.Instance.CameraX = PixGame2D.Instance.CameraY = 0;
					}
				},
				new SequenceStep()
				{
					StartAction = () =>
					{
						// Turns on the credit handling in Update.
						InGame.Instance.InCredits = true;
						PixGame.Instance.Scene.AddObject(credits, true);
					}
				},
			};
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// Reset on each add so a replayed ending can show the game-over popup again.
			shownGameOver = false;
			endSequence.Start();
			// The player is taken out so only the eating pair appear in the ending.
			PixGame.Instance.RemoveObject(AdventureGameState.Instance.Player);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			endSequence.Update(secondsElapsed);

			if (InGame.Instance.InCredits)
			{
				if (credits.Finished && !shownGameOver)
				{
					shownGameOver = true;
					InGame.Instance.ShowGameOver();
				}
				else if (!shownGameOver && PixGame.InputManager.WasClicked("Interrupt"))
				{
					InGame.Instance.ShowCreditInterrupt();
					PixGame.InputManager.ClearPressed();
				}
			}
		}
	}
}
