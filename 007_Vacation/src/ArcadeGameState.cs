/*
 * Runs an arcade mini-game as a popup over the adventure game. It centers a screen of the given
 * size at a shared pixel scale, builds an outlined frame and docks for the play area, touch
 * controls and cabinet buttons, and pushes its own pixel scene on Start. Start then calls
 * Initialize, which by default begins play at once through StartGame. While InGame, Update
 * forwards to UpdateGame and DrawImages to DrawGame. StopGame only raises a flag, so the popup is
 * popped at the start of the next Update rather than part-way through a frame. Stop undoes the
 * background, music and scene changes made by Start.
 */
using System;
using System.Linq;
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class ArcadeGameState : PopupGameState
    {
        protected Dock mainDock;
        protected Dock arcadeDock;
        protected Dock uiDock;
        protected Dock arcadeButtonDock;
        protected PixPixelScene scene;
        protected DialogButton leaderboardButton;

        protected string gameShortName;
        protected string name;

        public ArcadeGameState(string shortName, string name, int width, int height) :
            this(shortName, name, width, height, "ArcadeOutline")
        {
        }

        /// <summary>
        /// The outline image is used only for the frame around the arcade screen. The popup itself
        /// always uses the nine-patch passed to the base class.
        /// </summary>
        public ArcadeGameState(string shortName, string name, int width, int height, string outlineImage) :
            base(PixGame.Instance.GetImage("PopupOutlineNinePatch"))
        {
            gameShortName = shortName;
            this.name = name;
            UpdateWhenPaused = false;

            DrawScene = true;

            scene = new PixPixelScene();

            ArcadeScreenWidth = width;
            ArcadeScreenHeight = height;
            // The rectangle centers the scaled screen. For example, a width of 160 at scale 3 on a
            // 1280-wide screen gives a width of 480 and X = (1280 - 480) / 2 = 400.
            // ArcadePixelScale is static and must be set before any instance is built.
            ArcadeScreenRectangle = new Rectangle(
                (PixGame.Instance.ScreenWidth - ArcadeScreenWidth * ArcadePixelScale) / 2,
                (PixGame.Instance.ScreenHeight - ArcadeScreenHeight * ArcadePixelScale) / 2,
                ArcadeScreenWidth * ArcadePixelScale,
                ArcadeScreenHeight * ArcadePixelScale);

            mainDock = new Dock();
            Element = mainDock;

            NinePatch outline = new NinePatch(PixGame.Instance.GetImage(outlineImage));
            outline.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            outline.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            // The frame adds a border of 7 arcade pixels on each side. At scale 3 with width 160,
            // that gives 480 + 7 * 3 * 2 = 522.
            outline.Width = ArcadeScreenWidth * ArcadePixelScale + 7 * ArcadePixelScale * 2;
            outline.Height = ArcadeScreenHeight * ArcadePixelScale + 7 * ArcadePixelScale * 2;
            mainDock.Children.Add(outline);

            arcadeDock = new Dock();
            arcadeDock.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            arcadeDock.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            // The play area is inset 2 arcade pixels on each side of the screen rectangle. It
            // stays hidden until StartGame shows it.
            arcadeDock.Width = ArcadeScreenRectangle.Width - ArcadePixelScale * 4;
            arcadeDock.Height = ArcadeScreenRectangle.Height - ArcadePixelScale * 4;
            arcadeDock.Visible = false;
            mainDock.Children.Add(arcadeDock);

            arcadeButtonDock = new Dock();
            arcadeButtonDock.Visible = false;
            arcadeButtonDock.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right;
            // The padding keeps these buttons inside the title-safe area, but never closer to the
            // edge than two engine pixels.
            arcadeButtonDock.HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 2);
     arcadeButtonDock.VerticalAlignment = PixelEngine.EVerticalAlignment.Bottom;
            arcadeButtonDock.VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 2);
            mainDock.Children.Add(arcadeButtonDock);

            uiDock = new Dock();
            uiDock.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right;
            uiDock.HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 2);
            uiDock.VerticalAlignment = PixelEngine.EVerticalAlignment.Bottom;
            uiDock.VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 2);
            mainDock.Children.Add(uiDock);

            VerticalStack stack = new VerticalStack();
            stack.HorizontalAlignment = EHorizontalAlignment.Left;
            stack.VerticalAlignment = EVerticalAlignment.Top;
            uiDock.Children.Add(stack);

            DialogButton b = new DialogButton("ArcadeButton1", "Insert Token");
            stack.Children.Add(b);
            // The check uses the runtime type, so it works inside the base constructor. The
            // leaderboard button exists only for hi-score games and only when a leaderboard
            // interface was present at construction time.
            if (this is HiScoreGameState && AppStore.LeaderboardInterface != null)
            {
              leaderboardButton = new DialogButton("ArcadeButton2", AppStore.LeaderboardInterface.BoardName);
              stack.Children.Add(leaderboardButton);
            }
            DialogButton d = new DialogButton("ArcadeQuit", "Back");
            stack.Children.Add(d);
        }

        public PixPixelScene Scene
        {
            get
            {
                return scene;
            }
        }

        /// <summary>
        /// When false, the Back button is not checked during play, so the quit confirmation can't
        /// be opened.
        /// </summary>
        protected bool canAbort = true;

        public override void Start()
        {
            base.Start();
            // arcade room isn't visible from outside, so set the background to a color that matches the screen outline
            PixGame.Instance.BackgroundColor = new PixColor(62, 56, 43);
            // Clears any stop request left over from an earlier session, so the popup is not
            // popped on its first update.
            stopGameNextFrame = false;
            ((Arcade)AdventureGameState.Instance.GetRoom("Arcade")).ArcadeMusic.SetVolume(.3f);
            AdventureGameState.Instance.CurrentRoom.Update(0);
            InGame = false;
            PixGame.Instance.PushScene(scene);
            Rectangle r = ArcadeScreenRectangle;
            // The scissor region is the screen plus 5 arcade pixels on each side, which covers the
            // frame. Each dimension is then clamped to the screen, anchored at 0.
            r.Inflate(ArcadePixelScale * 5, ArcadePixelScale * 5);
            if (r.Width > PixGame.Instance.ScreenWidth)
            {
                r.Width = PixGame.Instance.ScreenWidth;
                r.X = 0;
            }
            if (r.Height > PixGame.Instance.ScreenHeight)
            {
                r.Height = PixGame.Instance.ScreenHeight;
                r.Y = 0;
            }
            Scene.ScissorRectangle = r;
            Scene.ScissorEnabled = true;

            // Initialize runs last so that subclasses see the scene already pushed and clipped.
            Initialize();
        }

        public virtual void Initialize()
        {
            StartGame();
        }

        public override void Stop()
        {
            base.Stop();
            PixGame.Instance.BackgroundColor = AdventureGameState.Instance.CurrentRoom.BackgroundColor;
            ((Arcade)AdventureGameState.Instance.GetRoom("Arcade")).ArcadeMusic.SetVolume(1);
            PixGame.Instance.PopScene();
        }

        /// <summary>
        /// The particle system is shared by every arcade game. It must be assigned before
        /// StartGame, UpdateGame or DrawGame run.
        /// </summary>
        public static PixelParticleSystem ArcadeParticleSystem { get; set; }

        public virtual void StartGame()
        {
            // Clearing pressed input keeps the click that started the game from being read as
            // in-game input.
            PixGame.InputManager.ClearPressed();
            ArcadeParticleSystem.Clear();
            arcadeDock.Visible = true;
            // Touch buttons appear only while playing, and only when touch controls are enabled.
            arcadeButtonDock.Visible = ShowTouchControls;
            InGame = true;

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public static int ArcadePixelScale { get; set; }

        public static bool ShowTouchControls { get; set; }

        public int ArcadeScreenWidth { get; private set; }
        public int ArcadeScreenHeight { get; private set; }
        public Rectangle ArcadeScreenRectangle { get; private set; }
        public bool InGame { get; set; }

        public virtual void UpdateGame(float secondsElapsed)
        {
            ArcadeParticleSystem.Update(secondsElapsed);
        }

        public virtual void StopGame()
        {
            // Only sets a flag. The popup is popped at the start of the next Update, which then
            // skips that frame's game update.
            stopGameNextFrame = true;
        }
        bool stopGameNextFrame = false;
        public override void Update(float secondsElapsed)
        {
            if (stopGameNextFrame)
            {
                stopGameNextFrame = false;
                PixGame.Instance.PopGameState();
                return;
            }
            base.Update(secondsElapsed);
            if (InGame)
            {
                UpdateGame(secondsElapsed);
                // Quitting pauses the game and asks for confirmation. "No" resumes and closes the
                // dialog, and "Yes, Quit" runs ConfirmQuit.
                if (canAbort && PixGame.InputManager.WasClicked("ArcadeQuit"))
                {
                    PixGame.Instance.PauseGame();
                    ShowPopup(
                        "Are you sure you want to quit playing?",
                        new DialogInput
                        {
                            Text = "No",
                            ButtonName = "ContinueOrBack",
                            Action = PixGame.Instance.ResumeGame,
                            CloseOnInput = true
                        },
                        new DialogInput
                        {
                            Text = "Yes, Quit",
                            ButtonName = "PurchaseGame",
                            Action = ConfirmQuit
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Resumes first, so the paused game updates again. Input is cleared so the confirming
        /// click doesn't carry into the next screen.
        /// </summary>
        private void ConfirmQuit()
        {
            PixGame.Instance.ResumeGame();
            PixGame.InputManager.ClearPressed();
            StopGame();
        }

        public override void DrawImages()
        {
            base.DrawImages();
            // The game layer is drawn only during play, on top of whatever the base popup draws.
            if (InGame)
            {
                DrawGame();
            }
        }

        public virtual void DrawGame()
        {
            ArcadeParticleSystem.Draw();
        }
    }
}
