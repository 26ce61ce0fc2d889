using System.Collections.Generic;
using AdventureLib;
using PixelEngine;

namespace Candy
{
	/// <summary>
	/// A neighbour who answers the doorbell: comes to the door, says something about the two
	/// costumes ("#costume#" in the templates: the girl's, then her brother's) and gives candy.
	/// </summary>
	public class TreatGiver : Speaker
	{
		CandyDoorbell doorbell;

		public string CostumeTextTemplate1 { get; set; }
		public string CostumeTextTemplate2 { get; set; }

		/// <summary>The doorbell this neighbour answers: it gets the candy sequence.</summary>
		public CandyDoorbell Doorbell
		{
			get { return doorbell; }
			set
			{
				doorbell = value;
				doorbell.CandySequence = new ScriptedSequence() { Steps = CandySteps() };
			}
		}

		public TreatGiver()
		{
			// Inside the house until the doorbell rings.
			Visible = false;
			Depth = 0.3f;
		}

		List<SequenceStep> CandySteps()
		{
			Player player = null;
			bool kidsLeft = false;
			return new List<SequenceStep>()
			{
				// The door opens; the brother is there with his sister.
				new SequenceStep()
				{
					StepLengthSeconds = 1,
					StartAction = () =>
					{
						player = InGame.Instance.Player;
						player.Freeze();
						Brother brother = Brother.Instance;
						brother.Stop();
						brother.Behavior = EActorBehavior.Stand;
						brother.Room = player.Room;
						brother.X = player.X - brother.Width - PixGame.PixelScale * 2;
						brother.Y = player.Room.FloorMid - brother.Height;
						kidsLeft = player.MidX < doorbell.MidX;
						X = doorbell.MidX - Width / 2;
						Y = doorbell.BoundingBox.Bottom - Height;
						Visible = true;
						Animation.PlaySequence("Wait");
					}
				},
				new SequenceStep()
				{
					StartAction = () => SayText(CostumeTextTemplate1.Replace("#costume#", player.Costume.Name)),
					FinishCheck = (s) => !Speaking
				},
				new SequenceStep()
				{
					StartAction = () => SayText(CostumeTextTemplate2.Replace("#costume#", Brother.Instance.Costume.Name)),
					FinishCheck = (s) => !Speaking
				},
				new SequenceStep()
				{
					StepLengthSeconds = 2,
					StartAction = () =>
					{
						Animation.PlaySequence(kidsLeft ? "GiveCandyLeft" : "GiveCandyRight");
						player.SayText("Thank you!", 2f);
					}
				},
				new SequenceStep()
				{
					StartAction = () =>
					{
						Animation.PlaySequence("Wait");
						Visible = false;
						player.Unfreeze();
						Brother.Instance.StartWander();
						CandyGiven();
					}
				},
			};
		}

		protected virtual void CandyGiven()
		{
			InGame.Instance.CheckVisits();
		}
	}

	/// <summary>
	/// Mr. Peabody: after the first visit his dog runs off after a cat, and he stays out in his
	/// yard calling it until it is back.
	/// </summary>
	public class Peabody : TreatGiver
	{
		float callSeconds;

		public MrPickles Dog { get; set; }

		public static bool Searching
		{
			get { return PixSaveState.HasKey("DogCatChase") && !PixSaveState.HasKey("ReturnedPickles"); }
		}

		public override string LookAtString
		{
			get { return Searching ? "Mr. Peabody is looking\nfor his dog." : null; }
		}

		public Peabody()
		{
			Name = "Mr. Peabody";
			Animation = new PixAnimation("Neighbor");
			Animation.AddSequence("Wait", new int[] { 0 }, 0, false);
			Animation.AddSequence("GiveCandyLeft", new int[] { 0, 1 }, 1, true);
			Animation.AddMirroredSequence("GiveCandyRight", "GiveCandyLeft");
			CostumeTextTemplate1 = "Oh my! A #costume#!\nHow frightful!";
			CostumeTextTemplate2 = "And a #costume#, too!\nHave some candy.";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			if (Searching)
			{
				StandInYard();
			}
		}

		/// <summary>Out in the yard, away from his door, looking for his dog.</summary>
		void StandInYard()
		{
			Visible = true;
			X = Room.StartX + PixGame.PixelScale * 90;
			Y = Room.FloorMid - Height;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (Searching && Room == InGame.Instance.Player.Room)
			{
				callSeconds -= secondsElapsed;
				if (callSeconds < 0)
				{
					SayText("Here, Mr. Pickles!\nCome home, boy!", 3f);
					callSeconds = 6f;
				}
			}
		}

		protected override void CandyGiven()
		{
			if (!PixSaveState.HasKey("DogCatChase"))
			{
				PixSaveState.SetBool("DogCatChase", true);
				PixSaveState.Save();
				Dog.ChaseCat();
				StandInYard();
				SayText("Mr. Pickles!\nCome back here!", 3f);
				callSeconds = 6f;
			}
			base.CandyGiven();
		}
	}

	/// <summary>
	/// Mr. Peabody's dog. Once he has chased a cat up the tree in our back yard, only his
	/// master's voice brings him home.
	/// </summary>
	public class MrPickles : InteractableEntity
	{
		RoomObject cat;

		public Peabody Peabody { get; set; }

		public override string LookAtString
		{
			get { return Peabody.Searching ? "Mr. Pickles chased a cat up\nour tree. He won't listen to me." : "Mr. Peabody's dog,\nMr. Pickles."; }
		}

		public MrPickles()
		{
			Animation = new PixAnimation("Dog");
			Animation.AddSequence("SitRight", new int[] { 0 }, 0f, false);
			Animation.AddSequence("WalkRight", new int[] { 0, 1 }, 6f, true);
			Animation.AddSequence("Bark", new int[] { 2, 0 }, 2f, true);
			Name = "Mr. Pickles";
			Depth = 0.29f;

			cat = new RoomObject();
			cat.Animation = new PixAnimation("Cat");
			cat.Animation.AddSequence("Run", new int[] { 0, 1 }, 8f, true);
			cat.Animation.AddSequence("Sit", new int[] { 2 }, 0f, false);
			cat.Depth = 0.28f;
		}

		/// <summary>Puts the dog where the story has got to: at home, or under the tree.</summary>
		public void Place()
		{
			if (Peabody.Searching)
			{
				UpTheTree();
			}
			else
			{
				Peabody.Room.AddObject(this, PixGame.PixelScale * 70, Peabody.Room.FloorMid);
				Animation.PlaySequence("SitRight");
			}
		}

		public void ChaseCat()
		{
			Room.AddObject(cat, X - Room.StartX - PixGame.PixelScale * 15, Room.FloorMid);
			cat.Animation.PlaySequence("Run");
			cat.DX = DX = PixGame.PixelScale * 40;
			Animation.PlaySequence("WalkRight");
			PlaySound("Bark");
		}

		void UpTheTree()
		{
			Room backyard = AdventureGameState.Instance.GetRoom("Backyard");
			backyard.AddObject(this, PixGame.PixelScale * 50, backyard.FloorMid);
			backyard.AddObject(cat, PixGame.PixelScale * 62, backyard.FloorBack - PixGame.PixelScale * 18);
			cat.Animation.PlaySequence("Sit");
			Animation.PlaySequence("Bark");
			cat.DX = DX = 0;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (DX > 0 && X > Room.EndX)
			{
				Room.RemoveObject(this);
				cat.Room.RemoveObject(cat);
				UpTheTree();
			}
		}

		/// <summary>Mr. Peabody's voice from the recorder calls him home.</summary>
		public void HearRecording(Speaker speaker)
		{
			PlaySound("Bark");
			if (speaker is Peabody && Peabody.Searching)
			{
				PixSaveState.SetBool("ReturnedPickles", true);
				PixSaveState.Save();
				Room.RemoveObject(this);
				Place();
				Peabody.SayText("Mr. Pickles!\nThere you are!", 3f);
			}
		}
	}
}
