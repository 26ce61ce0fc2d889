/*
 * Runs the pause menu as a popup game state that pauses the game while shown and resumes it when
 * stopped. The menu offers restarting with confirmation, a how-to-play dialog adapted to the input
 * device, and an about dialog. Trial mode decides whether the purchase item or the rate-game item
 * is visible. GamePurchased re-applies that choice and can show a thank-you popup. The single
 * instance is exposed through Instance, whose setter is private to this class.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
	public partial class PauseMenuState : PopupGameState
	{
		static PauseMenuState instance;
		public static PauseMenuState Instance {
			get {
				return instance;
			}
			private set {
				instance = value;
			}
		}

		Dock mainDock;

		GameMenu pauseMenu;
		GameMenuItem purchaseMenuItem, rateGameItem;
		bool canSave;

		string howToPlayIntroText;
		public string HowToPlayIntroText {
			get {
				return howToPlayIntroText;
			}

			set {
				howToPlayIntroText = value;
			}
		}

		public PauseMenuState () : this (null, false)
		{
		}

		public override void Start ()
		{
			base.Start ();

			// Visibility is re-checked on each opening, because trial status can change between
			// pauses.
			UpdateTrialSensitiveUI ();

			// Index 0 is selected again, since a hidden item might otherwise stay selected.
			pauseMenu.SelectIndex (0, false);

			PixGame.Instance.PauseGame ();
		}

		public override void Stop ()
		{
			base.Stop ();

			// Clearing pressed inputs keeps the button that closed the menu from also acting in
			// the resumed game.
			PixGame.InputManager.ClearPressed ();
			PixGame.Instance.ResumeGame ();
		}

		void Close ()
		{
			PixGame.InputManager.ClearPressed ();
			PixGame.Instance.PopGameState ();
		}

		public void UpdateTrialSensitiveUI() {

			if (purchaseMenuItem != null) {
				// The purchase item is shown only in trial mode, and the rate item only outside
				// it. The null checks allow either item to be absent.
				purchaseMenuItem.UIElement.Visible = PixGame.Instance.IsTrialMode;
			}

			if (rateGameItem != null) {
				rateGameItem.UIElement.Visible = !PixGame.Instance.IsTrialMode;
			}
		}

		public void GamePurchased (bool showPopup)
		{
			UpdateTrialSensitiveUI ();
			pauseMenu.SelectIndex (0, false);

			if (showPopup) {
				// Any open popup is closed first, so the thank-you message replaces it rather than
				// stacking on it.
				ClosePopup ();
				ShowPopup ("Thank you for your purchase!\n\nBrarafen Software is a small, independent\ngame developer and every purchase is very\nmuch appreciated.",
					new DialogInput[] { new DialogInput () { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true } });
			}

			// Hiding and showing menu items changes sizes, so a new layout pass is requested.
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		void RestartGame ()
		{
			string upgradeString = "Are you sure you want to restart?";
			// The overwrite warning is added only when saving is enabled, because otherwise no
			// progress is stored.
			if (canSave) {
				upgradeString = "This will overwrite your current progress.\n" + upgradeString;
			}

			ShowPopup (upgradeString,
				new DialogInput[] { new DialogInput () { Text = "No", ButtonName = "ContinueOrBack", CloseOnInput = true }, new DialogInput () { Text = "Yes, Restart", ButtonName = "PurchaseGame", Action = ActuallyRestart } });
		}

		void ActuallyRestart ()
		{
			// The menu state is popped before the game state changes. When saving is enabled, all
			// saves are deleted and the emptied state is written before play restarts in "InGame".
			Close ();

			if (canSave) {
				PixSaveState.DeleteAll ();
				PixSaveState.Save ();
			}

			PixGame.Instance.SetGameState ("InGame");
		}

		void ShowHowToPlay ()
		{
			// Touch-only devices get plain text. Other devices get a layout showing either
			// controller button images or keyboard key labels for Interact and Item.
			if (PixGame.IsTouchOnly) {
				ShowPopup (HowToPlayIntroText + "\n\n- Hold the arrow buttons to move.\n- Use \"Interact\" to open doors, containers, etc.\n- Use \"Item\" to pick up objects, drop them or\n   use the object you are carrying.\n\nThat's it! Experiment and have fun!",
					new DialogInput[] { new DialogInput () { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true } });
			} else {
				VerticalStack content = new VerticalStack ();
				content.Children.Add (new TextBlock (HowToPlayIntroText));
				// An empty element of three scaled pixels acts as vertical spacing between text
				// lines.
				content.Children.Add (new UIElement () { Height = PixGame.PixelScale * 3 });

				if (PixGame.SupportsTouch) {
					content.Children.Add (new TextBlock ("Move with the touch screen or Left Stick."));
				} else {
					content.Children.Add (new TextBlock ("Use the directional controls to move left and right."));
				}

				content.Children.Add (new UIElement () { Height = PixGame.PixelScale * 3 });

				HorizontalStack useDoorsHorizontal = new HorizontalStack ();

				if (PixGame.InputManager.UseControllerAsPrimaryInput ()) {
					useDoorsHorizontal.Children.Add (new ImageElement (PixGame.InputManager.GetInputImage ("Interact")) { VerticalAlignment = EVerticalAlignment.Bottom, HorizontalPadding = PixGame.PixelScale * 2 });
				} else {
					useDoorsHorizontal.Children.Add (new TextBlock ("[x]") { TextColor = PixColor.Orange, VerticalAlignment = EVerticalAlignment.Bottom, HorizontalPadding = PixGame.PixelScale * 2 });
				}

				useDoorsHorizontal.Children.Add (new TextBlock ("Open doors, containers, etc.") { VerticalAlignment = EVerticalAlignment.Bottom });

				content.Children.Add (useDoorsHorizontal);

				HorizontalStack pickupHorizontal = new HorizontalStack ();
				pickupHorizontal.VerticalPadding = PixGame.PixelScale * 3;

				if (PixGame.InputManager.UseControllerAsPrimaryInput ()) {
					pickupHorizontal.Children.Add (new ImageElement (PixGame.InputManager.GetInputImage ("Item")) { VerticalAlignment = EVerticalAlignment.Bottom, HorizontalPadding = PixGame.PixelScale * 2 });
				} else {
					pickupHorizontal.Children.Add (new TextBlock ("[z]") { TextColor = PixColor.Orange, VerticalAlignment = EVerticalAlignment.Bottom, HorizontalPadding = PixGame.PixelScale * 2 });
				}

				pickupHorizontal.Children.Add (new TextBlock ("Pick up objects, drop them or\nuse the object you are carrying.") { VerticalAlignment = EVerticalAlignment.Bottom });

				content.Children.Add (pickupHorizontal);

				content.Children.Add (new TextBlock ("That's it! Experiment and have fun!"));

				ShowPopup (content,
					new DialogInput[] { new DialogInput () { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true } });
			}
		}

		void ShowAbout ()
		{
			AboutDialog popup = new AboutDialog ();

			// The dialog's close action is set to ClosePopup, so closing it returns to the pause
			// menu.
			popup.CloseAction = ClosePopup;
			ShowPopup (popup);
		}


	}
}
