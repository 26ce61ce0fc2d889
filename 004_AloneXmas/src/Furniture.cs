/*
 * Defines furniture that holds items. Tables, chairs and the end table are containers that are
 * always open, with one still frame replayed whenever they are added to a room. The end table
 * accepts only cookies and milk and counts them; once both are there it awards an achievement and
 * sends the brother to it. The grandfather clock is scenery that can only be looked at.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Table : ItemContainer
	{
		public Table ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("Table"), 26*PixGame.PixelScale, 7*PixGame.PixelScale);
			Animation.AddSequence ("Stand", new int[]{0}, 0, false);
			// There is no door, so items can be placed straight onto the surface.
			Open = true;
			ItemXOffset = PixGame.PixelScale*12;
			ItemYOffset = PixGame.PixelScale;
		}

		public override string GetItemInteractText (InventoryItem item)
		{
			return "Put " + item.ShortName + " on table";
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence ("Stand");
		}
	}

	public class DiningTable : ItemContainer
	{
		public DiningTable ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("DiningTable"), 36*PixGame.PixelScale, 8*PixGame.PixelScale);
			Animation.AddSequence ("Stand", new int[]{0}, 0, false);
			Open = true;
			ItemXOffset = PixGame.PixelScale * 25;
			ItemYOffset = PixGame.PixelScale;
		}

		public override string GetItemInteractText (InventoryItem item)
		{
			return "Put " + item.ShortName + " on table";
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence ("Stand");
		}
	}

	public class EndTable : ItemContainer
	{
		/// <summary>
		/// Counts accepted offerings. RemoveItem always refuses, so the count never goes down.
		/// </summary>
		int numItems = 0;

		public bool ReadyForSanta {
			get {
				// Cookies and milk each added once bring this to exactly 2.
				return numItems == 2;
			}
		}

		public override string LookAtString {
			get {
				return ReadyForSanta ? "All set for Santa." : "This is where we\nusually leave milk\nand cookies for Santa.";
			}
		}

		public EndTable ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("EndTable"), 15*PixGame.PixelScale, 7*PixGame.PixelScale);
			Animation.AddSequence ("Stand", new int[]{0}, 0, false);
			Open = true;
			ItemYOffset = PixGame.PixelScale;
			Name = "End Table";
		}

		/// <summary>
		/// Uses the full Name here, while the other containers use ShortName.
		/// </summary>
		public override string GetItemInteractText (InventoryItem item)
		{
			return "Leave " + item.Name + " for Santa";
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence ("Stand");
		}

		public override bool AddItem (InventoryItem item, bool force)
		{
			if (!(item is Cookies) && !(item is Milk)) {
				AdventureGameState.Instance.Player.SayText ("I don't think Santa\nwould want that!", 2);
				return false;
			} else {
				// The offset is set before the base add, so cookies sit at one pixel unit and milk
				// at nine, side by side.
				if (item is Cookies) {
					ItemXOffset = PixGame.PixelScale;
				} else {
					ItemXOffset = PixGame.PixelScale * 9;
				}
				base.AddItem (item, force);
				// Clearing Item after the base add leaves the single slot free for the second
				// offering. Collision is turned off on the placed item.
				Item = null;
				item.CollisionEnabled = false;
				numItems++;
				if (ReadyForSanta) {
                    if (AppStore.AchievementInterface != null) {
                        AppStore.AchievementInterface.AwardAchievement("MilkAndCookies");
                    }
					// The callback runs when the brother reaches the table; he speaks and then
					// goes back to wandering.
					Brother.Instance.StartFindObject (this, ()=>{
						Brother.Instance.SayText ("Now Santa will be happy!", 2);
						Brother.Instance.StartWander ();}
					);
				}
				return true;
			}
		}

		public override bool RemoveItem (InventoryItem item, bool force)
		{
			// Nothing can be taken back once it has been left for Santa.
			return false;
		}
	}

	public class Chair : ItemContainer
	{
		public Chair ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("Chair"), 8*PixGame.PixelScale, 12*PixGame.PixelScale);
			Animation.AddSequence ("Stand", new int[]{0}, 0, false);
			Open = true;
			ItemXOffset = PixGame.PixelScale;
			ItemYOffset = PixGame.PixelScale*7;
		}

		public override string GetItemInteractText (InventoryItem item)
		{
			return "Put " + item.ShortName + " on chair";
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence ("Stand");
		}
	}

	public class GrandfatherClock : InteractableEntity {
		public GrandfatherClock ()
		{
			Image = PixGame.Instance.GetImage ("GrandfatherClock");
			Name = "Grandfather Clock";
			LookAtString = "Broken, thank god.\nThe ticking drives\nme nuts.";
		}
	}
}
