using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;
using System.IO;

namespace AloneXmas
{
	public class AloneXmasGame : AdventureGame
	{
		public static new AloneXmasGame Instance
		{
			get { return PixGame.Instance as AloneXmasGame; }
		}

		public AloneXmasGame (int width, int height, bool supportsTouch, bool isTouchOnly)
			: base(width, height, supportsTouch, isTouchOnly)
		{
			// Every scaled distance and speed in the game is a multiple of this value.
			PixGame.PixelScale = 7;

			AboutDialog.GameNameAndVersion = "Quiet Christmas v1.8";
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

			// The paths must be set before anything is loaded, because later loads resolve against
			// them.
			DefaultFontPath = "Fonts";
			DefaultImagePath = "Textures";
			RequireReadableImages = false;

			DefaultImagePath = "Textures";

			
			DefaultSoundPath = "Audio";

            // The main manifest is loaded while RequireReadableImages is false.
            ImageManifest mainManifest = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
            LoadImageManifest(mainManifest);

			// The second manifest comes from the Readable subfolder with readable images required.
			// Reversing the order would load the main images with the wrong flag and path.
			RequireReadableImages = true;
			DefaultImagePath = Path.Combine(DefaultImagePath, "Readable");

			// A game can load multiple manifests. 
            ImageManifest readableManifest = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
            LoadImageManifest(readableManifest);

			// Registers a half-scale font under MainFont, which is then fetched back as the
			// default font.
			int fontIndex=AddScaledFont("MainFont", "04b25",0.5f);
			DefaultFont = GetFont("MainFont");

			// Sounds are played by these names elsewhere, so each name must match a file under
			// Audio.
			AddSound("Step");
			AddSound("OpenDoor");
			AddSound("Click");
			AddSound("Ladder");
			AddSound("DefaultItem");
			AddSound("Static");
			AddSound("Meow1");
			AddSound("Meow2");
			AddSound("XmasCarol");
			AddSound("MenuSelect");
			AddSound("MenuMove");
			AddSound("MenuBack");
			AddSound("Thump");
			AddSound("OpenWindow");
			AddSound("LadderExtend");
			AddSound("Faucet");
			AddSound("GarageDoor");
			AddSound("Spark");
			AddSound("TimerRing");
			AddSound("TimerRingHigh");
			AddSound("GlassBreak");
			AddSound("SantaHoHoHo");
			AddSound("SantaCollapse");
            AddSound("DogHowl");
            AddSound("SleighBells");
				
			// Input must be set up before the states that read it are added.
			ConfigureInput();

			// The logo state hands over to "InGame" by name, so that state's key must not change.
			AddGameState("NostaticLogo", new NostaticLogoState("InGame", PixGame.PixelScale));
			AddGameState("InGame", new InGame());
			PauseMenuState pauseMenu = new PauseMenuState(null, false);
			pauseMenu.HowToPlayIntroText = "It is so noisy! You need to quiet things down.";
			AddGameState("PauseMenu", pauseMenu);

			if (ShowLogo)
			{
				SetGameState("NostaticLogo");
			}
			else
			{
				SetGameState("InGame");
			}
		}

		public void StartGame()
		{

		}
	}
}
