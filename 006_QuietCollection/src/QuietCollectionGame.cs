/*
 * Game root that sets the pixel scale and loads images, fonts, button nine-patches, sounds and
 * input mappings. It then registers the logo and main-menu states and picks the one to start with.
 * PlayedIntro is static, so it outlives a single game instance: the logo runs only on the first
 * load in the process, and later loads go straight to the main menu.
 */
using PixelEngine;
using System.IO;
using System.Text;

namespace QuietCollection
{
    public class QuietCollectionGame : PixGame2D
    {
        private static bool PlayedIntro = false;

        public QuietCollectionGame(int screenWidth, int screenHeight) :
            base(screenWidth, screenHeight)
        {
            // This scale is static and global. With 7, ImageMenuButton's horizontal padding of
            // PixelScale * 2 comes to 14.
            PixGame.PixelScale = 7;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Load the image manifest
            ImageManifest imageManifest = DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest;
            LoadImageManifest(imageManifest);

            AddScaledFont("MainFont", "04b25", 0.5f);
            AddScaledFont("SmallFont", "04b25", 0.3f);
            DefaultFont = GetFont("MainFont");

            PixUI.DefaultPressedNinePatch = GameMenuButton.PressedNinePatch = GetImage("ButtonPressed");
            PixUI.DefaultUnpressedNinePatch = GameMenuButton.UnpressedNinePatch = GetImage("ButtonUnpressed");

            // Get the height of the main font
            float width, height;
            // "Yy" has both tall and descending letters, so height spans a full text line. For
            // example, a height of 20 gives default paddings of 10 horizontally and 8 vertically.
            this.DefaultFont.MeasureString(new StringBuilder("Yy"), out width, out height);
            // Set the default size of text touch buttons
            TextTouchButton.DefaultTextHorizontalPadding = height * 0.5f;
            TextTouchButton.DefaultTextVerticalPadding = height * 0.4f;

            PixGame.InputManager.AddDefaultMappings();

            AddSound("Static");
            AddSound("GlassBreak");
            AddSound("MenuSelect");
            AddSound("MenuMove");
            AddSound("MenuBack");

            AddGameState("BrarafenLogo", new BrarafenLogoState("MainMenu", PixelScale));
            AddGameState("MainMenu", new MainMenu());
            
            if(PlayedIntro)
            {
                SetGameState("MainMenu");
            }
            else
            {
                PlayedIntro = true;
                SetGameState("BrarafenLogo");
            }
        }
    }
}
