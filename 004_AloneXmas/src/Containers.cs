/*
 * Defines kitchen and utility appliances built on containers. The oven turns a mixing bowl with
 * every ingredient into cookie dough, bakes it for ten seconds of game time once the player
 * interacts, and then swaps in cookies. The washer and dryer refuse interaction while a countdown
 * runs and stop their looping sound when it ends or they leave the game. The furnace keeps a
 * static reference to the last one constructed, with a Running flag the bed checks. The sink
 * toggles a looping faucet sound whose volume follows the object's Volume every update.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Fridge : OpenableContainer {
		public Fridge ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("Fridge"), 15 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence ("Closed", new int[]{0}, 0, false);
			Animation.AddSequence ("Open", new int[]{1}, 0, false);
						
			ItemXOffset = PixGame.PixelScale*2;
			ItemYOffset = PixGame.PixelScale * 10;

			Name = "Fridge";
		}
	}				

	public class Oven : OpenableContainer {
		/// <summary>
		/// Remaining baking time in seconds; a value above zero means a bake is running, and Update
		/// counts it down.
		/// </summary>
		float operateSeconds = 0;
		/// <summary>
		/// Set once cookies have been produced; after that, opening the door no longer mentions the
		/// cookie sheet.
		/// </summary>
		bool baked = false;

		public override string ActionString {
			get {
				// The label changes only when the door is open with dough inside, which is the
				// same state in which Interact starts baking.
				if (Open && Item is CookieDough) {
					return "Bake Cookies";
				} else {
					return base.ActionString;
				}
			}
		}

		public Oven ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("Stove"), 13 * PixGame.PixelScale, 13 * PixGame.PixelScale);
			Animation.AddSequence ("Closed", new int[]{0}, 0, false);
			Animation.AddSequence ("Open", new int[]{1}, 0, false);
			Animation.AddSequence ("Cooking", new int[]{2}, 0, false);

			ItemXOffset = PixGame.PixelScale*3;
			ItemYOffset = PixGame.PixelScale * 11;

			Name = "Oven";
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			// When the oven is added back to a room during a bake, the cooking frame is replayed
			// so the picture matches the running timer.
			if (operateSeconds > 0) {
				Animation.PlaySequence ("Cooking");
			}
		}

		public override string GetItemInteractText (InventoryItem item)
		{
			// Returning null while the door is closed means no item prompt is offered.
			if (!Open)
				return null;
			return "Put " + item.ShortName + " on Cookie Sheet";
		}

		public override bool AddItem (InventoryItem item, bool force)
		{
			// A forced add skips every check; Update relies on this to place the finished cookies.
			if (force)
				return base.AddItem (item, true);
			if (!(item is MixingBowl)) {
				AdventureGameState.Instance.Player.SayText ("Why would I want\nto bake that?", 2);
			} else {
				if (!(item as MixingBowl).HaveAllIngredients) {
					AdventureGameState.Instance.Player.SayText ("I don't think\nthe cookie dough\nis ready.", 2);
				} else {
					// The held bowl is replaced in the player's hand by new CookieDough, and that
					// dough is what goes to the base add, so the bowl itself never enters the
					// oven.
					item = new CookieDough ();
					AdventureGameState.Instance.Player.Item = item;
					return base.AddItem (item, force);
				}
			}
			return false;
		}

		public override bool RemoveItem (InventoryItem item, bool force)
		{
			// Only Cookies may be taken out, even when force is set, so dough stays inside until
			// the bake finishes.
			if (!(item is Cookies)) {
				AdventureGameState.Instance.Player.SayText ("The cookies aren't\nbaked yet!", 2);
				return false;
			}

			return base.RemoveItem (item, force);
		}

		public override bool OpenContainer (RoomObject entity)
		{
			// Only the player can open the oven. For the player it returns true whatever the base
			// call returned.
			if (!(entity is AdventurePlayer))
				return false;

			base.OpenContainer (entity);
			if (!baked) {
				AdventureGameState.Instance.Player.SayText ("There is a cookie\nsheet ready to\nbe used.", 2);
			}
			return true;
		}

		public override void Interact (RoomObject entity)
		{
			// The timer is checked first, so interacting during a bake can neither reopen the oven
			// nor restart the bake.
			if (operateSeconds > 0) {
				if (entity is AlonePlayer) {
					AdventureGameState.Instance.Player.SayText ("The cookies aren't\nready yet!", 2);
				}
			} else if (Item is CookieDough) {
				if (entity is AlonePlayer) {
					// The door is closed before the Cooking frame plays. The 10 seconds run down
					// in Update, for example about 600 updates at 1/60 second each.
					CloseContainer (entity);
					PixGame.Instance.PlaySound ("Click");
					Animation.PlaySequence ("Cooking");
					operateSeconds = 10;
				}
			} else
				base.Interact (entity);
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			if (operateSeconds > 0) {
				operateSeconds -= secondsElapsed;
				// The countdown may pass zero; for example, 0.01 left minus a 0.016 frame gives
				// -0.006. The dough is dropped by nulling Item, and cookies are force-added so the
				// bowl checks in AddItem are skipped.
				if (operateSeconds <= 0) {
					Animation.PlaySequence ("Closed");
					PixGame.Instance.PlaySound ("TimerRingHigh", Volume);
					Item = null;
					AddItem (new Cookies (), true);
					baked = true;
				}
			}
		}
	}

	public class WashingMachine : OpenableContainer {
		/// <summary>
		/// Update calls SetVolume on this sound whenever the countdown is positive, so it must be
		/// set whenever operateSeconds is above zero.
		/// </summary>
		PixSoundInstance operateSound;
		float operateSeconds = 0;

		public WashingMachine ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("WashingMachine"), 15 * PixGame.PixelScale, 15 * PixGame.PixelScale);
			Animation.AddSequence ("Closed", new int[]{0}, 0, false);
			Animation.AddSequence ("Washing", new int[]{0,1}, 1.2f, true);
			Animation.AddSequence ("Open", new int[]{2}, 0, false);
			Animation.AddSequence ("OpenWithDetergent", new int[]{3}, 0, false);
			ItemXOffset = PixGame.PixelScale*4;
			ItemYOffset = PixGame.PixelScale * 11;
			Name = "Washing Machine";
		}

		/// <summary>
		/// Stops the looping sound when the machine leaves the game, so it does not keep playing
		/// from another room.
		/// </summary>
		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();
			if (operateSound != null) {
				operateSound.Stop ();
				operateSound = null;
			}
		}

		public override void Interact (RoomObject entity)
		{
			if (operateSeconds > 0) {
				if (entity is AlonePlayer) {
					AdventureGameState.Instance.Player.SayText ("Not while it is running!", 2);
				}
			} else
				base.Interact (entity);
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			// While running, the sound volume follows Volume on each update. When the countdown
			// reaches zero, the sound is released and a timer ring plays.
			if (operateSeconds > 0) {
				operateSound.SetVolume (Volume);
				operateSeconds -= secondsElapsed;
				if (operateSeconds <= 0) {
					Animation.PlaySequence ("Closed");
					operateSound.Stop ();
					operateSound = null;
					PixGame.Instance.PlaySound ("TimerRing", Volume);
					OpenAnimationSequence = "Open";
				}
			}
		}
	}

	public class ClothesDryer : OpenableContainer {
		/// <summary>
		/// Same rule as the washer: the sound must exist whenever the countdown is positive,
		/// because Update uses it without a null check.
		/// </summary>
		PixSoundInstance operateSound;
		float operateSeconds = 0;

		public ClothesDryer ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("ClothesDryer"), 13 * PixGame.PixelScale, 15 * PixGame.PixelScale);
			Animation.AddSequence ("Closed", new int[]{0}, 0, false);
			Animation.AddSequence ("Open", new int[]{1}, 0, false);
			ItemXOffset = PixGame.PixelScale*3;
			ItemYOffset = PixGame.PixelScale * 12;
			Name = "Clothes Dryer";
		}

		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();
			if (operateSound != null) {
				operateSound.Stop ();
				operateSound = null;
			}
		}

		public override void Interact (RoomObject entity)
		{
			if (operateSeconds > 0) {
				if (entity is AlonePlayer) {
					AdventureGameState.Instance.Player.SayText ("Not while it is running!", 2);
				}
			} else
				base.Interact (entity);
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			// Same countdown as the washer, but it ends on a higher ring and leaves the open frame
			// unchanged.
			if (operateSeconds > 0) {
				operateSound.SetVolume (Volume);
				operateSeconds -= secondsElapsed;
				if (operateSeconds <= 0) {
					Animation.PlaySequence ("Closed");
					operateSound.Stop ();
					operateSound = null;
					PixGame.Instance.PlaySound ("TimerRingHigh", Volume);
				}
			}
		}
	}

	public class Furnace : RoomObject {
		/// <summary>
		/// Holds the furnace constructed most recently; the bed reads Running through it.
		/// </summary>
		static Furnace mInstance;
		bool mRunning = false;

		public static Furnace Instance {
			get {
				return mInstance;
			}
			set {
				mInstance = value;
			}
		}

		public bool Running {
			get {
				return mRunning;
			}
			set {
				mRunning = value;
			}
		}

		public Furnace ()
		{
			// Each constructor stores itself here, so building a second furnace replaces the
			// reference.
			Instance = this;
			InitializeFromSimpleImage ("Furnace");
			Depth = 0.15f;
			CollisionPriority = 0.75f;
		}
	}

	public class Sink : InteractableEntity {
		PixSoundInstance faucetSound;
		/// <summary>
		/// Water state; starts false, so a new sink shows Off, and only Interact flips it.
		/// </summary>
		bool mOn;

		public bool On {
			get {
				return mOn;
			}
			private set {
				mOn = value;
			}
		}

		public override string ActionString {
			get {
				return On ? "Turn Water off" : "Turn Water on";
			}
		}

		public Sink ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("Sink"), 13 * PixGame.PixelScale, 11 * PixGame.PixelScale);
			Animation.AddSequence ("Off", new int[]{0}, 0, false);
			Animation.AddSequence ("On", new int[]{1}, 0, false);
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			// Restores the frame and, if the water is on, the faucet loop when the sink is added
			// to a room. The loop starts muted and Update raises it to Volume on the next frame.
			Animation.PlaySequence (On ? "On" : "Off");
			if (On) {
				faucetSound = PixGame.Instance.StartSound ("Faucet", true);
				faucetSound.SetVolume (0);
			}
		}

		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();
			if (faucetSound != null) {
				faucetSound.Stop ();
				faucetSound = null;
			}
		}

		public override void Interact (RoomObject entity)
		{
			// Both branches read the state from before the toggle at the end. Stopping the sound
			// when turning off keeps Update from touching a stopped instance.
			base.Interact (entity);
			if (On) {
				Animation.PlaySequence ("Off");
				if (faucetSound != null) {
					faucetSound.Stop ();
					faucetSound = null;
				}
			} else {
				Animation.PlaySequence ("On");
				faucetSound = PixGame.Instance.StartSound ("Faucet", true);
				faucetSound.SetVolume (Volume);
			}
			PixGame.Instance.PlaySound ("Click");
			On = !On;
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			// A null check is needed here because the sound exists only while the water runs.
			if (faucetSound != null) {
				faucetSound.SetVolume (Volume);
			}
		}
	}
}
