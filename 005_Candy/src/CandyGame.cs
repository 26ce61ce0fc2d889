using AdventureLib;
using PixelEngine;
using System.IO;

namespace Candy
{
	public class CandyGame : AdventureGame
	{
		public static new CandyGame Instance
		{
			get { return PixGame.Instance as CandyGame; }
		}

		public CandyGame(int width, int height, bool supportsTouch, bool isTouchOnly)
			: base(width, height, supportsTouch, isTouchOnly)
		{
			PixGame.PixelScale = 7;

			AboutDialog.GameNameAndVersion = "Candy, Please!";
		}

		/// <summary>
		/// Loads both manifests (the second one, of images read pixel by pixel such as the
		/// pumpkin, with readable images required), the font, the sounds, the input and the states.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();

			DefaultFontPath = "Fonts";
			DefaultImagePath = "Textures";
			DefaultSoundPath = "Audio";
			RequireReadableImages = false;

			ImageManifest mainManifest = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
			LoadImageManifest(mainManifest);

			RequireReadableImages = true;
			DefaultImagePath = Path.Combine(DefaultImagePath, "Readable");
			ImageManifest readableManifest = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
			LoadImageManifest(readableManifest);

			AddScaledFont("MainFont", "04b25", 0.5f);
			DefaultFont = GetFont("MainFont");

			AddSound("Step");
			AddSound("OpenDoor");
			AddSound("Click");
			AddSound("Ladder");
			AddSound("DefaultItem");
			AddSound("Bounce");
			AddSound("MenuSelect");
			AddSound("MenuMove");
			AddSound("MenuBack");
			AddSound("Faucet");
			AddSound("GarageDoor");
			AddSound("TimerRing");
			AddSound("TimerRingHigh");
			AddSound("DoorUnlock");
			AddSound("LockedDoor");
			AddSound("Doorbell");
			AddSound("Monster");
			AddSound("Scream");
			AddSound("Bark");
			AddSound("Crow");

			ConfigureInput();
			// The voice recorder's two buttons, shown while the recorder is held.
			PixGame.InputManager.AddMapping("Record", new KeyMapping(PixInputKey.R));
			PixGame.InputManager.AddMapping("PlayRecording", new KeyMapping(PixInputKey.P));

			AddGameState("NostaticLogo", new NostaticLogoState("InGame", PixGame.PixelScale));
			AddGameState("InGame", new InGame());
			// Progress is saved (wardrobe, costumes, visits), so a restart wipes it.
			PauseMenuState pauseMenu = new PauseMenuState(null, true);
			pauseMenu.HowToPlayIntroText = "It's Halloween! Make costumes for you and\nyour brother, and go get lots of candy.";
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
	}
}
