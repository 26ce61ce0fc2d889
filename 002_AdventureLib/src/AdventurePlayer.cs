/*
 * Runs the player character each frame. After base movement, it finds the nearest usable entity,
 * the nearest pickable item and the nearest target for the carried item, stops walking through
 * closed side doors, and handles the Interact and Item inputs. Update stores these targets in
 * three fields, which UpdateContext then reads to publish the two action prompts to the game
 * state, so the fields must be refreshed before that call. Freeze and Unfreeze switch movement and
 * interaction together. While interaction is off, Update clears the prompts and skips target and
 * input handling.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
	public class AdventurePlayer : MovingActor
	{
		/// <summary>
		/// Set to 1 on every UpdateContext call made while standing or still counting. It lets
		/// entity prompts stay visible for one more call after the player starts walking.
		/// </summary>
		int frameDelay = 0;

		protected InteractableEntity collidingEntity;
		protected InteractableEntity collidingItemInteractableEntity;
		protected InventoryItem collidingItem;

		bool canInteract;
		public bool CanInteract {
			get {
				return canInteract;
			}

			set {
				canInteract = value;
			}
		}

		InventoryItem item;
		public InventoryItem Item {
			get {
				return item;
			}

			set {
				item = value;
			}
		}

		public AdventurePlayer ()
		{
			SetCollisionGroup ("Player");
			TextBubble.Text.Color = PixColor.Yellow;
			TextBubble.AvoidActionContext = true;
			

			TextBubble.Text.Depth -= 0.01f;
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();

			CanInteract = true;
			CanMove = true;
		}

		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();

			// Clears every target and the carried item, then republishes the prompts. The item
			// prompt then falls back to GetDefaultItemActionString.
			collidingEntity = null;
			collidingItemInteractableEntity = null;
			collidingItem = null;
			Item = null;

			UpdateContext ();
		}

		public override void Freeze ()
		{
			// Zeroing DX also halts a walk already in progress, not just later input.
			DX = 0;
			CanMove = false;
			CanInteract = false;
		}

		public override void Unfreeze ()
		{
			CanMove = true;
			CanInteract = true;
		}

		public void Step ()
		{
			PixGame.Instance.PlaySound ("Step");
		}

		public void UpdateContext ()
		{
			string curActionContext = null;
			string curItemActionContext = null;

			// Example: standing still sets frameDelay to 1. The first call with DX nonzero
			// decrements it to 0 and still fills both prompts. Later calls while walking skip this
			// block, so entity prompts disappear during movement.
			if (DX == 0 || frameDelay > 0) {
				if (frameDelay > 0 && DX != 0) {
					frameDelay--;
				} else {
					frameDelay = 1;
				}

				if (collidingEntity != null) {
					curActionContext = collidingEntity.ActionString;
				}

				// A target that accepts the carried item takes priority. Otherwise a pickable item
				// gets a "Take" prompt, but only if it lies loose or in an open container.
				if (Item != null && collidingItemInteractableEntity != null && collidingItemInteractableEntity.CanItemInteract (Item)) {
					if (collidingItemInteractableEntity.CanItemInteract (Item)) {
						curItemActionContext = collidingItemInteractableEntity.GetItemInteractText (Item);
					}
				} else if (collidingItem != null && collidingItem.CanPickup () && (collidingItem.Container == null || collidingItem.Container.Open)) {
					curItemActionContext = "Take " + collidingItem.Name;
				}
			}

			// With nothing to use the item on, the carried item's drop text is offered. Without a
			// carried item, the subclass default is used.
			if (curItemActionContext == null && Item != null) {
				curItemActionContext = Item.DropActionString;
			}

			if (curItemActionContext == null) {
				curItemActionContext = GetDefaultItemActionString ();
			}

			AdventureGameState.Instance.SetActionContext (curActionContext, curItemActionContext);
		}

		protected virtual string GetDefaultItemActionString ()
		{
			return null;
		}

		public virtual bool CanPickup (InventoryItem item)
		{
			if (Item != null) {
				SayText ("My hands are full!", 2);
				return false;
			}

			return true;
		}

		public virtual bool CanInteractWith (InteractableEntity entity)
		{
			return true;
		}

		public virtual bool CanItemInteractWith (InteractableEntity entity)
		{
			return true;
		}

		public override void Update (float secondsElapsed)
		{
			float oldX = X;
			// The pre-update DX is compared with the new DX to detect the moment the player
			// starts, turns or stops.
			float oldDX = DX;

			base.Update (secondsElapsed);

			if (!CanInteract) {
				AdventureGameState.Instance.SetActionContext (null, null);
				return;
			}

			// The walk sequence changes only when the direction flips, and only if that sequence
			// isn't already playing, so a running animation is not restarted.
			if (DX > 0 & oldDX <= 0) {
				if (Animation.CurrentSequence.Name != "WalkRight") {
					Animation.PlaySequence ("WalkRight");
				}
			}

			if (DX < 0 & oldDX >= 0) {
				if (Animation.CurrentSequence.Name != "WalkLeft") {
					Animation.PlaySequence ("WalkLeft");
				}
			}

			// Refreshes the prompts on the frame the player stops, so entity prompts come back at
			// once.
			if (DX == 0 && oldDX != 0) {
				UpdateContext ();
			}

			// Animation speed follows walking speed. For example, DX of 50 gives speed 1, and
			// standing gives 0, which freezes the frame.
			Animation.CurrentSequence.AnimationSpeed = Math.Abs (DX) * 0.02f;

			var lookableItem = Scene.CheckClosestCollision (this, "InventoryItem") as InventoryItem;
			// Only entities with a non-empty ActionString count as interaction targets.
			var nearE = Scene.CheckClosestCollision (this, Mask, "Interactable", (entity) => {
				var inte = entity as InteractableEntity;
				if (inte == null)
					return false;
				return !string.IsNullOrEmpty (inte.ActionString);
			})
			as InteractableEntity;

			InteractableEntity itemInteractable = null;
			if (Item != null) {
				itemInteractable = Scene.CheckClosestCollision (this, Mask, "Interactable", (entity) => {
					var inte = entity as InteractableEntity;
					if (inte == null)
						return false;
					return inte.CanItemInteract (Item);
				})
				as InteractableEntity;
			}

			InteractableEntity colE = null;

			// A nearby item with look text is preferred, unless the nearest entity has action text
			// but no look text. An item with only action text always wins. Otherwise the entity is
			// used.
			if (lookableItem != null) {
				if (lookableItem.LookAtString != null) {
					if (nearE == null || nearE.ActionString == null || nearE.LookAtString != null) {
						colE = lookableItem;
					}
				} else if (lookableItem.ActionString != null) {
					colE = lookableItem;
				}
			}

			if (colE == null) {
				colE = nearE;
			}

			// A nearby item that accepts the carried item overrides the entity found by the
			// item-interaction query.
			if (lookableItem != null && lookableItem.IsItemInteractable && Item != null && lookableItem.CanItemInteract (Item)) {
				itemInteractable = lookableItem;
			}

			if (collidingEntity != colE) {
				collidingEntity = colE;
			}

			if (collidingItem != lookableItem) {
				collidingItem = lookableItem;
			}

			if (collidingItemInteractableEntity != itemInteractable) {
				collidingItemInteractableEntity = itemInteractable;
			}
			var door = Scene.CheckClosestCollision (this, Mask, "Interactable", (obj) => {
				return obj is SideDoor;
			})
			as SideDoor;

			// A closed side door blocks movement toward its centre line from either side. For
			// example, a player left of centre and moving right is stopped, while moving away
			// stays allowed.
			if (door != null && !door.Open) {
				if (X < door.X + door.Width / 2 && DX > 0)
					Stop ();
				if (X > door.X + door.Width / 2 && DX < 0)
					Stop ();
			}

			UpdateContext ();

			// SwitchPose runs on every Interact press, even with no target.
			if (PixGame.InputManager.WasClicked ("Interact")) {
				if (collidingEntity != null) {
					if (CanInteractWith (collidingEntity)) {
						collidingEntity.Interact (this);
					}
					UpdateContext ();
				}

				SwitchPose ();
			}

			if (PixGame.InputManager.WasClicked ("Item")) {
				SwitchPose ();

				// While carrying, the order is: use the item on a target, refuse a pickup because
				// the hands are full, or otherwise drop the item.
				if (Item != null) {
					if (collidingItemInteractableEntity != null && Item != null && collidingItemInteractableEntity.CanItemInteract (Item) && CanItemInteractWith (collidingItemInteractableEntity)) {
						collidingItemInteractableEntity.ItemInteract (Item);
						UpdateContext ();
					} else if (collidingItem != null && collidingItem.CanPickup ()) {
						SayText ("My hands are full!", 2);
					} else if (Item != null) {
						DropItem ();
					}
				} else {
					if (collidingItem != null && collidingItem.CanPickup () && CanPickup (collidingItem)) {
						// Pickup may return null. In that case Item stays empty, and collidingItem
						// is cleared until the next frame's query.
						collidingItem = collidingItem.Pickup (this);

						if (collidingItem != null) {
							Item = collidingItem;
						}
					} else {
						DoDefaultItemAction ();
					}
				}
			}
		}

		protected virtual void DoDefaultItemAction ()
		{
		}

		public override void Stop ()
		{
			base.Stop ();
			// Also zeroes animation speed so the walk cycle holds on its current frame.
			Animation.CurrentSequence.AnimationSpeed = 0;
		}

		public virtual void DropItem ()
		{
			DropItem (true);
		}

		public virtual void DropItem (bool useMomentum)
		{
			if (Item != null) {
				Item.Drop (this, useMomentum);
				Item = null;
			}
		}
	}
}
