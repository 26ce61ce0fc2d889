using AdventureLib;
using PixelEngine;

namespace AloneXmas
{
	/// <summary>
	/// Game ending sequence.
	/// </summary>
	public class EndingSequence : PixObject
	{
		ScriptedSequence endSequence = null;
		ScrollingCredits credits;
		PixSoundInstance bellSound = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public EndingSequence()
		{
			credits = new ScrollingCredits()
			{
				Credits = new string[]
				{
					"Quiet Christmas",
					"",
					"",
					"A \"Quiet, Please!\" Game",
					"by Example Studio",
					"",
					"http://studio.example",
					"Facebook: ExampleStudio",
					"Twitter: @ExampleStudio",
					"",
					"",
					"Programming, Art, Sound:",
					"",
					" Alex Rivers",
					"",
					"",
					"Game Design:",
					"",
					" Alex Rivers",
					" Jamie Stone",
					"",
					"",
					"Font:",
					"",
					" Robin Vale",
					"",
					"",
					"Thanks to the following",
					"freesound.org users:",
					"",
					" frostbell",
					" winterkeys",
					" tinselsound",
					" chimeworks",
					" quietfox",
					" hollybeat",
					" pinecone42",
					" sleighrider",
					" candlewick",
					" snowdrift",
				}
			};

			endSequence = new ScriptedSequence();
			// Steps: wait 4.5 s, fade out over 2 s, hold for 2 s, then show the living room with
			// kittens for 6 s. Next, fade out over 3 s, clear the scene and start the bells.
			// Finally roll credits; that step has no length or finish check.
			endSequence.Steps = new SequenceStep[] { new SequenceStep()
				{
					StepLengthSeconds = 4.5f,
				},
				new SequenceStep()
				{
					StepLengthSeconds = 2,
					StartAction = () =>
					{
						InGame.Instance.FadeOut(2f);
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds = 2,
				},
				new SequenceStep()
				{
					StepLengthSeconds = 6,
					StartAction = () =>
					{
						InGame.Instance.FadeIn(0.6f);

						AdventureGameState.Instance.SetRoom("LivingRoom");
        				AdventureGameState.Instance.CameraFocusEntity = null;
						// Focus is cleared so the camera can be placed by hand below.
						AdventureGameState.Instance.MoveCameraInstantly = true;

						// The room is centred horizontally and its bottom is aligned with the
						// screen bottom, shifted by the bottom letterbox. Example: screen 400 wide
						// and room 320 put the camera 40 left of StartX.
						PixGame2D.Instance.CameraX = AdventureGameState.Instance.GetRoom("LivingRoom").StartX - (PixGame.Instance.ScreenWidth - Room.RoomWidth) / 2;
						PixGame2D.Instance.CameraY = Room.RoomHeight - PixGame.Instance.ScreenHeight + AdventureGameState.Instance.BottomLetterbox;

						(AdventureGameState.Instance.GetRoom("LivingRoom") as LivingRoom).AddKittens();
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds = 5,
					StartAction = () =>
					{
						InGame.Instance.FadeOut(3f);
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds = 1,
					StartAction = () =>
					{
        				// Everything except this sequence is removed, so the bells and credits
        				// start on an empty black scene.
        				PixGame.Instance.RemoveAllObjectsExcept(this);
						PixGame.Instance.BackgroundColor = PixColor.Black;

						ScreenFade fade = new ScreenFade(PixColor.Black, 0.01f);
						fade.FadeIn(0.6f);
						PixGame.Instance.Scene.AddObject(fade, true);

						PixGame2D.Instance.CameraX = PixGame2D.Instance.CameraY = 0;

						// The bell instance is kept so RemovedFromGame can stop it.
						bellSound = PixGame.Instance.StartSound("SleighBells", true);
					}
				},
				// Show credits
				new SequenceStep()
				{
					StartAction = () =>
					{
        				InGame.Instance.InCredits = true;
						PixGame.Instance.Scene.AddObject(credits, true);
					}
				},
			};
		}

		/// <summary>
		/// Called on the first update after the object is added to the game. You can override this in your classes
		/// to add specific behavior when an object is added to the game.
		/// </summary>
		public override void AddedToGame()
		{
			base.AddedToGame();

			endSequence.Start();
			// The player is removed once the ending begins.
			PixGame.Instance.RemoveObject(AdventureGameState.Instance.Player);
		}

		/// <summary>
		/// Called just before object is removed from the game. You can override this in your classes
		/// to add specific behavior when an object is removed from the game.
		/// </summary>
		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			if(bellSound != null)
			{
				bellSound.Stop();
			}
		}

		/// <summary>
		/// Update the object's logic, animation, etc. 
		/// This is where you manipulate the object in code.
		/// </summary>
		/// <param name="secondsElapsed">The number of seconds since the last update frame.</param>
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			endSequence.Update(secondsElapsed);
		}
	}
}
