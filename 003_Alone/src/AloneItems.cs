using PixelEngine;
using AdventureLib;

namespace Alone
{
	/// <summary>
	/// Mr. Peabody's sprinkler, behind the fence. Only someone kept dry can turn it on; its water
	/// sends the dog into his house and stops the neighbour.
	/// </summary>
	public class Sprinkler : InteractableEntity
	{
		public Peabody Neighbor { get; set; }

		public MrPickles Dog { get; set; }

		public bool On { get; private set; }

		public override string ActionString
		{
			get { return On ? null : "Turn on Sprinkler"; }
		}

		public Sprinkler()
		{
			Animation = new PixAnimation("Sprinkler");
			Animation.AddSequence("Off", new int[] { 0 });
			Animation.AddSequence("On", new int[] { 1, 2 }, 4, true);
			Name = "Sprinkler";
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);
			if (On || !(entity is AdventurePlayer))
			{
				return;
			}
			if (!(InGame.Instance.Player.Item is RainCoat))
			{
				InGame.Instance.Player.SayText("I'd get soaked!", 2);
			}
			else
			{
				On = true;
				Animation.PlaySequence("On");
				PlaySound("Click");
				Dog.HideInDogHouse();
			}
		}
	}

	public class DogHouse : InteractableEntity
	{
		public DogHouse() : base("DogHouse")
		{
			Name = "Dog House";
			LookAtString = "Mr. Pickles' house.";
		}
	}

	public class FloweringTree : RoomObject
	{
		public FloweringTree()
		{
			InitializeFromSimpleImage("FloweringTree");
		}
	}

	public class Detergent : InventoryItem
	{
		public Detergent() : base("Detergent")
		{
			Name = "Detergent";
		}
	}

	public class ClockKey : InventoryItem
	{
		public ClockKey() : base("ClockKey")
		{
			Name = "Clock Key";
		}
	}

	/// <summary>
	/// The girl's pyjamas: dirty at first, clean once washed (the "Clean" frame), wet from the
	/// washer until dried.
	/// </summary>
	public class Pyjamas : InventoryItem
	{
		public bool Clean
		{
			get { return Animation.CurrentSequence.Name == "Clean"; }
		}

		public bool Wet { get; set; }

		public Pyjamas()
		{
			Animation = new PixAnimation("Pyjamas");
			Animation.AddSequence("Dirty", new int[] { 0 });
			Animation.AddSequence("Clean", new int[] { 1 });
			Name = "Dirty Pyjamas";
			ShortName = "Pyjamas";
			IsNamePlural = true;
		}
	}

	/// <summary>
	/// Dries wet pyjamas put in it: closing it on them runs it for ten seconds.
	/// </summary>
	public class ClothesDryer : OpenableContainer
	{
		float operateSeconds = 0;
		PixSoundInstance operateSound;

		public override string ActionString
		{
			get
			{
				if (Open && Item is Pyjamas && (Item as Pyjamas).Wet)
				{
					return "Dry Pyjamas";
				}
				return base.ActionString;
			}
		}

		public ClothesDryer()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("ClothesDryer"), 13 * PixGame.PixelScale, 15 * PixGame.PixelScale);
			Animation.AddSequence("Closed", new int[] { 0 });
			Animation.AddSequence("Open", new int[] { 1 });
			Animation.AddSequence("Drying", new int[] { 0, 2 }, 2, true);
			ItemXOffset = 3 * PixGame.PixelScale;
			ItemYOffset = 12 * PixGame.PixelScale;
			Name = "Clothes Dryer";
			ShortName = "Dryer";
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			if (operateSound != null)
			{
				operateSound.Stop();
				operateSound = null;
			}
		}

		public override void Interact(RoomObject entity)
		{
			if (operateSeconds > 0)
			{
				if (entity is AlonePlayer)
				{
					InGame.Instance.Player.SayText("Not while it is running!", 2);
				}
			}
			else if (entity is AlonePlayer && Open && Item is Pyjamas && (Item as Pyjamas).Wet)
			{
				CloseContainer(entity);
				Animation.PlaySequence("Drying");
				operateSound = PixGame.Instance.StartSound("ClothesDryer", true, Volume);
				operateSeconds = 10;
			}
			else
				base.Interact(entity);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (operateSeconds > 0)
			{
				operateSound.SetVolume(Volume);
				operateSeconds -= secondsElapsed;
				if (operateSeconds <= 0)
				{
					(Item as Pyjamas).Wet = false;
					(Item as Pyjamas).Name = "Clean Pyjamas";
					Animation.PlaySequence("Closed");
					operateSound.Stop();
					operateSound = null;
					PlaySound("TimerRingHigh");
				}
			}
		}
	}

	/// <summary>
	/// The girl's bed: she goes to sleep once the house is quiet and she has clean, dry pyjamas,
	/// and that ends the game.
	/// </summary>
	public class Bed : InteractableEntity
	{
		public Bed()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Bed"), 22 * PixGame.PixelScale, 14 * PixGame.PixelScale);
			Animation.AddSequence("Default", new int[] { 0 });
			Animation.AddSequence("GirlSleep", new int[] { 1, 2 }, 0.6f, false);
			ActionString = "Go to Bed";
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);
			if (!(entity is AlonePlayer))
			{
				return;
			}
			AlonePlayer player = InGame.Instance.Player;
			Peabody neighbor = (InGame.Instance.GetRoom("FrontYard") as FrontYard).Neighbor;
			Pyjamas pyjamas = player.Item as Pyjamas;
			if (TV.Instance.On)
			{
				player.SayText("I can't sleep with\nthe TV blaring!", 2);
			}
			else if (PhoneDock.Instance.MusicOn)
			{
				player.SayText("I can still hear\nMom's music!", 2);
			}
			else if (neighbor.Mowing)
			{
				// The sprinkler that stops him has sent his barking dog inside too.
				player.SayText("Not with all that\nnoise next door!", 2);
			}
			else if (InGame.Instance.Kittens.Exists(k => !k.Quiet))
			{
				player.SayText("The kittens won't\nstop meowing!", 2);
			}
			else if (pyjamas == null)
			{
				player.SayText("I need my pyjamas!", 2);
			}
			else if (!pyjamas.Clean)
			{
				player.SayText("Ew, my pyjamas\nare dirty!", 2);
			}
			else if (pyjamas.Wet)
			{
				player.SayText("My pyjamas are\nstill wet!", 2);
			}
			else
			{
				Animation.PlaySequence("GirlSleep");
				// She is in bed now: the bed shows her sleeping.
				PixGame.Instance.RemoveObject(player);
				InGame.Instance.EndGame();
			}
		}
	}
}
