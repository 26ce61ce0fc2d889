/*
 * Runs a phone dock that, once docked, loops a music track and emits music-note particles at a
 * fixed interval while the music plays. Setting MusicOn calls UpdateMusic, which starts the looped
 * sound or stops it. Update keeps the loop's volume in step with the entity's Volume and counts
 * down to the next note. The player can switch the music off only while the meditating mother's
 * sequence is not "Awake", and can never switch it back on. Removal from the game stops the sound,
 * and re-adding restarts it if MusicOn is still set.
 */
using AdventureLib;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Alone
{
	public class PhoneDock : InventoryItem
	{
		public static PhoneDock Instance { get; private set; }

		public PhoneDock()
		{
			// The most recently constructed dock becomes the shared Instance.
			Instance = this;
			Animation = new PixAnimation("PhoneDock");
			Animation.AddSequence("Undocked", new int[] { 0 });
			Animation.AddSequence("Docked", new int[] { 0 });
            VolumeDecayFactor = 40;
            var image = PixGame.Instance.GetImage("MusicNote");
			noteParticleSystem = new PixParticleSystem(image, image.Width, image.Height, 10);
			noteParticleSystem.AddParticleType("MusicNote", new SimplePhysicsParticle()
			{
				Frames = new int[] { 0 },
				Duration = 2,
				DurationRand = 0.5f,
				DX = 2 * PixGame.PixelScale,
				DY = - 5 * PixGame.PixelScale,
				VelocityRand = 5 * PixGame.PixelScale,
				Gravity = 0,
				Fade = true,
			});
			Name = "Phone Dock";
        }

		public void Dock()
		{
			Docked = true;
			Animation.PlaySequence("Docked");
			MusicOn = true;
		}

		public override bool CanPickup()
		{
			return false;
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Restarts the loop on re-entry when the music is on, because RemovedFromGame drops
            // the sound instance.
            UpdateMusic();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (music != null)
            {
                music.Stop();
                music = null;
            }
        }

        public override void Interact(RoomObject entity)
		{
			// An undocked dock, or any interacting entity that is not the player, falls through to
			// the base item behaviour.
			if (Docked)
			{
				if (entity is AdventurePlayer)
				{
					if (!MusicOn)
						InGame.Instance.Player.SayText("I don't want that back on!");
					else
					{
						if (MomMeditating.Instance.Animation.CurrentSequence.Name == "Awake")
						{
							InGame.Instance.Player.SayText("She'll see me!");
							return;
						}
						PlaySound("DefaultItem");
						MusicOn = false;
					}
					return;
				}
			}
			base.Interact(entity);
		}

		public bool MusicOn
		{
			get
			{
				return musicOn;
			}
			set
			{
				musicOn = value;
				UpdateMusic();
			}
		}

		public bool Docked { get; private set; }

		bool musicOn;
		PixParticleSystem noteParticleSystem;
		float nextNoteSeconds;
		PixSoundInstance music;

		void UpdateMusic()
		{
			if (MusicOn)
			{
				// The null check stops repeated true assignments from starting a second loop.
				// Starting the loop also schedules the next note.
				if (music == null)
				{
					music = PixGame.Instance.StartSound("Rhodes", true);
					music.SetVolume(Volume);
					UpdateNote();
				}
			}
			else
			{ 
				if (music != null)
				{ 
					music.Stop();
					music = null;
				}
			}
		}

		void UpdateNote()
		{
			// Adds a fixed interval of about 0.723 seconds, which gives roughly 83 notes a minute.
			// Adding instead of assigning carries any overshoot below zero into the next wait.
			nextNoteSeconds += 0.72289156626506024096385542168675f;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			noteParticleSystem.Update(secondsElapsed);
			if (music != null)
			{
				music.SetVolume(Volume);
				nextNoteSeconds -= secondsElapsed;
				// For example, with 0.1 seconds left and a 0.25-second frame, the counter drops to
				// -0.15, a note is emitted, and the next wait becomes about 0.573 seconds.
				if (nextNoteSeconds < 0)
				{
					// No note is emitted while Volume is 0, but the schedule still advances.
					if (music != null && Volume > 0)
					{
						noteParticleSystem.Emit("MusicNote", MidX, Y, -PixGame.PixelScale * 5, 0, Depth - 0.01f, PixColor.White);
					}
					UpdateNote();
				}
			}
		}

		public override string LookAtString
		{
			get
			{
				return "It's Mom's phone dock.";
			}
		}

		public override string ActionString
		{
			get
			{
				if (Docked)
				{
					return MusicOn ? "Turn Music Off" : "Turn Music On";
				}
				return base.ActionString;
			}
		}

        public override void Draw()
        {
            base.Draw();
            noteParticleSystem.Draw();
        }
    }
}
