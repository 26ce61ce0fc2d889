/*
 * Extends the arcade popup with an attract screen, a score display, a five-entry hi-score table
 * and a game-over screen with initials entry. The popup starts on the attract screen. An inserted
 * coin counts down briefly and then calls StartGame, which clears the scene to the game background
 * and resets Score. Subclasses end play through StopGame or GameOver, which switches to the
 * game-over screen with a timeout instead of closing the popup. When the initials entry finishes,
 * or its timeout runs out, AddScore inserts the score, saves the table under keys built from the
 * short name, and returns to the attract screen. The table is persisted through PixSaveState and
 * can be restored with LoadScores.
 */
using System;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Vacation
{
    public class HiScoreGameState : ArcadeGameState
    {
        private Dock attractDock;
        private VerticalStack hiScoreStack;
        private Dock gameOverDock;
        private ArcadeTextBlock gameOverText;
        private HiScoreEntryUI hiScoreEntryUI;
        private Dock hiScoreEntryDock;

        /// <summary>
        /// Starts at -1 so that the first `Score = 0` in StartGame counts as a change and refreshes
        /// the score text.
        /// </summary>
        private int score = -1;

        public int Score
        {
            get
            {
                return score;
            }
            set
            {
                // Scores are shown as five zero-padded digits, so 42 becomes "00042". The hi-score
                // display follows the live score only once it passes the current top entry.
                if (score != value)
                {
                    score = value;
                    scoreText.Text = score.ToString("00000");
                    if (score > HiScores[0].Score)
                        hiScoreText.Text = score.ToString("00000");
                }
            }
        }

        /// <summary>
        /// Makes sure the top entry carries the initials "DJR". If it doesn't, adds a non-player
        /// score 100 to 290 points above the current top, in steps of 10. For example, a top score
        /// of 1200 gives a new top between 1300 and 1490. The table is saved as part of this.
        /// </summary>
        public void EnsureDeiterHiScore()
        {
            if (HiScores[0].Name != "DJR")
            {
                AddScore(HiScores[0].Score + 100 + PixGame.Random.Next(20) * 10, "DJR", false);
            }
        }
        public HiScore[] HiScores { get; private set; }

        public HiScoreGameState(string shortName, string name, int width, int height) :
            this(shortName, name, width, height, PixColor.Black, PixColor.Black)
        {
        }

        private ArcadeTextBlock scoreText;
        private ArcadeTextBlock hiScoreText;

        PixDrawable attractBackground;
        protected PixDrawable gameBackground;

        string shortName;

        public HiScoreGameState(string shortName, string name, int width, int height, PixColor attractBackgroundColor, PixColor gameBackgroundColor) : base(shortName, name, width, height)
        {
            this.shortName = shortName;
            // Replaces the scene created by the base constructor. That happens before Start pushes
            // the scene, so the pushed scene is this one.
            scene = new PixPixelScene();
            // The table has a fixed five slots, and every loop and index below uses its length.
            HiScores = new HiScore[5];

            attractBackground = new PixDrawable(PixGame.Instance.SingleWhitePixelImage);
            attractBackground.Color = attractBackgroundColor;
            // Both backgrounds are white-pixel images tinted and stretched to the full arcade
            // screen rectangle. Only one of them is in the scene at a time.
            attractBackground.DrawAbsolute = true;
            attractBackground.SrcRectangle = new Rectangle(0, 0, ArcadeScreenRectangle.Width, ArcadeScreenRectangle.Height);
            attractBackground.X = ArcadeScreenRectangle.X;
            attractBackground.Y = ArcadeScreenRectangle.Y;

            gameBackground = new PixDrawable(PixGame.Instance.SingleWhitePixelImage);
            gameBackground.Color = gameBackgroundColor;
            gameBackground.Depth = .99f;
            gameBackground.DrawAbsolute = true;
            gameBackground.SrcRectangle = new Rectangle(0, 0, ArcadeScreenRectangle.Width, ArcadeScreenRectangle.Height);
            gameBackground.X = ArcadeScreenRectangle.X;
            gameBackground.Y = ArcadeScreenRectangle.Y;

            attractDock = new Dock();
            attractDock.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            attractDock.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            attractDock.Width = ArcadeScreenRectangle.Width - ArcadePixelScale * 4;
            attractDock.Height = ArcadeScreenRectangle.Height - ArcadePixelScale * 4;
            mainDock.Children.Add(attractDock);

            VerticalStack attractStack = new VerticalStack();
            attractStack.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right;
            attractStack.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            // The logo image name is the short name plus "Logo".
            attractStack.Children.Add(new ImageElement(shortName + "Logo") { HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center, Scale = 2 });
            attractStack.Children.Add(new ArcadeTextBlock("\n\nHi Scores\n") { HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center });
            // Rows are rebuilt by ShowAttract every time the attract screen is shown.
            hiScoreStack = new VerticalStack();
            hiScoreStack.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            attractStack.Children.Add(hiScoreStack);
            attractStack.Children.Add(new ArcadeTextBlock("\n\n\nInsert Coin") { HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center });
            attractDock.Children.Add(attractStack);

            VerticalStack scorePanel = new VerticalStack();
            scorePanel.Children.Add(new ArcadeTextBlock("Score"));
            scoreText = new ArcadeTextBlock();
            scorePanel.Children.Add(scoreText);
            arcadeDock.Children.Add(scorePanel);

            VerticalStack hiScorePanel = new VerticalStack();
            hiScorePanel.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Left;
            arcadeDock.Children.Add(hiScorePanel);

            hiScorePanel.Children.Add(new ArcadeTextBlock("Hi Score"));
            hiScoreText = new ArcadeTextBlock();
            hiScorePanel.Children.Add(hiScoreText);

            gameOverDock = new Dock();
            gameOverDock.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            gameOverDock.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            gameOverDock.Width = ArcadeScreenRectangle.Width - ArcadePixelScale * 4;
            gameOverDock.Height = ArcadeScreenRectangle.Height - ArcadePixelScale * 4;
            mainDock.Children.Add(gameOverDock);

            VerticalStack gameOverStack = new VerticalStack();
            gameOverStack.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            gameOverStack.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            gameOverDock.Children.Add(gameOverStack);
            gameOverText = new ArcadeTextBlock("Game Over");
            gameOverText.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            gameOverText.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;
            gameOverStack.Children.Add(gameOverText);
            hiScoreEntryUI = new HiScoreEntryUI();
            // The finish action is the parameterless AddScore overload, which commits the entered
            // initials.
            hiScoreEntryUI.FinishAction = AddScore;
            hiScoreEntryUI.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            gameOverStack.Children.Add(hiScoreEntryUI);
             
            // On-screen arrows and a confirm button for entering initials. They are shown only
            // while entering a hi score, and only when touch controls are enabled.
            hiScoreEntryDock = new Dock();
            hiScoreEntryDock.Visible = false;
            hiScoreEntryDock.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right;
            hiScoreEntryDock.HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 2);
     hiScoreEntryDock.VerticalAlignment = PixelEngine.EVerticalAlignment.Bottom;
            hiScoreEntryDock.VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 2);
            mainDock.Children.Add(hiScoreEntryDock);

            VerticalStack hiScoreCharacterSelectStack = new VerticalStack();
            hiScoreCharacterSelectStack.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Left;
            hiScoreCharacterSelectStack.VerticalAlignment = PixelEngine.EVerticalAlignment.Top;
            hiScoreEntryDock.Children.Add(hiScoreCharacterSelectStack);
            hiScoreCharacterSelectStack.Children.Add(new ScalableTouchButton("MenuUp", "ArrowUp"));
            hiScoreCharacterSelectStack.Children.Add(new ScalableTouchButton("MenuDown", "ArrowDown"));

            hiScoreEntryDock.Children.Add(new ScalableTouchButton("ArcadeButton1", "ArrowRight")
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                VerticalAlignment = EVerticalAlignment.Bottom
            });

            // The Back touch button goes into the base class's in-game button dock, so it appears
            // only during play.
            arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeQuit", "ArrowBack")
            {
                HorizontalAlignment = EHorizontalAlignment.Left,
                VerticalAlignment = EVerticalAlignment.Top
            });
        }

        /// <summary>
        /// Overrides the base behaviour so that starting the popup shows the attract screen instead
        /// of starting play.
        /// </summary>
        public override void Initialize()
        {
            scene.AddObject(attractBackground);
            ShowAttract();
        }

        public override void Start()
        {
            base.Start();
            // This check matches the one that created the leaderboard button in the base
            // constructor. The button is hidden in trial mode.
            if (AppStore.LeaderboardInterface != null)
            {
                leaderboardButton.Visible = !PixGame.Instance.IsTrialMode;
            }
        }

        /// <summary>
        /// Ties with the lowest entry qualify. This matches AddScore, which inserts on equal
        /// scores.
        /// </summary>
        public bool IsHiScore(int score)
        {
            return score >= HiScores[HiScores.Length - 1].Score;
        }

        void AddScore()
        {
            // Commits the current Score with whatever initials are in the entry UI. This covers
            // the game-over timeout as well as a normal finish.
            AddScore(Score, hiScoreEntryUI.Initials, true);
            hiScoreEntryUI.Visible = false;
            hiScoreEntryDock.Visible = false;
            ShowAttract();
            // An achievement is awarded only when the player's score is now first. The ID is
            // picked by the game's short name, and other short names award nothing.
            if (HiScores[0].IsPlayerScore)
            {
                if (AppStore.AchievementInterface != null)
                {
                    if (shortName == "FaceInvaders")
                    {
                        AppStore.AchievementInterface.AwardAchievement("4");
                    }
                    else if (shortName == "Badger")
                    {
                        AppStore.AchievementInterface.AwardAchievement("5");
                    }
                    else if (shortName == "KarateBattle")
                    {
                        AppStore.AchievementInterface.AwardAchievement("6");
                    }
                }
            }
            // The brag line is spoken at most once, because setting the flag stops it from firing
            // again.
            if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatDeiter") && !PixSaveState.HasKey("BraggedAboutScore"))
            {
                // player beat deiter!
                if (HiScores[0].IsPlayerScore)
                {
                    ((Speaker)AdventureGameState.Instance.Player).SayText("Ha! Now *I* have one\nof the Hi Scores!");
                    PixSaveState.SetBool("BraggedAboutScore", true);
                }
            }

        }

        /// <summary>
        /// Inserts the score at the first slot whose score it meets or beats, shifting later
        /// entries down one place and dropping the last. For example, [500,400,300,200,100] plus
        /// 350 stops at slot 2 and becomes [500,400,350,300,200]. A score below every entry changes
        /// nothing, but the table is still saved.
        /// </summary>
        public void AddScore(int score, string name, bool isPlayer)
        {
            for (int i = 0; i < HiScores.Length; i++)
            {
                if (score >= HiScores[i].Score)
                {
                    if (i < HiScores.Length - 1)
                        Array.Copy(HiScores, i, HiScores, i + 1, HiScores.Length - (i + 1));
                    HiScores[i].Score = score;
                    HiScores[i].Name = name;
                    HiScores[i].IsPlayerScore = isPlayer;
                    break;
                }
            }
            SaveScores();
        }

        public void SaveScores()
        {
            for (int i = 0; i < HiScores.Length; i++)
            {
                // Keys combine the short name, slot index and field, for example "Badger3Score".
                // Each slot writes three keys, and then everything is saved at once.
                PixSaveState.SetInt(shortName + i + "Score", HiScores[i].Score);
                PixSaveState.SetString(shortName + i + "Name", HiScores[i].Name);
                PixSaveState.SetBool(shortName + i + "IsPlayerScore", HiScores[i].IsPlayerScore);
            }
            PixSaveState.Save();
        }

        public bool LoadScores()
        {
            // Reports false and leaves the table unchanged when no saved slot 0 exists. Otherwise
            // each slot is reset to defaults before reading, so a missing key leaves 0 or an empty
            // name.
            if (!PixSaveState.HasKey(shortName + "0Score"))
                return false;

            for (int i = 0; i < HiScores.Length; i++)
            {
                HiScores[i].Score = 0;
                HiScores[i].Name = "";
                HiScores[i].IsPlayerScore = false;
                PixSaveState.TryGetInt(shortName + i + "Score",
                                ref HiScores[i].Score);
                PixSaveState.TryGetString(shortName + i + "Name",
                                ref HiScores[i].Name);
                PixSaveState.TryGetBool(shortName + i + "IsPlayerScore",
                                out HiScores[i].IsPlayerScore);
            }

            return true;
        }

        /// <summary>
        /// Hides the game-over screen, which also stops the game-over countdown in Update. Shows
        /// the cabinet buttons and the attract screen.
        /// </summary>
        private void ShowAttract()
        {
            PixGame.InputManager.ClearPressed();
            gameOverDock.Visible = false;
            uiDock.Visible = true;
            attractDock.Visible = true;

            // Resets the in-game hi-score display to the stored top score, dropping any live value
            // shown during the last game.
            hiScoreText.Text = HiScores[0].Score.ToString("00000");

            hiScoreStack.Children.Clear();
            for (int i = 0; i < HiScores.Length; i++)
            {
                hiScoreStack.Children.Add(new ArcadeTextBlock((i + 1) + ": " + HiScores[i].Name + "  " + HiScores[i].Score.ToString("00000")));
            }

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// Sets arcade music to silence during play. The scene keeps only the game background, and
        /// the attract screen and cabinet buttons are hidden.
        /// </summary>
        public override void StartGame()
        {
            base.StartGame();

            ((Arcade)AdventureGameState.Instance.GetRoom("Arcade")).ArcadeMusic.SetVolume(0);
            scene.RemoveAllObjects();
            scene.AddObject(gameBackground);
            attractDock.Visible = false;
            uiDock.Visible = false;
            Score = 0;
        }

        /// <summary>
        /// Replaces the base behaviour, so ending play shows the game-over screen instead of
        /// closing the popup. This includes quitting through the confirmation dialog.
        /// </summary>
        public override void StopGame()
        {
            scene.RemoveAllObjects();
            scene.AddObject(attractBackground);
            InGame = false;
            arcadeDock.Visible = false;
            arcadeButtonDock.Visible = false;
            ((Arcade)AdventureGameState.Instance.GetRoom("Arcade")).ArcadeMusic.SetVolume(.3f);

            gameOverDock.Visible = true;
            // A qualifying score gets 60 seconds to enter initials. Otherwise "Game Over" shows
            // for 2 seconds before the attract screen returns.
            if (IsHiScore(Score))
            {
                hiScoreEntryUI.Visible = true;
                hiScoreEntryDock.Visible = ShowTouchControls;
                hiScoreEntryUI.Start();
                gameOverSeconds = 60;
            }
            else
            {
                hiScoreEntryUI.Visible = false;
                hiScoreEntryDock.Visible = false;
                gameOverSeconds = 2;
            }

            // report hi-score
            if (AppStore.LeaderboardInterface != null)
            {
                // Every finished game is reported to the leaderboard, whether or not it made the
                // local table.
                AppStore.LeaderboardInterface.SetScore(shortName, Score.ToString());
            }

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public void GameOver()
        {
            StopGame();
        }

        float startSeconds;
        float gameOverSeconds;
        /// <summary>
        /// The base update runs first, so game updates and quit handling happen before these screen
        /// timers.
        /// </summary>
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (gameOverDock.Visible)
            {
                gameOverSeconds -= secondsElapsed;
                // When time runs out during initials entry, the score is committed with the
                // initials entered so far.
                if (gameOverSeconds < 0)
                {
                    if (hiScoreEntryUI.Visible)
                    {
                        AddScore();
                    }
                    else
                    {
                        ShowAttract();
                    }
                }
            }
            else if (!InGame)
            {
                if (startSeconds > 0)
                {
                    startSeconds -= secondsElapsed;
                    // After a coin, the game starts once the 0.75-second delay has elapsed. Clicks
                    // are ignored while the delay is counting.
                    if (startSeconds <= 0)
                    {
                        StartGame();
                    }
                }
                else if (startSeconds <= 0 && PixGame.InputManager.WasClicked("ArcadeButton1"))
                {
                    // In trial mode, the popup closes and an upsell is shown instead of starting a
                    // game.
                    if (PixGame.Instance.IsTrialMode)
                    {
                        PixGame.Instance.PopGameState();
                        AdventureGameState.Instance.ShowUpsell(AdventureGameState.Instance.Player, "Uh oh, you can't play mini-games");
                    }
                    else
                    {
                        PixGame.Instance.PlaySound("CoinInsert");
                        startSeconds = .75f;
                    }
                }
                else if (PixGame.InputManager.WasClicked("ArcadeButton2"))
                {
                    if (!PixGame.Instance.IsTrialMode && AppStore.LeaderboardInterface != null)
                    {
                        UnityEngine.Debug.Log("Opening leaderboard");
                        AppStore.LeaderboardInterface.ShowScores(shortName);
                    }
                }
                else if (PixGame.InputManager.WasClicked("ArcadeQuit"))
                {
                    // On the attract screen, Back closes the popup directly without confirmation.
                    PixGame.Instance.PopGameState();
                }
            }
        }
    }
}
