using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class AlonePlayer : AdventurePlayer
	{
		bool wearingSlippers;

		/// <summary>
		/// In slippers she walks softly: Mom does not hear her leave the phone dock. The walk
		/// animation takes the image the slippers gave her.
		/// </summary>
		public bool WearingSlippers
		{
			get { return wearingSlippers; }
			set
			{
				wearingSlippers = value;
				Animation.SpriteSheetImage = Image;
			}
		}

		public AlonePlayer()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Girl"), 7 * PixGame.PixelScale, 12 * PixGame.PixelScale);
			Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true, Step);
			Animation.AddMirroredSequence("WalkRight", "WalkLeft");
			RunSpeed = 500 * PixGame.PixelScale;
			Depth = 0.3f;
		}
	}

	/// <summary>
	/// Mom, meditating to the music of her phone dock. Woken, she turns it back on.
	/// </summary>
	public class MomMeditating : Speaker
	{
		public static MomMeditating Instance { get; private set; }

		public MomMeditating()
		{
			Instance = this;
			Animation = new PixAnimation("MomMeditating");
			Animation.AddSequence("Meditate", new int[] { 0, 1 }, 0.5f, true);
			Animation.AddSequence("Awake", new int[] { 2 });
			Name = "Mom";
			LookAtString = "Mom is meditating.\nShe can't relax\nwithout her music.";
		}

		public override bool CanSpeak()
		{
			return Room == AdventureGameState.Instance.CurrentRoom;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (Animation.CurrentSequence.Name == "Awake" && !Speaking)
			{
				PhoneDock.Instance.MusicOn = true;
				Animation.PlaySequence("Meditate");
			}
		}
	}

	/// <summary>
	/// Dad in his chair: he changes the channel now and then, turns the TV back on when it goes
	/// off, and after a while of watching he dozes off for good.
	/// </summary>
	public class Dad : Speaker
	{
		float sleepSeconds = 60;

		public bool Sleeping { get; private set; }

		public float ChangeChannelSeconds { get; set; }

		public override string LookAtString
		{
			get { return Sleeping ? "Dad fell asleep\nin front of the TV." : "Dad loves his TV."; }
		}

		public Dad()
		{
			Animation = new PixAnimation("Dad");
			Animation.AddSequence("Watch", new int[] { 0 });
			Animation.AddSequence("Sleep", new int[] { 1, 2 }, 0.5f, true);
			Name = "Dad";
			ChangeChannelSeconds = 5;
		}

		public override bool CanSpeak()
		{
			return Room == AdventureGameState.Instance.CurrentRoom;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (Sleeping)
			{
				return;
			}
			sleepSeconds -= secondsElapsed;
			if (sleepSeconds <= 0)
			{
				Sleeping = true;
				Animation.PlaySequence("Sleep");
				SayText("Zzz...", 2);
				return;
			}
			ChangeChannelSeconds -= secondsElapsed;
			if (ChangeChannelSeconds <= 0)
			{
				TV.Instance.TurnOn();
				ChangeChannelSeconds = 5 + PixGame.Random.Next() * 5;
			}
		}
	}

	/// <summary>
	/// The neighbour, mowing his yard back and forth behind the fence. Caught by his sprinkler he
	/// gives up and leaves the yard.
	/// </summary>
	public class Peabody : Speaker
	{
		PixSoundInstance mower;
		float minX, maxX;

		public Sprinkler Sprinkler { get; set; }

		public bool Mowing { get; private set; }

		public Peabody()
		{
			Animation = new PixAnimation("Neighbor");
			Animation.AddSequence("MowLeft", new int[] { 0, 1 }, 6, true);
			Animation.AddMirroredSequence("MowRight", "MowLeft");
			Animation.AddSequence("WalkLeft", new int[] { 2, 3 }, 6, true);
			Name = "Mr. Peabody";
			LookAtString = "He mows that lawn\nevery single day.";
			Mowing = true;
			DX = -PixGame.PixelScale * 10;
			Animation.PlaySequence("MowLeft");
		}

		public override void AddedToRoom()
		{
			base.AddedToRoom();
			minX = Room.StartX + PixGame.PixelScale * 50;
			maxX = Room.EndX - PixGame.PixelScale * 12;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			if (Mowing)
			{
				mower = PixGame.Instance.StartSound("Mower", true);
				mower.SetVolume(0);
			}
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			if (mower != null)
			{
				mower.Stop();
				mower = null;
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (!Mowing)
			{
				// Off to the left, out of the yard.
				if (X + Width < Room.StartX)
				{
					Room.RemoveObject(this);
				}
				return;
			}
			mower.SetVolume(Volume);
			if (X < minX && DX < 0 || X > maxX && DX > 0)
			{
				DX = -DX;
				Animation.PlaySequence(DX < 0 ? "MowLeft" : "MowRight");
			}
			if (Sprinkler.On && System.Math.Abs(MidX - Sprinkler.MidX) < PixGame.PixelScale * 8)
			{
				Mowing = false;
				mower.Stop();
				mower = null;
				SayText("Yikes! Who turned\non my sprinkler?", 3);
				Animation.PlaySequence("WalkLeft");
				DX = -PixGame.PixelScale * 20;
			}
		}
	}

	/// <summary>
	/// Mr. Peabody's dog: he barks now and then, until water drives him into his dog house.
	/// </summary>
	public class MrPickles : AloneXmas.MrPickles
	{
		float barkSeconds = 2;

		public MrPickles()
		{
			LookAtString = "Mr. Pickles barks\nat everything.";
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			barkSeconds -= secondsElapsed;
			if (barkSeconds < 0)
			{
				PlaySound("Bark");
				Animation.PlaySequence("HowlRight", 0, true);
				barkSeconds = 3 + PixGame.Random.Next() * 3;
			}
		}

		public void HideInDogHouse()
		{
			Room.RemoveObject(this);
		}
	}

	/// <summary>
	/// A kitten meows until something to chase is in its room: then it runs after the first such
	/// target (the latest yarn) and plays with it quietly.
	/// </summary>
	public class Kitten : AloneXmas.Kitten
	{
		public static List<RoomObject> Targets = new List<RoomObject>();

		float meowSeconds = PixGame.Random.Next() * 3;

		public bool Quiet { get; private set; }

		public Kitten()
		{
			// They run along the floor.
			Gravity = 0;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			RoomObject target = Targets.Find(t => t.Room == Room);
			Quiet = target != null;
			if (target == null)
			{
				DX = 0;
				meowSeconds -= secondsElapsed;
				if (meowSeconds < 0)
				{
					PlaySound(PixGame.Random.Next() < 0.5f ? "Meow1" : "Meow2");
					meowSeconds = 2 + PixGame.Random.Next() * 3;
				}
			}
			else if (System.Math.Abs(target.MidX - MidX) > PixGame.PixelScale * 3)
			{
				DX = target.MidX < MidX ? -PixGame.PixelScale * 15 : PixGame.PixelScale * 15;
				Animation.PlaySequence(DX < 0 ? "StandLeft" : "StandRight");
			}
			else
			{
				DX = 0;
				Animation.PlaySequence(target.MidX < MidX ? "DanceLeft" : "DanceRight");
			}
		}
	}
}
