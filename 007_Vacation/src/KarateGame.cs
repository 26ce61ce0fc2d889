/*
 * A side-scrolling karate arcade mode built on HiScoreGameState. The constructor fixes a pixel
 * scale, registers sounds, builds the touch buttons and a life display, and sets up particle types
 * anchored to a floor offset. StartGame sets three lives, reinitializes rooms and particles,
 * spawns a running player and loops the music. After PlayerDie, UpdateGame counts down a respawn
 * delay and then either ends the game or moves the player back and restarts it. Every frame the
 * camera follows the player, rooms and particles update, and Meters is derived from the camera
 * position. StopGame stops the music that StartGame started.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class KarateGame : HiScoreGameState
    {
        /// <summary>
        /// Set by the constructor to the floor of ArcadePixelScale × 1.5, so an arcade scale of 3
        /// gives 4. Every size in this mode is a multiple of it.
        /// </summary>
        public static int PixelScale;

        /// <summary>
        /// Set by each constructor call, so it refers to the most recently built game.
        /// </summary>
        public static KarateGame Instance { get; private set; }

        public KaratePlayer Player { get; private set; }

        public PixelParticleSystem KarateParticleSystem { get; private set; }

        /// <summary>
        /// The floor line, 82 scaled pixels down. Particle types use it as BaseY.
        /// </summary>
        public float FloorOffset;

        /// <summary>
        /// Camera X in units of ten scaled pixels. With PixelScale 4 and CameraX 800, 800 / 40 =
        /// 20.
        /// </summary>
        public int Meters { get; private set; }

        private int lastMeters;

        private int numLives;
        private HorizontalStack lifeDisplay;

        /// <summary>
        /// Respawn countdown. It is positive only between a death and the following respawn.
        /// </summary>
        private float resetSeconds;

        public KarateGame()
            : base("KarateBattle", "Karate BATTLE!", 300, 200, new PixColor(59, 157, 255), PixColor.Black)
        {
            Instance = this;
            PixelScale = (int)Math.Floor(ArcadeGameState.ArcadePixelScale * 1.5f);

            PixGame.Instance.AddSound("AsianSomethingBleep");
            PixGame.Instance.AddSound("KarateDie");
            PixGame.Instance.AddSound("KarateEnemyDie");
            PixGame.Instance.AddSound("KarateJump");
            PixGame.Instance.AddSound("KarateLand");
            PixGame.Instance.AddSound("KaratePunch");
            PixGame.Instance.AddSound("KarateSmash");
            
            lifeDisplay = new HorizontalStack();
            lifeDisplay.HorizontalAlignment = EHorizontalAlignment.Left;
            lifeDisplay.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeDock.Children.Add(lifeDisplay);
            VerticalStack leftButtonDock = new VerticalStack();
            leftButtonDock.HorizontalAlignment = EHorizontalAlignment.Left;
            leftButtonDock.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeButtonDock.Children.Add(leftButtonDock);

            leftButtonDock.Children.Add(new ScalableTouchButton("MenuUp", "ArrowUp"));
            leftButtonDock.Children.Add(new ScalableTouchButton("Down", "ArrowDown"));

            arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeButton2", "FireButton") { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom });

            KarateParticleSystem = new PixelParticleSystem(PixelScale, 256);
            
            float floorHeight = 96 * PixelScale;
            // Half the leftover height. Shifting the camera up by screen Y plus this margin
            // centres the 96-pixel floor band vertically.
            float vm = (ArcadeScreenRectangle.Height - floorHeight) / 2;
            FloorOffset = 82 * PixelScale;

            scene.CameraY = -(ArcadeScreenRectangle.Y + vm);
            
            KarateParticleSystem.AddParticleType("Pixel", new SimplePhysicsParticle() { Duration = 1.0f, DurationRand = 0.8f, DX = 45 * PixelScale, DY = -30 * PixelScale, VelocityRand = 15 * PixelScale, Gravity = 90 * PixelScale, BaseY = FloorOffset, Fade = true});
            KarateParticleSystem.AddParticleType("PixelBreak", new SimplePhysicsParticle() { Duration = 1.0f, DurationRand = 0.8f, DX = 25 * PixelScale, DY = -15 * PixelScale, VelocityRand = 20 * PixelScale, Gravity = 90 * PixelScale, BaseY = FloorOffset, Fade = true} );
            // Background petals drift 6 scaled pixels above the floor line, and the foreground
            // type 11 below it.
            KarateParticleSystem.AddParticleType("PetalBackground", new DriftParticle() {Duration = 4.0f, DurationRand = 0.5f, DriftDX = 20 * PixelScale, DriftDY = 10 * PixelScale, DriftDelta = 15 * PixelScale, BaseY = FloorOffset - PixelScale * 6, Fade = true});
            KarateParticleSystem.AddParticleType("PetalForeground", new DriftParticle() { Duration = 4.0f, DurationRand = 0.5f, DriftDX = 20 * PixelScale, DriftDY = 10 * PixelScale, DriftDelta = 15 * PixelScale, BaseY = FloorOffset + PixelScale * 11, Fade = true });
        }

        private PixSoundInstance backgroundMusic;

        public override void StartGame()
        {
            base.StartGame();
            resetSeconds = 0.0f;
            numLives = 3;
            UpdateLifeDisplay();

            KarateRoom.InitalizeRooms();
            KarateParticleSystem.Clear();

            Player = new KaratePlayer();
            scene.AddObject(Player);
            Player.StartRunning();
            Player.Enabled = true;


            backgroundMusic = PixGame.Instance.StartSound("AsianSomethingBleep", true);
        }

        public void UpdateLifeDisplay()
        {
            lifeDisplay.Children.Clear();
            // Draws numLives − 1 icons, so the life in play is not shown. Three lives give two
            // icons.
            for (int ix = 0; ix < numLives - 1; ix++)
            {
                lifeDisplay.Children.Add(new ImageElement("KarateLife") { HorizontalPadding = PixelScale * 2 });
            }
            // Flags the UI to lay out again after the children change.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public override void StopGame()
        {
            backgroundMusic.Stop();
            backgroundMusic = null;
            base.StopGame();
        }
        
        public void PlayerDie()
        {
            // The icon row is not updated here. It changes only when the countdown ends and the
            // player respawns.
            numLives--;
            resetSeconds = 2.0f;
        }

        public override void UpdateGame(float secondsElapsed)
        {
            base.UpdateGame(secondsElapsed);
            if (resetSeconds > 0)
            {
                resetSeconds -= secondsElapsed;
                if (resetSeconds <= 0)
                {
                    // Lives are checked only after the two-second delay, so the death plays out
                    // before GameOver.
                    if (numLives == 0)
                    {
                        GameOver();
                        return;
                    }
                    UpdateLifeDisplay();
                    // Respawns 100 engine pixels back but never before the current room's start
                    // plus the player offset. For example, with StartX 0, offset 50 and X 120 at
                    // PixelScale 1, the player lands at max(50, 20) = 50.
                    Player.X = Math.Max(KarateRoom.CurrentRoom.StartX + Player.PlayerXOffset, Player.X - 100 * PixGame.PixelScale);
                    Player.Reset();
                    Player.StartRunning();
                }
            }
            // Places the camera so the player always sits PlayerXOffset to the right of the arcade
            // screen's left edge.
            float curX = Player.X - Player.PlayerXOffset - ArcadeScreenRectangle.X;

            scene.CameraX = (int)curX;

            KarateRoom.UpdateRooms();            
            KarateParticleSystem.Update(secondsElapsed);
            // Computed from the camera set above, so it tracks the current frame.
            Meters = (int)(scene.CameraX / (PixelScale * 10));
            lastMeters = Meters;
        }

        public override void DrawGame()
        {
            base.DrawGame();
            KarateRoom.DrawRooms();
            KarateParticleSystem.Draw();
        }
    }
}
