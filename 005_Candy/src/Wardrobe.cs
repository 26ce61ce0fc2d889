/*
 * Stores items and changes costumes through popups, and lets the player carve the pumpkin. Opening
 * the wardrobe pauses the game and offers a menu that leads to the shared item UI or to the
 * costume UI for either character. Dropping a wardrobe item on it moves the item into that shared
 * UI. The carving UI moves a cursor over the pumpkin's overlay image and marks the pixel under it
 * as carved. On close it clears the pressed input and resumes the game.
 */
using AdventureLib;
using PixelEngine;

namespace Candy
{
	/// <summary>
	/// The wardrobe in the girl's room: items put in it are kept there and combined into new
	/// items or costumes; it is also where the two of them change costumes.
	/// </summary>
	public class Wardrobe : InteractableEntity
	{
		/// <summary>
		/// Static and reassigned by every Wardrobe constructor, so the property exposes the UI of
		/// the most recently built wardrobe.
		/// </summary>
		static WardrobeUI wardrobeUI;
		public static WardrobeUI WardrobeUI
		{
			get { return wardrobeUI; }
		}

		CostumeChangeUI costumeUI;

		public Wardrobe()
			: base("Wardrobe")
		{
			Name = "Wardrobe";
			ActionString = "Open Wardrobe";
			Depth = 0.5f;
			wardrobeUI = new WardrobeUI();
			costumeUI = new CostumeChangeUI();
		}

		public override void Interact(RoomObject entity)
		{
			if (!(entity is AdventurePlayer))
				return;

			// The game stays paused while the menu is open. Only Close resumes it directly; the
			// other choices move on to further popups.
			PixGame.Instance.PauseGame();
			InGame.Instance.ShowPopup("What should I do?",
				new DialogInput() { Text = "Items", ButtonName = "Continue", CloseOnInput = true, Action = () => { wardrobeUI.ClearSelected(); InGame.Instance.ShowPopup(wardrobeUI); } },
				new DialogInput() { Text = "My Costume", ButtonName = "Item", CloseOnInput = true, Action = () => ShowCostumes(false) },
				new DialogInput() { Text = "Brother's Costume", ButtonName = "VisitWebsite", CloseOnInput = true, Action = () => ShowCostumes(true) },
				new DialogInput() { Text = "Close", ButtonName = "MenuBack", CloseOnInput = true, Action = PixGame.Instance.ResumeGame });
		}

		void ShowCostumes(bool isForBrother)
		{
			// The list is rebuilt on each opening for whichever character was picked.
			costumeUI.UpdateCostumes(isForBrother);
			InGame.Instance.ShowPopup(costumeUI);
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			// Only wardrobe items are accepted, so the cast in ItemInteract yields a non-null
			// item.
			return item is WardrobeItem;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.ShortName + " in Wardrobe";
		}

		public override void ItemInteract(InventoryItem item)
		{
			// AddItem returns false when the wardrobe is full; the player then keeps holding the
			// item.
			if (wardrobeUI.AddItem(item as WardrobeItem))
			{
				InGame.Instance.Player.Item = null;
				PlaySound("DefaultItem");
				if (item is VoiceRecorder)
				{
					// Stashing the voice recorder also hides its recording controls.
					InGame.Instance.HideRecordUI();
				}
			}
			else
			{
				InGame.Instance.Player.SayText("It won't fit!\nThe wardrobe is too full.");
			}
		}
	}

	/// <summary>
	/// Carving the pumpkin: a cursor over the pumpkin's carvable pixels; each one carved lets the
	/// light inside shine through.
	/// </summary>
	public class PumpkinCarvingUI : VerticalStack
	{
		/// <summary>
		/// Cursor position in overlay pixels. It starts at 0,0 and HandleInput keeps it within 0 to
		/// Width-1 and 0 to Height-1.
		/// </summary>
		int cursorX, cursorY;
		TextBlock carveText;

		/// <summary>
		/// Counts only pixels that actually changed, not every carve press.
		/// </summary>
		public int NumCarvedPixels { get; private set; }

		public PumpkinCarvingUI()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;
			Children.Add(new TextBlock("Carve the Pumpkin") { HorizontalAlignment = EHorizontalAlignment.Center });
			Children.Add(new ImageElement(Pumpkin.Instance.Image) { Scale = 2, HorizontalAlignment = EHorizontalAlignment.Center, VerticalPadding = PixGame.PixelScale * 2 });
			carveText = new TextBlock() { HorizontalAlignment = EHorizontalAlignment.Center };
			Children.Add(carveText);
			HorizontalStack buttons = new HorizontalStack() { HorizontalAlignment = EHorizontalAlignment.Center };
			buttons.Children.Add(new DialogButton("Continue", "Carve") { HorizontalPadding = PixGame.PixelScale });
			buttons.Children.Add(new DialogButton("MenuBack", "Done") { HorizontalPadding = PixGame.PixelScale });
			Children.Add(buttons);
			UpdateText();
		}

		void UpdateText()
		{
			carveText.Text = "Knife at " + cursorX + ", " + cursorY + " - " + NumCarvedPixels + " carved";
		}

		/// <summary>Carvable pixels are the overlay's faint ones; carved ones are opaque.</summary>
		void Carve()
		{
			PixImage overlay = Pumpkin.Instance.OverlayImage;
			PixColor[] data = overlay.GetData();
			// Row-major index: with an overlay 16 wide, the cursor at 3,2 gives 3 + 2*16 = 35.
			int i = cursorX + cursorY * overlay.Width;
			// A fully transparent pixel lies outside the carvable area, and a carved pixel is
			// already opaque white. A pixel is therefore counted at most once.
			if (data[i].A > 0 && data[i].A < 255)
			{
				data[i] = PixColor.White;
				NumCarvedPixels++;
				PixGame.Instance.PlaySound("Click");
			}
			UpdateText();
		}

		void Close()
		{
			// The key that closes it must not also open the pause menu.
			PixGame.InputManager.ClearPressed();
			// Resumes the game paused when carving began, then closes the popup.
			PixGame.Instance.ResumeGame();
			InGame.Instance.ClosePopup();
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			base.HandleInput(inputManager);
			PixImage overlay = Pumpkin.Instance.OverlayImage;
			// The old position is kept so the move sound plays only on real movement. Pressing
			// left at X 0 stays silent.
			int oldX = cursorX, oldY = cursorY;
			if (inputManager.WasClicked("MenuLeft") && cursorX > 0)
				cursorX--;
			if (inputManager.WasClicked("MenuRight") && cursorX < overlay.Width - 1)
				cursorX++;
			if (inputManager.WasClicked("MenuUp") && cursorY > 0)
				cursorY--;
			if (inputManager.WasClicked("MenuDown") && cursorY < overlay.Height - 1)
				cursorY++;
			if (oldX != cursorX || oldY != cursorY)
			{
				PixGame.Instance.PlaySound("MenuMove");
				UpdateText();
			}
			// Carve and Close are checked independently, so both can happen on the same frame.
			if (inputManager.WasClicked("Continue"))
				Carve();
			if (inputManager.WasClicked("MenuBack"))
				Close();
		}
	}
}
