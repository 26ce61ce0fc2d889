using System;
using System.Collections.Generic;

using PixelEngine;

namespace QuietCollection
{
    /// <summary>
    /// Game picker. Choosing a game fades a black overlay from 0 to 1 alpha, then loads the scene
    /// named by the choice.
    /// </summary>
    public class MainMenu : PopupGameState
    {
        // Seconds it takes to fade out the game selection
        private const float      FADE_OUT_TIME = 1f;

        // The main dock
        private Dock             mainDock;

        // The menu of games
        private GameMenu         mainMenu;

        // The submenu for display modes
        private GameMenu         displayModeMenu;

        // We set this if the user has an intention of playing a game
        private String           gameToPlay;

        // A black overlay we apply when the user starts a game
        // to fade out the game selection
        private UIElement        screenOverlay;

        public MainMenu()
        {
            mainDock = new Dock();
            this.Element = mainDock;

            List<GameMenuItem> mainMenuItems = new List<GameMenuItem>();

            mainMenuItems.Add(new ImageMenuItem
                {
                    Name = "Quiet, Please!",
                    Image = PixGame.Instance.GetImage("QuietPlease"),
                    SelectAction = () => PlayGame("QuietPlease"),
                    WaitForRelease = false,
                    TextHorizontalAlignment = EHorizontalAlignment.Left
                });
            mainMenuItems.Add(new ImageMenuItem
                {
                    Name = "Quiet Christmas",
                    Image = PixGame.Instance.GetImage("QuietXmas"),
                    SelectAction = () => PlayGame("QuietXmas"),
                    WaitForRelease = false,
                    TextHorizontalAlignment = EHorizontalAlignment.Right
                });
            mainMenuItems.Add(new ImageMenuItem
                {
                    Name = "Vacation Vexation",
                    Image = PixGame.Instance.GetImage("VacationVexation"),
                    SelectAction = () => PlayGame("VacationVexation"),
                    WaitForRelease = false,
                    TextHorizontalAlignment = EHorizontalAlignment.Left
                });
            mainMenuItems.Add(new ImageMenuItem
                {
                    Name = "Candy, Please!",
                    Image = PixGame.Instance.GetImage("CandyPlease"),
                    SelectAction = () => PlayGame("CandyPlease"),
                    WaitForRelease = false,
                    TextHorizontalAlignment = EHorizontalAlignment.Right
                });

            mainMenu = new GameMenu(mainMenuItems, null);
            mainDock.Children.Add(mainMenu);

            // Added after the menu so it draws on top and covers it while fading.
            screenOverlay = new UIElement
            {
                BackgroundColor = PixColor.Black,
                HorizontalAlignment = EHorizontalAlignment.Fill,
                VerticalAlignment = EVerticalAlignment.Fill
            };
            // Starts fully transparent; Update raises it only once a game is chosen.
            screenOverlay.Alpha = 0;
            mainDock.Children.Add(screenOverlay);
        }

        public override void Start()
        {
            base.Start();
            // Make the background color night-blue
            PixGame.Instance.BackgroundColor = new PixColor(0, 57, 135);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Non-null means a game was chosen; the fade keeps running every frame until the scene
            // loads.
            if(gameToPlay != null)
            {
                // Fade out the game selection with a black rectangle over it
                screenOverlay.Alpha = PixUtil.Saturate(screenOverlay.Alpha + secondsElapsed / FADE_OUT_TIME);
                screenOverlay.UpdateContentLayout();
                if (screenOverlay.Alpha == 1)
                {
                    // Run the intended game
                    UnityEngine.Application.LoadLevel(gameToPlay);
                }
            }
        }

        /// <summary>
        /// Only records the choice; the scene load is deferred to Update so the fade plays first. A
        /// second pick before the fade ends replaces the target without restarting the fade.
        /// </summary>
        private void PlayGame(String sceneName)
        {
            // Fade out and play the selected game
            gameToPlay = sceneName;
        }

        private void ChangeDisplayMode()
        {
            ShowPopup(displayModeMenu);
        }
    }
}
