/*
 * Runs the claw minigame state. The constructor derives a scale from the cabinet's pixel scale. It
 * then lays out the backdrop, rail, controller, jaw, fishing line, mouse, hole and UI relative to
 * the arcade screen rectangle, and publishes itself as the static Instance that the entities read
 * every frame. Start puts the drawables into the scene, and Stop removes everything. Update waits
 * for the button to start a round, then counts down ten seconds while the controller is idle and
 * forces the drop at zero. JawController calls StopGame once the arm is back home.
 */
using AdventureLib;
using AdventureLib.Utility;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class JawGame : ArcadeGameState
    {
        public static int PixelScale;

        private TextBlock timer;
        private NinePatchDrawable jawBackdrop;
        private NinePatchDrawable rodLeftRight;
        private FishingLine line;

        public float StartY { get; private set; }
        public float StartX { get; private set; }
        public float BaseY { get; private set; }

        public Jaw Jaw { get; private set; }
        public JawController JawController { get; private set; }
        public MouseInJaw Mouse { get; private set; }

        public PixDrawable Hole { get; private set; }

        public static JawGame Instance { get; private set; }

        public JawGame() : base("TheJaw", "The Jaw", 250, 200, "JawOutline")
        {
            // Instance must be set before the entities are built, because JawController's
            // constructor reads ArcadeScreenRectangle through it. PixelScale is likewise read by
            // the JawController and MouseInJaw constructors.
            Instance = this;
            // For example, an ArcadePixelScale of 3 gives floor(4.5) = 4.
            PixelScale = (int)System.Math.Floor(ArcadeGameState.ArcadePixelScale * 1.5f);
            canAbort = false;

            // StartX matches the controller's left clamp margin. BaseY is the floor line the mouse
            // rests on, and the drop turns around 40 scaled pixels above it.
            StartY = ArcadeScreenRectangle.Y + PixelScale * 20;
            StartX = ArcadeScreenRectangle.X + PixelScale * 5;
            BaseY = ArcadeScreenRectangle.Bottom - PixelScale * 3;
            jawBackdrop = new NinePatchDrawable(PixGame.Instance.GetImage("JawBackdrop"));
            jawBackdrop.X = ArcadeScreenRectangle.X;
            jawBackdrop.Y = ArcadeScreenRectangle.Y;
            jawBackdrop.Width = ArcadeScreenRectangle.Width;
            jawBackdrop.Height = ArcadeScreenRectangle.Height;
            jawBackdrop.Depth = .9f;

            rodLeftRight = new NinePatchDrawable(PixGame.Instance.GetImage("RodLeftRight"));
            rodLeftRight.Width = ArcadeScreenRectangle.Width - PixelScale * 4;
            rodLeftRight.Height = PixelScale * 4;
            rodLeftRight.X = ArcadeScreenRectangle.X + PixelScale * 2;
            rodLeftRight.Y = StartY + PixelScale * 2;

            JawController = new JawController();
            JawController.Color = new PixColor(.2f, .2f, .2f);
            JawController.X = StartX;
            JawController.Y = StartY;

            Jaw = new Jaw();
            Jaw.Depth = .6f;
            // Centers the jaw under the controller at the same 30-scaled-pixel drop that
            // Jaw.Update keeps enforcing.
            Jaw.X = JawController.X - (Jaw.Width - JawController.Width) / 2;
            Jaw.Y = JawController.Y + PixelScale * 30;

            line = new FishingLine(JawController, Jaw, PixelScale);
            line.Color = new PixColor(0f, 0f, 0f, .4f);

            Mouse = new MouseInJaw();
            // The mouse starts near the right edge. It counts as delivered once it lands within 15
            // scaled pixels of the left edge, where the hole is drawn starting 8 scaled pixels in.
            Mouse.X = ArcadeScreenRectangle.Right - PixelScale * 40;
            Mouse.Y = BaseY - Mouse.Height;
            Mouse.GenerateCollisionMaskFromImage();
            Mouse.CollisionEnabled = true;

            Hole = new PixDrawable(PixGame.Instance.SingleWhitePixelImage);
            Hole.Depth = .8f;
            Hole.Color = new PixColor(98, 86, 6);
            Hole.SrcRectangle = new Rectangle(0, 0, PixelScale*16, PixelScale*6);
            Hole.X = ArcadeScreenRectangle.X + PixelScale*8;
            Hole.Y = ArcadeScreenRectangle.Bottom - Hole.Height - PixelScale*2;

            timer = new TextBlock();
            timer.HorizontalAlignment = EHorizontalAlignment.Right;
            timer.VerticalAlignment = EVerticalAlignment.Top;
            timer.HorizontalPadding = PixelScale * 7;
            timer.VerticalPadding = PixelScale * 2;
            arcadeDock.Children.Add(timer);

            HorizontalStack x = new HorizontalStack();
            x.HorizontalAlignment = EHorizontalAlignment.Left;
            x.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeButtonDock.Children.Add(x);

            x.Children.Add(new ScalableTouchButton("Left", "ArrowLeft"));
            x.Children.Add(new ScalableTouchButton("Right", "ArrowRight"));

            arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeButton1", "ArrowDown") { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom });
        }

        public override void Initialize()
        {
        }

        public override void Start()
        {
            base.Start();
            Scene.AddObject(jawBackdrop);
            Scene.AddObject(JawController);
            Scene.AddObject(Jaw);
            Scene.AddObject(rodLeftRight);
            Scene.AddObject(line);
            Scene.AddObject(Hole);
            Scene.AddObject(Mouse);

            uiDock.Visible = true;
            ResetTimer();
        }

        public override void Stop()
        {
            base.Stop();
            Scene.RemoveAllObjects();
        }

        float timerSeconds;

        /// <summary>
        /// Restores the ten-second countdown and its display.
        /// </summary>
        public void ResetTimer()
        {
            timerSeconds = 10;
            timer.Text = "10";
        }

        public override void StartGame()
        {
            base.StartGame();

            arcadeButtonDock.Visible = ArcadeGameState.ShowTouchControls;

            uiDock.Visible = false;

            ResetTimer();
        }

        public override void StopGame()
        {
            // Hides the playfield docks, shows the menu dock and clears InGame, so Update goes
            // back to waiting for ArcadeButton1.
            arcadeDock.Visible = false;
            arcadeButtonDock.Visible = false;
            uiDock.Visible = true;

            this.InGame = false;
        }

        /// <summary>
        /// Whole seconds seen on the previous frame.
        /// </summary>
        int oldTimerSeconds = 0;

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!InGame)
            {
                // While idle, the button inserts a coin and starts a round; quit pops this state
                // off the stack.
                if (PixGame.InputManager.WasClicked("ArcadeButton1"))
                {
                    PixGame.Instance.PlaySound("CoinInsert");
                    StartGame();
                }
                else if (PixGame.InputManager.WasClicked("ArcadeQuit"))
                {
                    PixGame.Instance.PopGameState();
                }
            }
            else
            {
                // The countdown freezes once the drop starts, whether from the button or the
                // timer.
                if (!JawController.Triggered)
                {
                    timerSeconds -= secondsElapsed;

                    // Ceiling keeps a partial second showing: 9.2 s left displays 10 and 0.3 s
                    // displays 01. At zero or below, the drop is forced.
                    int seconds = (int)System.Math.Ceiling(timerSeconds);

                    if (seconds <= 0)
                    {
                        JawController.Trigger();
                    }

                    if (timerSeconds != oldTimerSeconds)
                    {
                        timer.Text = seconds.ToString("00");
                    }

                    oldTimerSeconds = (int)System.Math.Ceiling(timerSeconds);
                }
            }
        }
    }
}
