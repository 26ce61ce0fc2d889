/*
 * Top-level game object that sets the global pixel scale, loads images, fonts and sounds,
 * registers every game state and picks the first one. LoadContent builds the main font through
 * AddScaledFont and adds input aliases for the arcade games. It then starts at the logo state or
 * at the intro scene, depending on ShowLogo. At run time it toggles pause on the Pause input,
 * saves when control is lost, and resets to the intro scene when the user signs out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class VacationGame : AdventureGame
    {
        public static bool UseTouchControls { get; private set; } = false;

        /// <summary>
        /// Cache of fonts keyed by pixel size, so scaled fonts of the same size share one PixFont.
        /// </summary>
        Dictionary<int, PixFont> loadedFonts = new Dictionary<int, PixFont>();

        public VacationGame(int screenWidth, int screenHeight, bool supportsTouch, bool isTouchOnly) : base(screenWidth, screenHeight, supportsTouch, isTouchOnly)
        {
            // This is set in the constructor body, so it takes effect only after the base
            // constructor has run.
            PixGame.PixelScale = 7;

            AboutDialog.GameNameAndVersion = "Vacation Vexation v1.5";

            ScalableTouchButton.UnpressedAlpha = 0.5f;

            BloomEnabled = false;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The image manifest is loaded before any GetImage call below.
            LoadImageManifest(DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest);

            // With PixelScale 7 and a multiplier of 0.5, this builds a size-3 font from the image
            // "04b25-3".
            int fontSize = AddScaledFont("MainFont", 0.5f);

            DefaultFont = GetFont("MainFont");

            PixGame.Instance.AddFont("Bitfont", PixGame.Instance.GetImage("Bitfont"));

            AddSound("GlassBreak");
            AddSound("MenuSelect");
            AddSound("MenuMove");
            AddSound("MenuBack");
            AddSound("DefaultItem");
            AddSound("Step");
            AddSound("Bounce");
            AddSound("BeachWaves");
            AddSound("Seagull1");
            AddSound("Seagull2");
            AddSound("BeachBall");
            AddSound("Splash");
            AddSound("Ladder");
            AddSound("OpenDoor");
            AddSound("LockedDoor");
            AddSound("OpenWindow");
            AddSound("Arcade");
            AddSound("Row");
            AddSound("DoorKnock");
            AddSound("Meow1");
            AddSound("Meow2");
            AddSound("Mouse");
            AddSound("Lotion");
            AddSound("Splat");
            AddSound("GumPop");
            AddSound("GumBlow");
            AddSound("Parrot");
            AddSound("Bomba");
            AddSound("Static");
            AddSound("CarDrive");
            AddSound("MotorServo");
            AddSound("SodaFountain");
            AddSound("BoxFan");
            AddSound("SlideObject");
            AddSound("Crunch");
            AddSound("IceCream");
            AddSound("CoinInsert");
            AddSound("DoorUnlock");
            AddSound("PhoneDial");
            
            // The arcade scale is set before the particle system that is built with it.
            ArcadeGameState.ArcadePixelScale = 2;
            ArcadeGameState.ArcadeParticleSystem = new PixelParticleSystem(ArcadeGameState.ArcadePixelScale, 256);

            ConfigureInput();

            // The arcade alias names map onto the existing Interact, Item and MenuBack mappings.
            PixGame.InputManager.AddMappingAlias("ArcadeButton1", "Interact");
            PixGame.InputManager.AddMappingAlias("ArcadeButton2", "Item");
            PixGame.InputManager.AddMappingAlias("ArcadeQuit", "MenuBack");

            // The logo state is given "IntroScene" as the state that follows it.
            AddGameState("BrarafenLogo", new BrarafenLogoState("IntroScene", PixGame.PixelScale));
            AddGameState("IntroScene", new IntroScene());
            AddGameState("InGame", new InGame());

            List<GameMenuItem> pauseMenuItems = new List<GameMenuItem>();

            // The pause menu starts with an empty list of extra items.
            PauseMenuState state = new PauseMenuState(pauseMenuItems, true);
            state.HowToPlayIntroText = "You just want to read a book on the beach.";
            AddGameState("PauseMenu", state);
            // Set before the arcade states below are created.
            ArcadeGameState.ShowTouchControls = PixGame.IsTouchOnly;
            AddGameState("Invaders", new InvaderGame());
            AddGameState("Badger", new BadgerGame());
            AddGameState("Karate", new KarateGame());
            AddGameState("TheJaw", new JawGame());

            if (ShowLogo)
            {
                SetGameState("BrarafenLogo");
            }
            else
            {
                SetGameState("IntroScene");
            }
        }

        public override void LostControl()
        {
            base.LostControl();
            // Persists save data whenever the game loses control.
            PixSaveState.Save();
        }

        public override void UserSignedOut()
        {
            base.UserSignedOut();
            // Clears the whole state stack before returning to the intro scene, so no earlier
            // state remains after sign-out.
            PixGame.Instance.PopAllGameStates();
            PixGame.Instance.SetGameState("IntroScene");
        }

        public override void Exiting()
        {
            base.Exiting();
        }

        /// <summary>
        /// Floors PixelScale times the multiplier to a whole size, e.g. 7 × 0.5 = 3.5 gives 3, and
        /// returns that size. A cached font of that size is registered under the new name.
        /// Otherwise the "04b25-" image for that size is loaded, its spacing is set to minus the
        /// size and its line spacing is multiplied by -0.1 (10 becomes -1), and the font is cached.
        /// </summary>
        private int AddScaledFont(string name, float sizeMultiplier)
        {
            int fontSize = (int)Math.Floor(PixGame.PixelScale * sizeMultiplier);
            if (loadedFonts.ContainsKey(fontSize))
            {
                AddFont(name, loadedFonts[fontSize]);
                return fontSize;
            }
            PixFont font = AddFont(name, GetImage("04b25-" + fontSize));
            font.Spacing = -fontSize;
            font.LineSpacing *= -0.1f;
            loadedFonts[fontSize] = font;
            return fontSize;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Pause toggles: it resumes when already paused and pauses otherwise.
            if (PixGame.InputManager.WasClicked("Pause"))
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
        }

        public override void DrawImages()
        {
            base.DrawImages();
        }
    }
}
