/*
 * Builds the in-game wardrobe and costume-change popups. WardrobeUI keeps a list of stored
 * WardrobeItem values and rebuilds a row of WardrobeItemDisplay elements from it; each display
 * carries its own IsSelected flag, while the UI tracks a separate cursor position for controller
 * input. Combining selected items against WardrobeRecipe.Recipes can consume them, add a produced
 * item or unlock a costume, and each outcome is recorded under a PixSaveState key. CostumeChangeUI
 * lists the base Girl and Brother outfits plus costumes whose "MadeCostume" key exists, and
 * WearCostume can start a one-time scripted conversation between the player and Brother.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Candy
{
	public class WardrobeUI : Dock
	{
		HorizontalStack instructionStack;
		HorizontalStack storedItemStack;
		/// <summary>
		/// Source of truth for the stored contents. UpdateItemList rebuilds the storedItemStack
		/// children from this list, so edits here only appear after a rebuild.
		/// </summary>
		List<WardrobeItem> storedItems = new List<WardrobeItem>();
		/// <summary>
		/// Summed width of the displays built in the last UpdateItemList. AddItem compares this
		/// value plus a new item's width against itemMaxWidth.
		/// </summary>
		float itemWidth;
		float itemMaxWidth;
		/// <summary>
		/// Set by CombineItems and RemoveItems so the row rebuild waits for the next DrawContents
		/// instead of running while their loops over storedItemStack.Children are active.
		/// </summary>
		bool needItemUpdate = false;
		/// <summary>
		/// Cursor index into storedItemStack.Children, independent of the per-item IsSelected
		/// flags. It can equal Count on an empty row, and SelectItemPosition treats that as nothing
		/// highlighted.
		/// </summary>
		int selectedItemPos;
		TextBlock itemText;

		public WardrobeUI ()
		{
			VerticalStack mainStack = new VerticalStack ();
			mainStack.HorizontalAlignment = EHorizontalAlignment.Center;
			mainStack.VerticalAlignment = EVerticalAlignment.Center;
			Children.Add (mainStack);

			instructionStack = new HorizontalStack ();
			instructionStack.HorizontalAlignment = EHorizontalAlignment.Center;
			instructionStack.VerticalPadding = PixGame.PixelScale * 5;
			// Controller players get a store-specific name for the directional pad plus the
			// Continue button image, and touch is mentioned only when it is supported.
			if (PixGame.InputManager.UseControllerAsPrimaryInput ()) {
				if (AppStore.StoreType == EAppStore.Nook) {
					instructionStack.Children.Add (new TextBlock ("+Control Pad and "));
				} else {
					instructionStack.Children.Add (new TextBlock ("D-pad and "));
				}
				instructionStack.Children.Add (new ImageElement (PixGame.InputManager.GetInputImage ("Continue")));
				if (PixGame.SupportsTouch) {
					instructionStack.Children.Add (new TextBlock (", or touch"));
				}
				instructionStack.Children.Add (new TextBlock (" to select items"));

			} else {
				instructionStack.Children.Add (new TextBlock ("Tap items to select them"));
			}
			mainStack.Children.Add (instructionStack);

			NinePatch backgroundImage = new NinePatch (PixGame.Instance.GetImage ("WardrobeOutline"));
			backgroundImage.HorizontalAlignment = EHorizontalAlignment.Center;
			mainStack.Children.Add (backgroundImage);

			storedItemStack = new HorizontalStack ();
			storedItemStack.HorizontalPadding = storedItemStack.VerticalPadding = PixGame.PixelScale;
			storedItemStack.Height = PixGame.PixelScale * 20;
			// itemMaxWidth fixes the row capacity at 100 pixel-scale units, and AddItem refuses
			// any item that would exceed it.
			storedItemStack.Width = itemMaxWidth = PixGame.PixelScale * 100;
			storedItemStack.HorizontalAlignment = EHorizontalAlignment.Center;
			storedItemStack.VerticalAlignment = EVerticalAlignment.Center;
			backgroundImage.Child = storedItemStack;

			itemText = new TextBlock ();
			itemText.HorizontalAlignment = EHorizontalAlignment.Center;
			itemText.VerticalPadding = PixGame.PixelScale * 5;

			mainStack.Children.Add (itemText);

			// Button bindings: Item combines the selected items, VisitWebsite removes them, and
			// MenuBack closes the wardrobe.
			List<DialogInput> inputList = new List<DialogInput> ();
			inputList.Add (new DialogInput () {
				ButtonName = "Item",
				Text = "Combine",
				Action = CombineItems
			});
			inputList.Add (new DialogInput () {
				ButtonName = "VisitWebsite",
				Text = "Remove",
				Action = RemoveItems
			});
			inputList.Add (new DialogInput () {
				ButtonName = "MenuBack",
				Text = "Close Wardrobe",
				Action = Exit
			});

			DialogInputStack dialogInput = new DialogInputStack (new HorizontalStack (), false, inputList.ToArray ());
			dialogInput.HorizontalAlignment = EHorizontalAlignment.Center;
			mainStack.Children.Add (dialogInput);
		}
		/// <summary>
		/// Each visibility change moves the cursor back to the first item.
		/// </summary>
		public override void VisibilityChanged ()
		{
			base.VisibilityChanged ();
			SelectItemPosition (0);
		}
		/// <summary>
		/// Called on a tap so the cursor follows the touched item; the index is the display's
		/// position in the row.
		/// </summary>
		public void SetSelectedChild(WardrobeItemDisplay child){
			SelectItemPosition (storedItemStack.Children.IndexOf (child));
		}
		/// <summary>
		/// Clears the old cell's background if that cell still exists after a rebuild, then gives
		/// the new cell a faint translucent white and shows its item name. When pos is past the end
		/// (for example 0 on an empty row), the text is cleared instead. This cursor highlight is
		/// separate from the yellow selection that ToggleSelected paints on the inner image.
		/// </summary>
		void SelectItemPosition (int pos)
		{
			if (selectedItemPos < storedItemStack.Children.Count) {
				storedItemStack.Children [selectedItemPos].BackgroundColor = PixColor.Transparent;
			}
			selectedItemPos = pos;
			if (selectedItemPos < storedItemStack.Children.Count) {
				storedItemStack.Children [selectedItemPos].BackgroundColor = new PixColor (1, 1, 1, 0.15f);
				itemText.Text = (storedItemStack.Children [selectedItemPos] as WardrobeItemDisplay).Item.Name;
			} else {
				itemText.Text = null;
			}
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		/// <summary>
		/// Empties storage and rebuilds at once; existing InWardrobe save keys are left untouched.
		/// </summary>
		public void ClearItems(){
			storedItems.Clear ();
			UpdateItemList ();
		}
		/// <summary>
		/// Returns true when the item is stored, or when it was already consumed by a recipe (its
		/// "Removed" key exists) and is skipped. Returns false only when the item would overflow
		/// the row: with 90 of 100 units used, a 15-unit item returns false and is not stored.
		/// </summary>
		public bool AddItem(WardrobeItem item){
			if (PixSaveState.HasKey ("Removed" + item.Name)) {
				return true;
			}
			item.DoExtraPickupStuff ();
			WardrobeItemDisplay display = new WardrobeItemDisplay (item, this);
			float itemWidth;
			float itemHeight;
			display.GetSize (out itemWidth, out itemHeight);
			if (this.itemWidth + itemWidth > itemMaxWidth) {
				return false;
			}
			storedItems.Add (item);
			UpdateItemList ();
			return true;
		}
		/// <summary>
		/// Unselects every item and returns the cursor to the start.
		/// </summary>
		public void ClearSelected(){
			foreach (WardrobeItemDisplay child in storedItemStack.Children) {
				if (child.IsSelected) {
					child.ToggleSelected ();
				}
			}
			SelectItemPosition (0);
		}
		/// <summary>
		/// Rebuilds the row from storedItems, re-summing itemWidth and marking each item with an
		/// InWardrobe save key. The save file is written here except on the Nook store. The cursor
		/// resets to 0 because old indices may no longer match the new row.
		/// </summary>
		void UpdateItemList(){
			storedItemStack.Children.Clear ();
			itemWidth = 0;
			foreach(WardrobeItem item in storedItems){
				WardrobeItemDisplay display = new WardrobeItemDisplay (item, this);
				float itemWidth;
				float itemHeight;
				display.GetSize (out itemWidth, out itemHeight);
				this.itemWidth += itemWidth;
				storedItemStack.Children.Add (display);
				PixSaveState.SetBool ("InWardrobe" + item.Name, true);
			}
			if (AppStore.StoreType != EAppStore.Nook) {
				PixSaveState.Save ();
			}
			SelectItemPosition (0);
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
			needItemUpdate = false;
		}
		/// <summary>
		/// Matches the selected items against the recipe list and reports the outcome with popups.
		/// </summary>
		void CombineItems(){
			int numSelected = 0;
			WardrobeItem selectedItem = null;
			int bestMatch = 0;
			WardrobeRecipe matchingRecipe = null;
			foreach (WardrobeItemDisplay child in storedItemStack.Children) {
				if (child.IsSelected) {
					selectedItem = child.Item;
					numSelected++;
				}
			}
			if (numSelected == 0) {
				(InGame.Instance as PopupGameState).ShowContinuePopup ("No items selected!");
				return;
			}
			// For each recipe, currentMatch counts the required names held by at least one
			// selected item. A recipe whose required items are all selected with nothing extra
			// wins at once; otherwise the recipe with the most matches is kept, and an earlier
			// recipe wins a tie.
			foreach (WardrobeRecipe recipe in WardrobeRecipe.Recipes) {
				int currentMatch = 0;
				foreach (string name in recipe.RequiredItems) {
					foreach (WardrobeItemDisplay child in storedItemStack.Children) {
						if (child.IsSelected) {
							if (child.Item.Name == name) {
								currentMatch++;
								break;
							}
						}
					}
				}
				// Example: selecting A, B and C against a recipe requiring A and B gives
				// currentMatch 2, which equals Count, but numSelected is 3. That recipe is only a
				// candidate, with bestMatch 2.
				if (currentMatch == recipe.RequiredItems.Count && numSelected == currentMatch) {
					bestMatch = currentMatch;
					matchingRecipe = recipe;
					break;
				}
				if (currentMatch > bestMatch) {
					bestMatch = currentMatch;
					matchingRecipe = recipe;
				}
			}
			bool isCostume = false;
			if (matchingRecipe != null) {
				if (bestMatch == matchingRecipe.RequiredItems.Count && numSelected == matchingRecipe.RequiredItems.Count) {
					// A recipe with a ProduceMessage only shows that message; it consumes and
					// produces nothing.
					if (matchingRecipe.ProduceMessage != null) {
						(InGame.Instance as PopupGameState).ShowContinuePopup (matchingRecipe.ProduceMessage);
					} else {
						List<WardrobeItem> itemsToBeRemoved = new List<WardrobeItem> ();
						// When UsedItems is present, a recipe can consume different items than it
						// requires. Each name is matched to the first display with that name
						// anywhere in the row, not only among the selected items.
						List<string> itemsNamesToBeRemoved = matchingRecipe.UsedItems;
						if (itemsNamesToBeRemoved == null)
							itemsNamesToBeRemoved = matchingRecipe.RequiredItems;
						foreach (string name in itemsNamesToBeRemoved) {
							foreach (WardrobeItemDisplay child in storedItemStack.Children) {
								if (child.Item.Name == name) {
									itemsToBeRemoved.Add (child.Item);
									break;
								}
							}
						}
						foreach (WardrobeItem item in itemsToBeRemoved) {
							storedItems.Remove (item);
							// The Removed key makes later AddItem calls for this item return true
							// without storing it, so a consumed item is not stored again.
							PixSaveState.SetBool ("Removed" + item.Name, true);
						}
						if (matchingRecipe.ProducedItem != null) {
							storedItems.Add (matchingRecipe.ProducedItem);
							PixSaveState.SetBool ("Created" + matchingRecipe.ProducedItem.Name, true);
							(InGame.Instance as PopupGameState).ShowContinuePopup ("Created " + matchingRecipe.ProducedItem.Name + "!");
						} else if (matchingRecipe.ProducedCostume != null) {
							(InGame.Instance as PopupGameState).ShowPopup (new NewCostumePopup (Costume.GetCostume (matchingRecipe.ProducedCostume)),
							                                              new DialogInput {
					ButtonName = "ContinueOrBack",
					Text = "Continue",
					CloseOnInput = true
					}
							);
							// CostumeChangeUI.UpdateCostumes checks this key to list the costume.
							// The achievement id drops spaces, so a costume named "A B" gives
							// "CostumeAB".
							PixSaveState.SetBool ("MadeCostume" + matchingRecipe.ProducedCostume, true);
							isCostume = true;
							if (AppStore.AchievementInterface != null) {
								AppStore.AchievementInterface.AwardAchievement ("Costume" + matchingRecipe.ProducedCostume.Replace (" ", ""));
							}
						}
						// On the Nook store, a save happens only when a costume was made; on other
						// stores, every successful combine saves.
						if (isCostume || AppStore.StoreType != EAppStore.Nook) {
							PixSaveState.Save ();
						}
						needItemUpdate = true;
					}
					return;
				}
				// Near-miss hints appear only for recipes that produce something and only with at
				// least two matching items. Extra items are reported before missing ones.
				if (matchingRecipe.ProducedCostume != null || matchingRecipe.ProducedItem != null) {
					if(bestMatch > 1){
						int numRemaining = matchingRecipe.RequiredItems.Count - bestMatch;
						int numExtra = numSelected - bestMatch;
						if (numExtra == 1) {
							(InGame.Instance as PopupGameState).ShowContinuePopup ("I'm on the right track, but there\nis something here I don't need.");
						} else if (numExtra > 1) {
							(InGame.Instance as PopupGameState).ShowContinuePopup ("I'm on the right track, but there\nare some things here I don't need.");
						} else if (numRemaining == 1) {
							(InGame.Instance as PopupGameState).ShowContinuePopup ("Almost! I'm just missing\none component!");
						} else {
							(InGame.Instance as PopupGameState).ShowContinuePopup ("Maybe, but I'll need some\nmore stuff...");
						}
						return;
					}
				}
			}
			// Fallback messages: a lone selected item asks what to combine it with, and anything
			// else is rejected.
			if (numSelected == 1) {
				(InGame.Instance as PopupGameState).ShowContinuePopup ("Combine " + selectedItem.Name + "\nwith what?");
				return;
			}
			(InGame.Instance as PopupGameState).ShowContinuePopup ("That doesn't make sense!");
		}
		/// <summary>
		/// Takes each selected item out of storage, clears its InWardrobe key and drops it at the
		/// player; a water pistol also sets Kid.PistolInWorld. The loop removes from storedItems
		/// while iterating the display children, which are a separate collection.
		/// </summary>
		void RemoveItems(){
			bool didRemove = false;
			foreach (WardrobeItemDisplay child in storedItemStack.Children) {
				if (child.IsSelected) {
					didRemove = true;
					storedItems.Remove (child.Item);
					PixSaveState.DeleteKey ("InWardrobe" + child.Item.Name);
					if (child.Item is WaterPistol) {
						Kid.PistolInWorld = true;
					}
					child.Item.Drop (InGame.Instance.Player, true);
				}
			}
			if (didRemove) {
				needItemUpdate = true;
			} else {
				(InGame.Instance as PopupGameState).ShowContinuePopup ("No items selected!");
			}
		}
		/// <summary>
		/// Closes the popup and resumes play without changing storage.
		/// </summary>
		void Exit ()
		{
			(InGame.Instance as PopupGameState).ClosePopup();
			PixGame.Instance.ResumeGame ();
		}
		/// <summary>
		/// Left and right move the cursor but stop at the ends, and the move sound plays even when
		/// the cursor does not move. Continue toggles selection of the item under the cursor. Input
		/// is ignored while the row is empty.
		/// </summary>
		public override void HandleInput (PixInputManager inputManager)
		{
			base.HandleInput (inputManager);
			if (storedItemStack.Children.Count > 0) {
				if (PixGame.InputManager.WasClicked ("MenuRight")) {
					if (selectedItemPos < storedItemStack.Children.Count - 1) {
						SelectItemPosition (selectedItemPos + 1);
					}
					PixGame.Instance.PlaySound ("MenuMove");
				}
				if (PixGame.InputManager.WasClicked ("MenuLeft")) {
					if (selectedItemPos > 0) {
						SelectItemPosition (selectedItemPos - 1);
					}
					PixGame.Instance.PlaySound ("MenuMove");
				}
				if (inputManager.WasClicked ("Continue")) {
					(storedItemStack.Children [selectedItemPos] as WardrobeItemDisplay).ToggleSelected ();
					PixGame.Instance.PlaySound ("MenuSelect");
				}
			}
		}
		/// <summary>
		/// Performs the rebuild that CombineItems or RemoveItems requested, after the base content
		/// is drawn.
		/// </summary>
		protected override void DrawContents ()
		{
			base.DrawContents ();
			if (needItemUpdate) {
				UpdateItemList ();
			}
		}
	}
	/// <summary>
	/// Popup body for a newly made costume: the first frame of its sprite sheet, a spacer one scale
	/// unit high, and a caption.
	/// </summary>
	public class NewCostumePopup : VerticalStack {
		public NewCostumePopup(Costume costume){
			PixImage costumeImage = PixGame.Instance.GetImage (costume.ImageName);
			ImageElement costumeElement = new ImageElement (costumeImage);
			costumeElement.HorizontalAlignment = EHorizontalAlignment.Center;
			costumeElement.SourceRectangle = PixAnimation.GetFrameRectangle (costumeImage, costumeImage.SpriteWidth, costumeImage.SpriteHeight, 0);
			Children.Add (costumeElement);
			Children.Add (new UIElement { Height = PixGame.PixelScale });
			Children.Add (new TextBlock("Created " + costume.Name + " costume!"));
		}
	}
	/// <summary>
	/// One wardrobe cell wrapping the item's image. The wrapper's background shows the cursor, and
	/// the inner image's background shows selection.
	/// </summary>
	public class WardrobeItemDisplay : UIElementWrapper {
		public WardrobeItem Item {
			get;
			private set;
		}
		WardrobeUI wardrobeUI;
		public bool IsSelected {
			get;
			set;
		}
		public WardrobeItemDisplay(WardrobeItem item, WardrobeUI wardrobeUI){
			Item = item;
			this.wardrobeUI = wardrobeUI;
			HorizontalAlignment = EHorizontalAlignment.Center;
			HorizontalPadding = PixGame.PixelScale / 2;
			VerticalAlignment = EVerticalAlignment.Bottom;
			// Uses the wardrobe-specific image when the item has one, and shows the whole image
			// unless the item defines a non-empty source rectangle.
			PixImage image = item.InWardrobeImage ?? item.Image;
			Microsoft.Xna.Framework.Rectangle rectangle = new Microsoft.Xna.Framework.Rectangle (0, 0, image.Width, image.Height);
			if (item.SrcRectangle != Microsoft.Xna.Framework.Rectangle.Empty) {
				rectangle = item.SrcRectangle;
			}
			Child = new ImageElement (image) {
				SourceRectangle = rectangle,
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Top
			};
		}
		/// <summary>
		/// A tap both toggles selection and moves the cursor to this cell, going through
		/// Wardrobe.WardrobeUI rather than the wardrobeUI field.
		/// </summary>
		public override bool HandleGesture (PixGesture gesture)
		{
			if (gesture.GestureType == EPixGestureType.Tap) {
				ToggleSelected();
				Wardrobe.WardrobeUI.SetSelectedChild(this);
				PixGame.Instance.PlaySound ("MenuSelect");
				return true;
			}
			return base.HandleGesture (gesture);
		}
		public void ToggleSelected(){
			IsSelected = !IsSelected;
			Child.BackgroundColor = IsSelected ? PixColor.Yellow : PixColor.Transparent;
		}
	}
	/// <summary>
	/// Picker that cycles through the unlocked costumes for either the player or Brother and
	/// applies the chosen one.
	/// </summary>
	public class CostumeChangeUI : Dock {
		ImageElement costumeImage;
		int currentPos;
		List<Costume> costumeList = new List<Costume>();
		TextBlock costumeText;
		/// <summary>
		/// Records which character the current list was built for; WearCostume uses it to decide
		/// who the wearer is.
		/// </summary>
		bool isForBrother = false;
		public CostumeChangeUI ()
		{
			VerticalStack mainStack = new VerticalStack ();
			mainStack.HorizontalAlignment = EHorizontalAlignment.Center;
			mainStack.VerticalAlignment = EVerticalAlignment.Center;
			Children.Add (mainStack);

			HorizontalStack horizStack = new HorizontalStack ();
			horizStack.HorizontalAlignment = EHorizontalAlignment.Center;
			mainStack.Children.Add (horizStack);
			horizStack.Children.Add (new ArrowTouchButton ("MenuLeft"){
				Child = new ImageElement{
					Image = PixGame.Instance.GetImage ("ArrowLeft"),
					Scale = ScalableUI.Scale,
					HorizontalAlignment = EHorizontalAlignment.Center,
					VerticalAlignment = EVerticalAlignment.Center,
					HorizontalPadding = horizontalPadding,
				},
				VerticalAlignment = EVerticalAlignment.Bottom
		
			});
			NinePatch backgroundImage = new NinePatch (PixGame.Instance.GetImage ("WardrobeOutline"));
			backgroundImage.HorizontalAlignment = EHorizontalAlignment.Center;
			backgroundImage.Height = PixGame.PixelScale * 30;
			backgroundImage.Width = PixGame.PixelScale * 28;
			backgroundImage.VerticalAlignment = EVerticalAlignment.Center;
			backgroundImage.HorizontalPadding = PixGame.PixelScale * 2;
			horizStack.Children.Add (backgroundImage);
			horizStack.Children.Add (new ArrowTouchButton ("MenuRight"){
				Child = new ImageElement{
					Image = PixGame.Instance.GetImage ("ArrowRight"),
					Scale = ScalableUI.Scale,
					HorizontalAlignment = EHorizontalAlignment.Center,
					VerticalAlignment = EVerticalAlignment.Center,
					HorizontalPadding = horizontalPadding,
				},
				VerticalAlignment = EVerticalAlignment.Bottom
			});

			costumeImage  = new ImageElement ();
			costumeImage.Scale = 2;
			costumeImage.HorizontalPadding = 2 * PixGame.PixelScale;
			costumeImage.VerticalPadding = PixGame.PixelScale;
			costumeImage.HorizontalAlignment = EHorizontalAlignment.Center;
			costumeImage.VerticalAlignment = EVerticalAlignment.Top;
			backgroundImage.Child = costumeImage;

			costumeText = new TextBlock ();
			costumeText.HorizontalAlignment = EHorizontalAlignment.Center;
			costumeText.VerticalPadding = PixGame.PixelScale;
			mainStack.Children.Add( costumeText);
			mainStack.Children.Add (new DialogButton ("Continue", "Wear Costume"){
				HorizontalAlignment = EHorizontalAlignment.Center
			});

		}
		/// <summary>
		/// Rebuilds the list for one character. Base outfits are always included, and other
		/// costumes appear only after CombineItems has saved their MadeCostume key.
		/// SelectCostume(0) indexes the list, so at least one costume must pass the filter.
		/// </summary>
		public void UpdateCostumes (bool isForBrother)
		{
			this.isForBrother = isForBrother;
			costumeList.Clear ();
			foreach (Costume costume in Costume.Costumes) {
				if (costume.IsForBrother == isForBrother) {
					if (costume.Name == "Girl" || costume.Name == "Brother" || PixSaveState.HasKey ("MadeCostume" + costume.Name)) {
						costumeList.Add (costume);
					}
				}
			}
			SelectCostume (0);
		}

		/// <summary>
		/// Shows the first animation frame of the costume's sheet and labels the base outfits "No
		/// Costume".
		/// </summary>
		void SelectCostume (int pos)
		{
			currentPos = pos;
			Costume currentCostume = costumeList [currentPos];
			PixImage costumeImage = PixGame.Instance.GetImage (currentCostume.ImageName);
			this.costumeImage.Image = costumeImage;
			this.costumeImage.SourceRectangle = PixAnimation.GetFrameRectangle (costumeImage, costumeImage.SpriteWidth, costumeImage.SpriteHeight, 0);
			if (currentCostume.Name == "Girl" || currentCostume.Name == "Brother") {
				costumeText.Text = "No Costume";
			} else {
				costumeText.Text = currentCostume.Name;
			}
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;

		}
		void NextCostume(){
			SelectCostume ((currentPos + 1) % costumeList.Count);
		}
		/// <summary>
		/// PixUtil.Mod is used here because C#'s % keeps the sign: (0 - 1) % 3 is -1, which is not
		/// a valid index.
		/// </summary>
		void PreviousCostume(){
			SelectCostume (PixUtil.Mod(currentPos - 1, costumeList.Count));
		}
		/// <summary>
		/// actor1 is the character wearing the costume and actor2 is the other one. When Brother is
		/// dressed, he is stopped and placed in the player's room, ten scale units right of the
		/// player and standing on the floor midline.
		/// </summary>
		public void WearCostume(){
			Costume costume = costumeList [currentPos];
			costume.PutOn ();
			MovingActor actor1;
			MovingActor actor2;
			if (isForBrother) {
				actor1 = Brother.Instance;
				actor2 = InGame.Instance.Player;
				Brother.Instance.Stop ();
				Brother.Instance.Room = InGame.Instance.Player.Room;
				Brother.Instance.X = InGame.Instance.Player.BoundingBox.Right + PixGame.PixelScale * 10;
				Brother.Instance.Y = Brother.Instance.Room.FloorMid - Brother.Instance.Height;
			} else {
				actor1 = InGame.Instance.Player;
				actor2 = Brother.Instance;
				InGame.Instance.Player.Y = InGame.Instance.Player.Room.FloorMid - InGame.Instance.Player.Height;
			}
			// A costume's conversation plays only once, guarded by its Conversation save key.
			// Lines alternate speakers starting with the wearer, so three lines go wearer, other,
			// wearer.
			if (costume.Conversation != null) {
				if (!PixSaveState.HasKey ("Conversation" + costume.Name)) {
					InGame.Instance.Player.Animation.PlaySequence ("WalkRight");
					if (costume.IsForBrother) {
						InGame.Instance.Player.Freeze ();
						((BehavingActor)Brother.Instance).Behavior = EActorBehavior.Stand;
					}
					ScriptedSequence seq = new ScriptedSequence ();
					seq.RemoveFromSceneOnFinish = true;
					MovingActor speaker = actor1;
					List<SequenceStep> steps = new List<SequenceStep>();
					for (int i = 0; i < costume.Conversation.Length; i++) {
						// tmp holds this iteration's speaker. speaker itself is reassigned after
						// each step, so capturing it directly would give every step its final
						// value.
						MovingActor tmp = speaker;
						string text = costume.Conversation [i];
						steps.Add (new SequenceStep {
							StartAction = () => {
								tmp.SayText(text);
								tmp.SwitchPose();
							},
							FinishCheck = (s) => {
								return !tmp.Speaking;
							}
						});
						speaker = speaker == actor1 ? actor2 : actor1;
					}
					// The final step releases the player and lets Brother wander again.
					steps.Add(new SequenceStep{ StartAction = () => {
						InGame.Instance.Player.Unfreeze();
						Brother.Instance.StartWander();
					}});
					seq.Steps = steps;
					InGame.Instance.Scene.AddObject (seq);
					seq.Start ();
					PixSaveState.SetBool ("Conversation"+costume.Name, true);
				}
			}
			if (AppStore.StoreType != EAppStore.Nook) {
				PixSaveState.Save ();
			}
			PixGame.Instance.ResumeGame ();
			(InGame.Instance as PopupGameState).ClosePopup();
		}
		/// <summary>
		/// Left and right wrap through the list. Continue wears the costume on screen, and MenuBack
		/// closes without changing anything.
		/// </summary>
		public override void HandleInput (PixInputManager inputManager)
		{
			base.HandleInput (inputManager);
			if (PixGame.InputManager.WasClicked ("MenuRight")) {
				NextCostume();
				PixGame.Instance.PlaySound ("MenuMove");
			}
			if (PixGame.InputManager.WasClicked ("MenuLeft")) {
				PreviousCostume();
				PixGame.Instance.PlaySound ("MenuMove");
			}
			if(PixGame.InputManager.WasClicked("Continue")){
				WearCostume();
			}
			if (PixGame.InputManager.WasClicked ("MenuBack")) {
				PixGame.Instance.ResumeGame ();
				(InGame.Instance as PopupGameState).ClosePopup();
			}
		}
	}
}
