/*
 * Runs a TV whose on, off and broken states select a flickering sprite sequence and a looping
 * sound. ResetTV runs after every state change. It silences the current sound, then either plays
 * static for a broken set or picks a random channel different from the last one. A channel that
 * has already played is reused and resumed from where it paused. LightLevel turns the current
 * frame into brightness, and switching the TV off while Dad is awake sets Dad's channel-change
 * timer to 0.8 seconds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using System;
using System.Collections.Generic;
using AdventureLib;

namespace Alone
{
	public class TV : InteractableEntity
	{
		public static TV Instance { get; private set; }

		public bool Broken { get; private set; }

		public Dad Dad { get; set; }

		public bool On { get; private set; }

        public float LightLevel
        {
            get
            {
                if (!On) return 0;
                // Frame 2 gives full light (1), frame 1 gives 0.5, and frame 0 or any other frame
                // gives none.
                int frame = Animation.CurrentSequence.Frames[Animation.CurrentFrame];
                if (frame == 1) return 0.5f;
                else if (frame == 2) return 1;
                else return 0;
            }
        } 

        public TV()
		{
			Instance = this;
			Animation = new PixAnimation(PixGame.Instance.GetImage("TV"));
			Animation.AddSequence("Play", new int[] { 0, 2, 1, 2, 1, 2, 0, 1, 2, 2, 1, 0, 2, 2, 2, 1, 0, 1, 1 }, 3, true);
			Animation.AddSequence("Broken", new int[] { 0, 1, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 0, 1, 1, 1, 0, 0, 0, 1, 1}, 6, true);
			Animation.AddSequence("Off", new int[] { 0 });
			Broken = false;
			On = true;
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);
			On = !On;
			if (!On && !Dad.Sleeping)
			{
				Dad.ChangeChannelSeconds = 0.8f;
			}
			ResetTV(true);
		}

		public void TurnOn()
		{
			On = true;
			ResetTV(true);
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			ResetTV(false);
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			// Static is stopped, as ResetTV does, since it is started anew on the next add.
			if (tvSound != null)
			{
				if (Broken)
				{
					tvSound.Stop();
				}
				else
				{
					tvSound.Pause();
				}
				tvSound = null;
			}
		}

		public void Break()
		{
			Broken = true;
		}

		Dictionary<string, PixSoundInstance> channelSounds = new Dictionary<string, PixSoundInstance>();

		public void ResetTV(bool playSound)
		{
			if (tvSound != null)
			{
				// Static is stopped outright because a new static loop is started each time.
				// Channel loops are only paused, so channelSounds can resume them later.
				if (Broken)
				{
					tvSound.Stop();
				}
				else
				{
					tvSound.Pause();
				}
			}
			if (On)
			{
				if (Broken)
				{
					tvSound = PixGame.Instance.StartSound("Static", true);
					Animation.PlaySequence("Broken");
				}
				else
				{
					Animation.PlaySequence("Play");
					string chosenChannel;
					// The channel is drawn again until it differs from the last one. On the first
					// call lastChannel is null, so any channel is accepted.
					do
					{
						chosenChannel = channelBucket.Choose();
					} while (chosenChannel == lastChannel);

					lastChannel = chosenChannel;

					if (channelSounds.ContainsKey(chosenChannel))
					{
						tvSound = channelSounds[chosenChannel];
						tvSound.Resume();
					}
					else
					{
						tvSound = PixGame.Instance.StartSound(chosenChannel, true, Volume);
						channelSounds[chosenChannel] = tvSound;
					}
				}
				tvSound.SetVolume(Volume);
			}
			else
			{
				Animation.PlaySequence("Off");
			}
			if (playSound)
			{
				PlaySound("Click");
			}
		}

		/// <summary>
		/// Static, so every TV shares one picker. The three channels each have weight 1.
		/// </summary>
		static readonly RandomBucket<string> channelBucket = new RandomBucket<string>(PixGame.Random)
			.Add("TVNews", 1)
			.Add("TVSitcom", 1)
			.Add("TVAd", 1);

		PixSoundInstance tvSound;
		string lastChannel;

		public override void Update(float secondElapsed)
		{
			base.Update(secondElapsed);
			if (tvSound != null)
				tvSound.SetVolume(Volume);
		}

		public override string ActionString
		{
			get
			{
				return On ? "Turn TV Off" : "Turn TV On";
			}
		}
	}
}
