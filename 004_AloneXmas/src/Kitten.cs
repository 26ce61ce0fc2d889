/*
 * Builds a kitten room object with standing, jumping and dancing poses. Once Activate is called,
 * it plays a randomly chosen meow sound at random intervals.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Kitten : MovingRoomObject
	{
		

		/// <summary>
		/// The bucket is static, so every kitten shares one bucket of the two meow sounds.
		/// </summary>
		private static RandomBucket<String> meowBucket = new RandomBucket<String>(PixGame.Random).Add("Meow1",1).Add("Meow2",1);

		bool active;
		float meowSeconds;
		public Kitten()
		{
			Animation = new PixAnimation("Kitten");
			Animation.AddSequence("StandLeft", new int[] { 2 }, 0f, false);
			Animation.AddSequence("JumpUpLeft", new int[] { 1 }, 0f, false);
			Animation.AddSequence("JumpDownLeft", new int[] { 0 }, 0f, false);
			Animation.AddMirroredSequence("StandRight", "StandLeft");
			Animation.AddMirroredSequence("JumpUpRight", "JumpUpLeft");
			Animation.AddMirroredSequence("JumpDownRight", "JumpDownLeft");
			Animation.AddSequence("DanceLeft", new int[] {2,2,1,2,2,2,1 },2f,true);
			Animation.AddMirroredSequence("DanceRight", "DanceLeft");
			Depth = 0.3f; // in front of most everything


		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (active)
			{
				meowSeconds -= secondsElapsed;
				if (meowSeconds < 0)
				{
					PixGame.Instance.PlaySound(meowBucket.Choose(),Volume);
					// The next gap is 2 seconds plus three times a random draw; for example, a
					// draw of 0.5 gives 3.5 seconds.
					meowSeconds = 2f + (PixGame.Random.Next() * 3f);
				}
			}
		}

		public void Activate()
		{
			active = true;
			// The first meow can come sooner than later ones, since it has no 2-second minimum.
			meowSeconds = (PixGame.Random.Next() * 3f); 
		}
		
	}
}
