using AdventureLib;
using PixelEngine;
using System.IO;

namespace Alone
{
	/// <summary>
	/// Quiet, Please!: the bus ride home, then the house, noisy until the girl quiets it and goes to
	/// bed.
	/// </summary>
	public class AloneGame : AdventureGame
	{
		public AloneGame(int width, int height, bool supportsTouch, bool isTouchOnly)
			: base(width, height, supportsTouch, isTouchOnly)
		{
			PixGame.PixelScale = 7;

			AboutDialog.GameNameAndVersion = "Quiet, Please!";
		}

		public override void LoadContent()
		{
			base.LoadContent();

			DefaultFontPath = "Fonts";
			DefaultImagePath = "Textures";
			DefaultSoundPath = "Audio";
			RequireReadableImages = false;

			ImageManifest mainManifest = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
			LoadImageManifest(mainManifest);

			AddScaledFont("MainFont", "04b25", 0.5f);
			DefaultFont = GetFont("MainFont");

			// Every name the game plays: the intro, the house, and the menus.
			AddSound("Bus");
			AddSound("BusStop");
			AddSound("OpenWindow");
			AddSound("Click");
			AddSound("Ladder");
			AddSound("LadderExtend");
			AddSound("DefaultItem");
			AddSound("Bounce");
			AddSound("Static");
			AddSound("TVNews");
			AddSound("TVSitcom");
			AddSound("TVAd");
			AddSound("Rhodes");
			AddSound("WashingMachine");
			AddSound("ClothesDryer");
			AddSound("TimerRing");
			AddSound("TimerRingHigh");
			AddSound("Step");
			AddSound("OpenDoor");
			AddSound("Meow1");
			AddSound("Meow2");
			AddSound("Mower");
			AddSound("Bark");
			AddSound("MenuSelect");
			AddSound("MenuMove");
			AddSound("MenuBack");

			ConfigureInput();

			// The house state comes first: the intro's speakers report their lines to it.
			AddGameState("InGame", new InGame());
			AddGameState("Intro", new IntroGameState());
			AddGameState("NostaticLogo", new NostaticLogoState("Intro", PixGame.PixelScale));
			PauseMenuState pauseMenu = new PauseMenuState(null, false);
			pauseMenu.HowToPlayIntroText = "It is so noisy! You need to quiet things down.";
			AddGameState("PauseMenu", pauseMenu);

			SetGameState(ShowLogo ? "NostaticLogo" : "Intro");
		}
	}
}
