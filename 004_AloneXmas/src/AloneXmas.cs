/*
 * Defines the Christmas level's interactive props, the player and the two room types, built on the
 * PixelEngine and AdventureLib classes. Most objects store their state in which animation sequence
 * is playing, so properties such as Plugged, HasBrother and Open read the current sequence name or
 * frame. Puzzle steps go through item interactions: the used item is cleared from the player, a
 * sound plays, and an achievement is awarded only when AppStore.AchievementInterface is set.
 * XmasTree checks its WallSocket on every update, so the socket must be assigned before the tree
 * first updates. The tree also adds and removes its own XmasPresents along with itself.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using AdventureLib;

namespace AloneXmas
{
	/// <summary>
	/// Has two single-frame sequences and is reset to Closed each time it is added to the game;
	/// only Closed is ever played here.
	/// </summary>
	public class Trapdoor : RoomObject
	{
		public Trapdoor()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Trapdoor"), PixGame.PixelScale * 14, PixGame.PixelScale * 13);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false);
			Animation.AddSequence("Open", new int[] { 1 }, 0, false);
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Closed");
		}
	}

	public class XmasTree : InteractableEntity
	{
		/// <summary>
		/// Counts down to the next spark. Because it starts at 0, the first update while the tree
		/// is plugged in and broken sparks at once.
		/// </summary>
		float zapSeconds = 0;

		WallSocket wallSocket;
		public WallSocket WallSocket
		{
			get { return wallSocket; }
			set { wallSocket = value; }
		}

		bool repaired = false;
		public bool Repaired
		{
			get { return repaired; }
			private set { repaired = value; }
		}

		/// <summary>
		/// Reads WallSocket, so the socket must be assigned before this is read.
		/// </summary>
		public bool Ready
		{
			get
			{
				return Repaired && this.WallSocket.Plugged;
			}
		}

		XmasPresents xmasPresents;
		public XmasPresents XmasPresents
		{
			get { return xmasPresents; }
			private set { xmasPresents = value; }
		}

		/// <summary>
		/// Starts true and is cleared only by Interact. Once it is false, ActionString returns null
		/// and the bulb-removal action goes away.
		/// </summary>
		bool broken = true;

		public override string ActionString
		{
			get
			{
				return this.broken ? "Remove Bad Bulb" : null;
			}
		}

		public XmasTree()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("XmasTree"), 12 * PixGame.PixelScale, 20 * PixGame.PixelScale);
			Animation.AddSequence("Off", new int[] { 0 }, 0, false);
			Animation.AddSequence("Twinkle", new int[] { 0,1,2 }, 1, true);
			Animation.AddSequence("Zap1", new int[] { 1,0 }, 5, false);
			Animation.AddSequence("Zap2", new int[] { 2,0 }, 5, false);
			CollisionPriority = 0.75f;
			this.XmasPresents = new XmasPresents();
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			// The presents sit one pixel-scale left of the tree with their bottom edge on the
			// tree's bottom edge. Room is set after the presents are added to the scene.
			this.XmasPresents.X = this.X - PixGame.PixelScale;
			this.XmasPresents.Y = this.BoundingBox.Bottom - this.xmasPresents.Height;
			this.Scene.AddObject(this.XmasPresents);
			this.XmasPresents.Room = this.Room;
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			PixGame.Instance.RemoveObject(this.XmasPresents);
		}

		/// <summary>
		/// Covers three cases. When unplugged, Off is replayed every frame. When plugged in and
		/// broken, sparks fire at random intervals. When plugged in, fixed and repaired, the tree
		/// switches to Twinkle. If it is plugged in and fixed but not yet repaired, the current
		/// sequence is left as it is.
		/// </summary>
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (this.WallSocket.Plugged)
			{
				if (this.broken)
				{
					this.zapSeconds -= secondsElapsed;

					if (this.zapSeconds < 0)
					{
						// Chooses one of the two zap sequences; both flash a lit frame and then
						// return to frame 0.
						if (PixGame.Random.Next() < 0.5f)
						{
							this.Animation.PlaySequence("Zap1");
						}
						else
						{
							this.Animation.PlaySequence("Zap2");
						}

						PixGame.Instance.PlaySound("Spark", this.Volume);

						// Sets the next spark to 0.5 seconds plus twice the random value.
						this.zapSeconds = 0.5f + PixGame.Random.Next() * 2;
					}
				}
				else if (this.Repaired && this.Animation.CurrentSequence.Name != "Twinkle")
				{
					if (AppStore.AchievementInterface != null)
						AppStore.AchievementInterface.AwardAchievement("XmasTree");

					this.Animation.PlaySequence("Twinkle");
				}
			}
			else
			{
				this.Animation.PlaySequence("Off");
			}
		}

		/// <summary>
		/// Only an AlonePlayer can remove the bad bulb, and only while the socket is unplugged.
		/// While it is plugged in, the player gets a warning and nothing changes.
		/// </summary>
		public override void Interact(RoomObject entity)
		{
 			base.Interact(entity);

			if (this.broken && entity is AlonePlayer)
			{
				if (this.WallSocket.Plugged)
				{
					AdventureGameState.Instance.Player.SayText("I don't want to\nelectrocute myself!", 2);
				}
				else
				{
					this.broken = false;
					PixGame.Instance.PlaySound("Click", this.Volume);
				}
			}
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is XmasLight || item is BrotherPresent;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			if (item is XmasLight)
			{
				return "Insert Xmas Light";
			}
			else if (item is BrotherPresent)
			{
				return "Put Present under Tree";
			}
			
			return null;
		}

		/// <summary>
		/// The light goes in only when the tree is unplugged and the bad bulb has already been
		/// removed. Then the item is used up and Repaired is set. The present has no precondition:
		/// the presents switch to WithBrother, and Brother walks to them, speaks, and goes back to
		/// wandering.
		/// </summary>
		public override void ItemInteract(InventoryItem item)
		{
			if (item is XmasLight)
			{
				if (this.WallSocket.Plugged)
				{
					AdventureGameState.Instance.Player.SayText("I don't want to\nelectrocute myself!", 2);
				}
				else if (this.broken)
				{
					AdventureGameState.Instance.Player.SayText("There's no place\nto put it!", 2);
				}
				else
				{
					AdventureGameState.Instance.Player.Item = null;
					this.Repaired = true;
					PixGame.Instance.PlaySound("Click", this.Volume);
				}
			}
			else if (item is BrotherPresent)
			{
				if (AppStore.AchievementInterface != null)
					AppStore.AchievementInterface.AwardAchievement("XmasPresent");

				AdventureGameState.Instance.Player.Item = null;
				PixGame.Instance.PlaySound("Click", this.Volume);
				this.XmasPresents.Animation.PlaySequence("WithBrother");
				Brother.Instance.StartFindObject(this.XmasPresents, delegate()
				{
					Brother.Instance.SayText("Yay, another Present!", 2);
					Brother.Instance.StartWander();
				});
			}
		}
	}

	/// <summary>
	/// Shown under the tree. HasBrother comes from the playing sequence rather than a field. Depth
	/// is nudged by 0.01 so it differs from the default.
	/// </summary>
	public class XmasPresents : RoomObject
	{
		public bool HasBrother
		{
			get { return this.Animation.CurrentSequence.Name == "WithBrother"; }
		}

		public XmasPresents()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("XmasPresents"), 14 * PixGame.PixelScale, 4 * PixGame.PixelScale);
			Animation.AddSequence("WithoutBrother", new int[] { 0 }, 0, false);
			Animation.AddSequence("WithBrother", new int[] { 1 }, 0, false);
			this.Depth -= 0.01f;
		}
	}

	/// <summary>
	/// Plugged is derived from the sequence name, and Interact flips between the two sequences. The
	/// constructor plays neither, so the starting state is whichever sequence is played first.
	/// </summary>
	public class WallSocket : InteractableEntity
	{
		public bool Plugged
		{
			get { return this.Animation.CurrentSequence.Name == "Plugged"; }
		}

		public override string ActionString
		{
			get
			{
				return this.Plugged ? "Unplug Xmas Tree" : "Plug in Xmas Tree";
			}
		}

		public WallSocket()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("WallSocket"), 19 * PixGame.PixelScale, 6 * PixGame.PixelScale);
			Animation.AddSequence("Plugged", new int[] { 0 }, 0, false);
			Animation.AddSequence("Unplugged", new int[] { 1 }, 0, false);
			this.Depth += 0.01f;
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);

			if (this.Plugged)
			{
				Animation.PlaySequence("Unplugged");
			}
			else
			{
				Animation.PlaySequence("Plugged");
			}

			PixGame.Instance.PlaySound("Click", this.Volume);
		}
	}

	public class Santa : InteractableEntity
	{
		/// <summary>
		/// The first ho-ho-ho comes after 2 seconds. Each later one is 5 seconds plus three times
		/// the random value.
		/// </summary>
		float nextHo = 2.0f;

		PixSoundInstance sleighBells;

		public static Santa Instance { get; set; }

		public bool Collapsed { get; set; }

		public Santa()
		{
			Instance = this;
			Animation = new PixAnimation(PixGame.Instance.GetImage("Santa"), 22 * PixGame.PixelScale, 29 * PixGame.PixelScale);
			Animation.AddSequence("Bobble", new[] { 0,1,0,2,2,0,0,1,1,0,0,0,2 }, 1, true);
			Animation.AddSequence("Collapse", new[] { 0,3,4 }, 1.0f, false);

			Name = "Inflatable Santa";
			LookAtString = "Mr. Peabody has such\npoor taste...";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			if (!Collapsed)
			{
				// Started at volume zero and then set to the object's Volume on every Update. It
				// is not started if Santa is already collapsed when added, so a re-added collapsed
				// Santa stays silent.
				this.sleighBells = PixGame.Instance.StartSound("SleighBells", true);
				this.sleighBells.SetVolume(0);
			}
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			if (this.sleighBells != null)
			{
				this.sleighBells.Stop();
				this.sleighBells = null;
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// After each reset nextHo is positive again, so the timer keeps running until
			// Collapsed is set. The timer resets even when Volume is 0, in which case no sound
			// plays.
			if (!this.Collapsed && this.nextHo > 0)
			{
				this.nextHo -= secondsElapsed;

				if (this.nextHo <= 0)
				{
					if (Volume > 0)
					{
						PixGame.Instance.PlaySound("SantaHoHoHo", this.Volume);
					}

					this.nextHo = 5 + PixGame.Random.Next() * 3;
				}
			}

			if (this.sleighBells != null)
			{
				this.sleighBells.SetVolume(Volume);
			}
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is Branch;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			if (item is Branch)
			{
				return "Poke Santa with Branch";
			}

			return null;
		}

		/// <summary>
		/// Using the branch deflates Santa for good. The branch is used up, Collapse plays, and the
		/// bells are stopped and set to null so Update and RemovedFromGame skip them. Collapsed
		/// stops the ho timer and keeps the bells from restarting when Santa is re-added.
		/// </summary>
		public override void ItemInteract(InventoryItem item)
		{
			if (item is Branch)
			{
				if (AppStore.AchievementInterface != null)
					AppStore.AchievementInterface.AwardAchievement("SantaDeflated");

				AdventureGameState.Instance.Player.Item = null;
				this.Animation.PlaySequence("Collapse");
				this.sleighBells.Stop();
				this.sleighBells = null;
				PixGame.Instance.PlaySound("SantaCollapse");
				this.LookAtString = "Much better!";
				this.Collapsed = true;
			}
		}
	}

	/// <summary>
	/// An open container whose item is drawn at an offset equal to the tree's own height. The cut
	/// flag controls whether the item can be taken.
	/// </summary>
	public class NeighborTree : ItemContainer
	{
		bool cut = false;

		public NeighborTree()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Tree"), 17 * PixGame.PixelScale, 24 * PixGame.PixelScale);
			Animation.AddSequence("Off", new int[] { 0 }, 0, false);
			Animation.AddSequence("Twinkle", new[] { 1,2,2,1,1,2 }, 1.5f, true);

			LookAtString = "Pretty poor job\nof stringing lights.";
			Name = "Mr. Peabody's Tree";
			ItemYOffset = Height;
			Open = true;
		}

		/// <summary>
		/// The sequence is chosen from cut, so a tree that has been cut stays dark when it is
		/// re-added.
		/// </summary>
		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence(cut ? "Off" : "Twinkle");
		}

		/// <summary>
		/// Before the cord is cut, removal is refused with a warning and returns false. Afterwards,
		/// the contained item (base.Item, not the argument) is made visible at scale 1 before the
		/// base class removes it.
		/// </summary>
		public override bool RemoveItem(InventoryItem item, bool force)
		{
			if (!cut)
			{
				AdventureGameState.Instance.Player.SayText("I don't want to\nelectrocute myself!", 2);
				return false;
			}
			else
			{
				base.Item.Visible = true;
				base.Item.Scale = 1;
				return base.RemoveItem(item, force);
			}
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is WireCutters;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			if (item is WireCutters)
			{
				return "Cut Power Cord";
			}

			return null;
		}

		/// <summary>
		/// Cutting sets the flag, turns off the lights and uses up the wire cutters. It does not
		/// check whether the tree was already cut.
		/// </summary>
		public override void ItemInteract(InventoryItem item)
		{
			if (item is WireCutters)
			{
				this.cut = true;
				PixGame.Instance.PlaySound("Click", this.Volume);
				Animation.PlaySequence("Off");
				AdventureGameState.Instance.Player.Item = null;
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
		}
	}
	
	public class Snowman : ItemContainer
	{
		/// <summary>
		/// The text depends on whether the snowman currently holds an item.
		/// </summary>
		public override string LookAtString
		{
			get
			{
				return this.Item == null ? "Sorry about the\narm, dude!" : "We did a pretty good\njob making him.";
			}
		}

		public Snowman()
		{
			this.Image = PixGame.Instance.GetImage("Snowman");
			Open = true;
			// Places the held item 10 by 11 pixel-scales into the image, with an ItemDepth 0.01
			// past the snowman's own depth.
			ItemXOffset = PixGame.PixelScale * 10;
			ItemYOffset = PixGame.PixelScale * 11;
			ItemDepth = this.Depth + 0.01f;

			Name = "Snowman";
		}

		/// <summary>
		/// Builds the text from the item's ShortName, for example "Put Branch on Snowman" if
		/// ShortName is "Branch". Only Branch items pass CanItemInteract.
		/// </summary>
		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.ShortName + " on Snowman";
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is Branch;
		}
	}

	/// <summary>
	/// Works like XmasPresents: the state is the sequence name, and hanging the brother's stocking
	/// switches it to WithBrother.
	/// </summary>
	public class Stockings : InteractableEntity
	{
		public bool HasBrother
		{
			get { return this.Animation.CurrentSequence.Name == "WithBrother"; }
		}

		public override string LookAtString
		{
			get
			{
				return this.HasBrother ? "All ready for Xmas!" : "Where is my little\nbrother's stocking?";
			}
		}

		public Stockings()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Stockings"), 17 * PixGame.PixelScale, 9 * PixGame.PixelScale);
			Animation.AddSequence("WithoutBrother", new int[] { 0 }, 0, false);
			Animation.AddSequence("WithBrother", new int[] { 1 }, 0, false);
			Name = "Xmas Stockings";
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is BrotherStocking;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			if (item is BrotherStocking)
			{
				return "Hang up Stocking";
			}

			return null;
		}

		/// <summary>
		/// Plays the stocking item's own sound, then sends Brother to this object. Once he reaches
		/// it he speaks and goes back to wandering.
		/// </summary>
		public override void ItemInteract(InventoryItem item)
		{
			if (item is BrotherStocking)
			{
				if (AppStore.AchievementInterface != null)
					AppStore.AchievementInterface.AwardAchievement("Stocking");

				AdventureGameState.Instance.Player.Item = null;
				PixGame.Instance.PlaySound(item.Sound);
				this.Animation.PlaySequence("WithBrother");
				Brother.Instance.StartFindObject(this, delegate()
				{
					Brother.Instance.SayText("You found my Stocking!", 2);
					Brother.Instance.StartWander();
				});
			}
		}
	}

	/// <summary>
	/// Dad must be assigned before a wrench is used here, because ItemInteract reads
	/// Dad.WorkingLeft.
	/// </summary>
	public class ToolBox : InteractableEntity
	{
		public Dad Dad { get; set; }

		public ToolBox()
		{
			this.Image = PixGame.Instance.GetImage("ToolBox");
			this.Depth += 0.1f;
			this.Name = "Toolbox";
			this.LookAtString = "Dad loves his Toolbox.\nLooks like he is missing\nsomething, though...";
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is Wrench;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			if (item is Wrench)
			{
				return "Put Wrench in Toolbox";
			}

			return null;
		}

		/// <summary>
		/// The wrench is accepted only while Dad.WorkingLeft is true. Then it is used up, the look
		/// text is cleared, and Dad.HaveWrench is set. Otherwise the player refuses and keeps the
		/// wrench.
		/// </summary>
		public override void ItemInteract(InventoryItem item)
		{
			if (item is Wrench)
			{
				if (Dad.WorkingLeft)
				{
					AdventureGameState.Instance.Player.Item = null;
					PixGame.Instance.PlaySound(item.Sound);
					this.LookAtString = null;
					Dad.HaveWrench = true;
				}
				else
				{
					AdventureGameState.Instance.Player.SayText("I don't want Dad\nto see me...", 3);
				}
			}
		}
	}

	/// <summary>
	/// Runs SwitchAction when used. If no action is set, using the switch does nothing beyond the
	/// base interaction.
	/// </summary>
	public class WallSwitch : InteractableEntity
	{
		System.Action switchAction;
		public System.Action SwitchAction
		{
			get { return switchAction; }
			set { switchAction = value; }
		}

		public WallSwitch()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("WallSwitch"), 3 * PixGame.PixelScale, 3 * PixGame.PixelScale);
			Animation.AddSequence("Default", new int[] { 0 }, 0, false);
		}

		public override void Interact(RoomObject entity)
		{
			base.Interact(entity);

			if (this.SwitchAction != null)
				SwitchAction();
		}
	}

	public class GarageDoor : RoomObject
	{
		/// <summary>
		/// True only when the frame currently shown is frame 2, which means the door is in Opened
		/// or has finished the Open sequence (frames 1 then 2).
		/// </summary>
		public bool Open
		{
			get { return this.Animation.CurrentSequence.Frames[this.Animation.CurrentFrame] == 2; }
		}

		public GarageDoor()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("GarageDoor"), 27 * PixGame.PixelScale, 25 * PixGame.PixelScale);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false);
			Animation.AddSequence("Close", new[] { 1, 0 }, 0.6f, false);
			Animation.AddSequence("Opened", new int[] { 2 }, 0, false);
			Animation.AddSequence("Open", new[] { 1, 2 }, 0.6f, false);
			this.Depth = 0.3f;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			// Keeps an open door open when it is re-added by snapping to Opened. Otherwise it
			// resets to Closed.
			Animation.PlaySequence(Open ? "Opened" : "Closed");
		}

		/// <summary>
		/// Acts only on a resting frame. From frame 0 it plays Open, and from frame 2 it plays
		/// Close. While frame 1 is showing mid-motion, the call does nothing, so the door cannot
		/// reverse partway.
		/// </summary>
		public void Toggle()
		{
			int currentFrameIndex = Animation.CurrentSequence.Frames[Animation.CurrentFrame];

			if (currentFrameIndex == 0)
			{
				Animation.PlaySequence("Open");
				PixGame.Instance.PlaySound("GarageDoor");
			}
			else if (currentFrameIndex == 2)
			{
				Animation.PlaySequence("Close");
				PixGame.Instance.PlaySound("GarageDoor");
			}
		}
	}

	public class Cloud : PixEntity
	{
		public float MinX { get; set; }
		public float MaxX { get; set; }

		/// <summary>
		/// Weights 1 and 2, so Cloud2 is chosen about twice as often as Cloud1. One image is picked
		/// per cloud in the constructor.
		/// </summary>
		RandomBucket<string> cloudBucket = new RandomBucket<string>(PixGame.Random)
						.Add("Cloud1", 1)
						.Add("Cloud2", 2);

		public Cloud()
		{
			var cloud = PixGame.Instance.GetImage(this.cloudBucket.Choose());
			this.Animation = new PixAnimation(cloud, cloud.Width, cloud.Height);
			this.Animation.AddSequence("Default", new int[] { 0 }, 0, false);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Wraps the cloud back to MinX once it passes MaxX. Any motion comes from the base
			// update.
			if (this.X > this.MaxX)
			{
				this.X = this.MinX;
			}
		}

		/// <summary>
		/// Skips drawing when the cloud is entirely outside the camera's view, tested against the
		/// screen width and height from the camera origin.
		/// </summary>
		public override void Draw()
		{
			if (this.X > this.Scene.CameraX + AdventureGame.Instance.ScreenWidth ||
				this.BoundingBox.Right < this.Scene.CameraX ||
				this.Y > this.Scene.CameraY + AdventureGame.Instance.ScreenHeight ||
				this.BoundingBox.Bottom < this.Scene.CameraY)
				return;

			base.Draw();
		}
	}

	public class Fence : TiledObject
	{
		public Fence(string baseName, int numSegments)
			: base(baseName, numSegments)
		{
		}
	}

	public class AlonePlayer : AdventurePlayer
	{
		public bool OnLadder { get; set; }

		public AlonePlayer()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Girl"), 7 * PixGame.PixelScale, 12 * PixGame.PixelScale);
			Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true, Step);
			Animation.AddMirroredSequence("WalkRight", "WalkLeft");
			RunSpeed = 500 * PixGame.PixelScale;
			Depth = 0.3f;
		}

		/// <summary>
		/// Offers the snowball action only when standing still in an OutsideRoom with feet exactly
		/// at FloorMid (Y equals FloorMid minus Height, an exact float comparison).
		/// </summary>
		protected override string GetDefaultItemActionString()
		{
			if (this.DX == 0 &&
				this.Room is OutsideRoom &&
				this.Y == this.Room.FloorMid - this.Height)
			{
				return "Make a Snowball";
			}

			return null;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Runs after the base update, so any horizontal speed set there is cancelled while on
			// the ladder.
			if (this.OnLadder)
			{
				this.DX = 0;
			}
		}

		/// <summary>
		/// Unlike the action string, this does not check DX. It replaces the held item with a new
		/// Snowball.
		/// </summary>
		protected override void DoDefaultItemAction()
		{
			if (this.Room is OutsideRoom &&
				this.Y == this.Room.FloorMid - this.Height)
			{
				PixGame.Instance.PlaySound("DefaultItem");
				Item = new Snowball();
			}
		}

		public override void DropItem()
		{
			// Passes false in the LaundryRoom and true everywhere else.
			this.DropItem(!(this.Room is LaundryRoom));
		}
	}

	/// <summary>
	/// Both room types set the same background colour. They differ only by type, which AlonePlayer
	/// checks for OutsideRoom.
	/// </summary>
	public class InsideRoom : Room
	{
		public InsideRoom(string zone, float startX, float startY, string backdropName)
			: base(zone, startX, startY, backdropName)
		{
			this.BackgroundColor = new PixColor(24, 87, 104);
		}
	}

	public class OutsideRoom : Room
	{
		public OutsideRoom(string zone, float startX, float startY, string backdropName)
			: base(zone, startX, startY, backdropName)
		{
			this.BackgroundColor = new PixColor(24, 87, 104);
		}
	}
}
