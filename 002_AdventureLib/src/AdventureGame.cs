#region Using directives
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
#endregion

namespace AdventureLib
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class AdventureGame : PixGame2D
	{
		/// <summary>The default saturation of the bloom image.</summary>
		public const float DefaultBloomSaturation = 1.25f;
		/// <summary>The saturation of the base image.</summary>
		public const float DefaultBaseSaturation = 1.0f;
		/// <summary>The threshold for the bloom.</summary>
		public const float DefaultBloomThreshold = 0.7f;
		/// <summary>The amount to blur the bloom.</summary>
		public const float DefaultBloomBlur = 3;

		bool pauseNextFrame = false;
		
		/// <summary>
		/// Gets the AdventureGame that is runing.  This is cast from PixGame.Instance.
		/// </summary>
		/// <value>The instance.</value>
		public new static AdventureGame Instance
		{
			// Null when the running game is not an AdventureGame.
			get { return PixGame.Instance as AdventureGame; }
		}

		private bool mShowLogo;
		/// <summary>
		/// Shows the XNA logo when the game loads.  Default is true.
		/// </summary>
		/// <value><c>true</c> if show logo; otherwise, <c>false</c>.</value>
		public bool ShowLogo
		{
			get { return mShowLogo; }
			set { mShowLogo = value; }
		}

		private bool mBloomEnabled;
		/// <summary>
		/// Gets or sets a value indicating whether the bloom post-processing effect is enabled.  This must
		/// be set during GameState.Initialize.
		/// </summary>
		/// <value><c>true</c> if bloom is enabled; otherwise, <c>false</c>.</value>
		public bool BloomEnabled
		{
			get { return mBloomEnabled; }
			set { mBloomEnabled = value; }
		}

		private string mHiDefContentDirectory;
		/// <summary>The content directory (for the Content Manager) for HiDef content.</summary>
		/// <value>The hi def content directory.</value>
		public string HiDefContentDirectory
		{
			get { return mHiDefContentDirectory; }
			set { mHiDefContentDirectory = value; }
		}

        /// <summary>
        /// True if a purchase of the game was requested.
        /// </summary>
		bool purchaseRequested = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdventureGame"/> class.
        /// </summary>
		public AdventureGame(
			int screenWidth, 
			int screenHeight,
			bool supportsTouch,
			bool isTouchOnly) : base(screenWidth, screenHeight)
		{
			ShowLogo = true;
			
			// Static settings, so they apply to every dialog and every input check once the game
			// is constructed.
			AboutDialog.NinePatchImage = "PopupOutlineNinePatch";
			
			PixGame.SupportsTouch = supportsTouch;
			PixGame.IsTouchOnly = isTouchOnly;
			
			HiDefContentDirectory = "HiDefContent";
		}
		
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        public override void LoadContent()
        {
			base.LoadContent();
        }
		
		/// <summary>
		/// Sets up default button and key bindings.
		/// </summary>
		protected void ConfigureInput()
		{
			// Defaults go in first. The bindings below add to them under their own names.
			PixGame.InputManager.AddDefaultMappings();
			
			#region Buttons
			PixGame.InputManager.AddMapping("Interact", new ButtonMapping(Buttons.A)); //X
			PixGame.InputManager.AddMapping("Item", new ButtonMapping(Buttons.X));     //Z
            // Start is bound to both ShowPauseMenu and PauseGame, and Y is bound to three actions.
            // Each state reads only the names it handles, so one button can serve several screens.
            PixGame.InputManager.AddMapping("ShowPauseMenu", new ButtonMapping(Buttons.Start, Buttons.Back));
			PixGame.InputManager.AddMapping("PauseGame", new ButtonMapping(Buttons.Start));
            PixGame.InputManager.AddMapping("PurchaseGame", new ButtonMapping(Buttons.Y));
            PixGame.InputManager.AddMapping("VisitWebsite", new ButtonMapping(Buttons.Y));
            PixGame.InputManager.AddMapping("MoreGames", new ButtonMapping(Buttons.Y));
			#endregion
			
			#region Keys
			PixGame.InputManager.AddMapping("Left", new KeyMapping(PixInputKey.Left));
			PixGame.InputManager.AddMapping("Right", new KeyMapping(PixInputKey.Right));
			PixGame.InputManager.AddMapping("Up", new KeyMapping(PixInputKey.Up));
			PixGame.InputManager.AddMapping("Down", new KeyMapping(PixInputKey.Down));
			
			PixGame.InputManager.AddMapping("Interact", new KeyMapping(PixInputKey.X));
			PixGame.InputManager.AddMapping("Item", new KeyMapping(PixInputKey.Z));
			
			// Tab and Escape likewise drive both PauseGame and ShowPauseMenu. Home only opens the
			// menu.
			PixGame.InputManager.AddMapping("PauseGame", new KeyMapping(PixInputKey.Tab, PixInputKey.Escape));
			PixGame.InputManager.AddMapping("ShowPauseMenu", new KeyMapping(PixInputKey.Tab, PixInputKey.Escape, PixInputKey.Home));
			#endregion
			
			// set the button images to the global variables in PixUI.  objects can change this themselves.
			PixUI.DefaultPressedNinePatch = GameMenuButton.PressedNinePatch = GetImage("ButtonPressed");
			// Assigned after the preceding line sets the pressed look, so both looks come from the
			// same image set. Individual objects may still override them.
			PixUI.DefaultUnpressedNinePatch = GameMenuButton.UnpressedNinePatch = GetImage("ButtonUnpressed");
			
			// some stuff to set up the text touch button.  text looks bad if not rendered at the right scale, so
			// if I can, I want text buttons to use a padding that ensures text is always rendered at the right scale.
			// be aware, too, that text is always positioned at integer values.
			
			float width, height;
			// "Yy" covers both a capital's height and a descender, so the padding comes from the
			// full line height.
			DefaultFont.MeasureString(new StringBuilder("Yy"), out width, out height); // use a string with max height
			// Padding scales with font height. For a height of 20, the horizontal padding is 10
			// and the vertical padding is 8.
			TextTouchButton.DefaultTextHorizontalPadding = height * 0.5f;
			TextTouchButton.DefaultTextVerticalPadding = height * 0.4f; // slighty smaller since it's top aligned.
		}
		
		/// <summary>
		/// Pushes a new PauseMenuState on top of the current game state.
		/// </summary>
		public void ShowPauseMenu()
		{
			// Clears pending presses so the press that opened the menu is not read again by the
			// pause menu.
			PixGame.InputManager.ClearPressed();
			PixGame.Instance.PushGameState("PauseMenu", false);
		}
		
		public void ShowMoreGames()
		{
			PixGame.Instance.ShowCompanyInStore();
		}
		
		public override void LostControl()
		{
			// The pause menu is only pushed over gameplay states, so losing focus while a menu is
			// already showing does not stack another one.
			if (CurrentGameState is AdventureGameState)
				ShowPauseMenu();
			base.LostControl ();
		}
		
		public override void PurchaseGame()
		{
			// Set before the base call, so the flag is already true if GamePurchased runs during
			// that call.
			purchaseRequested = true;
				base.PurchaseGame ();
		}
		
		public override void GamePurchased()
		{
			base.GamePurchased();
			
			(GetGameState("PauseMenu") as PauseMenuState).GamePurchased(purchaseRequested);
			purchaseRequested = false;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			
            // to pause from the game
            if (pauseNextFrame)
            {
                PauseGame();
                pauseNextFrame = false;
            }
            
			if (InputManager.WasClicked("Pause"))
			{
                if (Paused)
                {
                    ResumeGame();
                }
                else
                {
                    PauseGame();
                }
			}
			else if (InputManager.WasClicked("AdvanceFrame")) // advance a frame while paused
			{
				ResumeGame();
				// Set after resuming so that one full frame runs before the check above pauses
				// again on the next Update. That check runs before input is read, so a
				// frame-advance press always gets exactly one unpaused frame.
				pauseNextFrame = true;
			}
			
		}

		public override void Draw()
		{
			base.Draw();
		}
	}
}
