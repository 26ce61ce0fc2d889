using System;
using System.Collections.Generic;
using PixelEngine;

namespace AdventureLib
{
	public partial class PauseMenuState
	{
		/// <summary>
		/// Builds the menu: resume, the game's own items, how to play, restart, about, purchase
		/// (trial) or rate (full), and leaving the game for the collection's menu.
		/// </summary>
		public PauseMenuState (List<GameMenuItem> extraItems, bool canSave)
			: base (PixGame.Instance.GetImage ("PopupOutlineNinePatch"))
		{
			Instance = this;
			this.canSave = canSave;

			mainDock = new Dock ();
			Element = mainDock;

			List<GameMenuItem> items = new List<GameMenuItem> ();
			items.Add (new GameMenuItem () { Name = "Resume", SelectAction = Close });
			if (extraItems != null) {
				items.AddRange (extraItems);
			}
			items.Add (new GameMenuItem () { Name = "How to Play", SelectAction = ShowHowToPlay });
			items.Add (new GameMenuItem () { Name = "Restart", SelectAction = RestartGame });
			items.Add (new GameMenuItem () { Name = "About", SelectAction = ShowAbout });
			items.Add (purchaseMenuItem = new GameMenuItem () { Name = "Purchase Full Game", SelectAction = PixGame.Instance.PurchaseGame });
			items.Add (rateGameItem = new GameMenuItem () { Name = "Rate Game", SelectAction = RateGame });
			items.Add (new GameMenuItem () { Name = "Main Menu", SelectAction = ExitGame });

			pauseMenu = new GameMenu (items, Close);
			mainDock.Children.Add (pauseMenu);
		}

		void RateGame ()
		{
			AppStore.OpenStorePage (AppStore.AppID);
		}

		/// <summary>
		/// Leaves the game: the host loads the scene it came from.
		/// </summary>
		void ExitGame ()
		{
			Close ();
			UnityHost.Exit ();
		}
	}
}
