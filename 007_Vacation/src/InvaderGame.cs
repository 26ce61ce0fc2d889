/*
 * Runs a round of the invaders game. It builds an 11 by 5 grid of aliens and four bunkers, then
 * spawns the player. Each frame it handles respawn timing, turns the invaders' Moved signal into a
 * step sound and a possible bomb, drops and reverses the whole formation at the side bounds, and
 * launches a UFO on a timer. Entities reach shared state such as Player, NumInvaders, Wave, BaseY
 * and the shared Shot through the static Instance. A cleared wave is rebuilt through
 * ResetNextFrame at the start of the next UpdateGame.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	/// <summary>
	/// Clone of Space Invaders.
	/// </summary>
	public class InvaderGame : HiScoreGameState
    {
        public static InvaderGame Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by any invader that steps and cleared once per frame in UpdateGame.
        /// </summary>
        public bool Moved
        {
            get;
            set;
        }

        public InvaderPlayer Player
        {
            get;
            private set;
        }

        /// <summary>
        /// Count of live invaders. InvaderShot decrements it, and Invader reads it to set its
        /// animation speed.
        /// </summary>
        public int NumInvaders
        {
            get;
            set;
        }

        public int Wave
        {
            get;
            set;
        }

        /// <summary>
        /// Set by InvaderShot when the last invader dies, so the rebuild waits until the next
        /// UpdateGame.
        /// </summary>
        public bool ResetNextFrame
        {
            get;
            set;
        }

        /// <summary>
        /// Screen-space layout values, set once in the constructor from ArcadeScreenRectangle and
        /// the pixel scale.
        /// </summary>
        public int InvaderStartY;
        public int MinInvaderX;
        public int MaxInvaderX;
        public int BaseY;
        
        /// <summary>
        /// The invaders.
        /// </summary>
        private Invader[,] allInvaders = new Invader[11, 5];

        /// <summary>
        /// A single invader shot.
        /// </summary>
        public InvaderShot Shot = new InvaderShot();

        /// <summary>
        /// Whether to play move1 or move2 next.
        /// </summary>
        private bool moveSound;

        /// <summary>
        /// List of the bunkers.
        /// </summary>
        private List<InvaderBunker> bunkers = new List<InvaderBunker>();

        /// <summary>
        /// Seconds until the player respawns.
        /// </summary>
        private float playerRespawnSeconds;

        /// <summary>
        /// Seconds until the next UFO.
        /// </summary>
        private float nextUFOseconds;

        /// <summary>
        /// Number of lives left.
        /// </summary>
        private int numLives;

        /// <summary>
        /// Display object for the lives.
        /// </summary>
        private HorizontalStack lifeDisplay;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public InvaderGame() : base("FaceInvaders", "Face Invaders", 224, 200, PixColor.Black, PixColor.Black)
        {
            // Entities reach the game only through this static, so they see the most recently
            // constructed InvaderGame.
            Instance = this;

            PixGame.Instance.AddSound("InvaderMove1");
            PixGame.Instance.AddSound("InvaderMove2");
            PixGame.Instance.AddSound("InvaderShoot");
            PixGame.Instance.AddSound("InvaderExplode");
            PixGame.Instance.AddSound("InvaderUFO");

            // Lives...

            lifeDisplay = new HorizontalStack();
            lifeDisplay.HorizontalAlignment = EHorizontalAlignment.Left;
            lifeDisplay.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeDock.Children.Add(lifeDisplay);

            // Create particle types...

            ArcadeGameState.ArcadeParticleSystem.AddParticleType("InvaderExplode", new SimplePhysicsParticle()
            {
                Frames = new int[1],
                Duration = 1.0f,
                DurationRand = 0.5f,
                DX = 0.0f,
                DY = ArcadeGameState.ArcadePixelScale * -30.0f,
                VelocityRand = ArcadeGameState.ArcadePixelScale * 15.0f,
                Gravity = ArcadeGameState.ArcadePixelScale * 144,
				Fade = true,
			});

            // Start positions...
			
			InvaderStartY = ArcadeScreenRectangle.Top + ArcadeGameState.ArcadePixelScale * 40;
            // The invader band spans 85 scaled pixels either side of the screen centre. DropDown
            // triggers when an invader's middle crosses either edge.
            MinInvaderX = ArcadeScreenRectangle.Center.X - ArcadeGameState.ArcadePixelScale * 85;
            MaxInvaderX = ArcadeScreenRectangle.Center.X + ArcadeGameState.ArcadePixelScale * 85;
            // BaseY is the ground line: the player stands on it, bombs burst below it, and bunkers
            // sit 30 scaled pixels above it.
            BaseY = ArcadeScreenRectangle.Bottom - ArcadeGameState.ArcadePixelScale * 30;

            (ArcadeGameState.ArcadeParticleSystem.GetParticleType("InvaderExplode") as SimplePhysicsParticle).BaseY = BaseY;

            // Button creation...
			
			HorizontalStack hs = new HorizontalStack();
            hs.HorizontalAlignment = EHorizontalAlignment.Left;
            hs.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeButtonDock.Children.Add(hs);
            hs.Children.Add(new ScalableTouchButton("Left", "ArrowLeft"));
            hs.Children.Add(new ScalableTouchButton("Right", "ArrowRight"));

            // The fire button is named ArcadeButton1, which is the input InvaderPlayer polls to
            // shoot.
            arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeButton1", "FireButton")
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                VerticalAlignment = EVerticalAlignment.Bottom
            });
        }

        public override void StartGame()
        {
            base.StartGame();

            Wave = 0;
            // Reset runs before the player is created because it removes every object from the
            // scene.
            Reset();

            // Three lives are shown as two icons, because the display leaves out the life in play.
            numLives = 3;
            UpdateLifeDisplay();
            ResetUFO();

            // Player...
            
            Player = new InvaderPlayer();
            PixGame.Instance.AddObject(Player);
            // Centres the player horizontally with its bottom edge resting on BaseY.
            Player.X = ArcadeScreenRectangle.Center.X - Player.Width / 2;
            Player.Y = BaseY - Player.Height;
        }

        public override void StopGame()
        {
            base.StopGame();
        }

        /// <summary>
        /// Reset the level.
        /// </summary>
        private void Reset()
        {
            Scene.RemoveAllObjects();
            scene.AddObject(gameBackground);

            Moved = false;
            ResetNextFrame = false;

            // The count is 55 from the grid size, matching the five Fill calls that populate every
            // cell.
            NumInvaders = allInvaders.GetLength(0) * allInvaders.GetLength(1);
            // Row 0 (top) gets type 1, rows 1 and 2 get type 2, and rows 3 and 4 get type 3. Since
            // InvaderShot scores (4 - Type) * 10, these rows are worth 30, 20 and 10 points.
            Fill(0, 1);
            Fill(1, 2);
            Fill(2, 2);
            Fill(3, 3);
            Fill(4, 3);

            // Bunkers...

            bunkers.Clear();
            // Splits the invader band into four equal slots with a bunker centred in each. At
            // scale 1 the band is 170 wide, so d is 42 after integer division and the bunker
            // centres sit 21, 63, 105 and 147 past MinInvaderX.
            int d = (MaxInvaderX - MinInvaderX) / 4;
            int x = MinInvaderX;

            for (int i = 0; i < 4; i++)
            {
                InvaderBunker b = new InvaderBunker();
                b.X = x + d / 2 - b.Width / 2;
                b.Y = BaseY - ArcadeGameState.ArcadePixelScale * 30;
                bunkers.Add(b);
                x += d;
                PixGame.Instance.AddObject(b);
            }
        }

        /// <summary>
        /// Fill a row with a type of invaders.
        /// </summary>
        /// <param name="row">Row to fill.</param>
        /// <param name="invaderType">Invader number to use.</param>
        private void Fill(int row, int invaderType)
        {
            for (int x = 0; x < allInvaders.GetLength(0); x++)
            {
                Invader i = new Invader(invaderType);
                // Columns 0 to 10 map to offsets of -5.5 to 4.5 times 14 scaled pixels from the
                // centre, which is -77 to +63 at scale 1, truncated by the int cast.
                i.X = ArcadeScreenRectangle.Center.X + (int)((x - 5.5f) * ArcadeGameState.ArcadePixelScale * 14);
                // Rows are spaced 13 scaled pixels apart, going down from InvaderStartY.
                i.Y = InvaderStartY + row * ArcadeGameState.ArcadePixelScale * 13;
                scene.AddObject(i);
                // The grid keeps every invader even after it leaves the scene, which is why the
                // bomb scan checks Dead.
                allInvaders[x, row] = i;
            }
        }

        /// <summary>
        /// Update the life display.
        /// </summary>
        private void UpdateLifeDisplay()
        {
            lifeDisplay.Children.Clear();

            // Draws one icon per reserve life: numLives 3 draws two, and 1 or 0 draws none.
            for (int i = 0; i < numLives - 1; i++)
            {
                lifeDisplay.Children.Add(new ImageElement("InvaderPlayer")
                {
                    HorizontalPadding = ArcadeGameState.ArcadePixelScale * 2
                });
            }

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// Reset the UFO timer.
        /// </summary>
        public void ResetUFO()
        {
            // Called at game start and again after each UFO launch.
            nextUFOseconds = 20.0f + PixGame.Random.Next() * 20.0f;
        }

        public void PlayerDie()
        {
            PlayerDie(false);
        }

        /// <summary>
        /// Respawn the player.
        /// </summary>
        public void PlayerDie(bool forceGameOver)
        {
            Player.Die();
            // UpdateGame decides between respawn and game over once this 1.5 second delay runs
            // out.
            playerRespawnSeconds = 1.5f;

            if (forceGameOver)
            {
                // A forced death zeroes the lives, so the timer ends in GameOver instead of a
                // respawn.
                numLives = 0;
            }
            else
            {
                numLives--;
            }
        }
		
		public override void UpdateGame(float secondsElapsed)
		{
            base.UpdateGame(secondsElapsed);

            // The rest of the update is skipped on the rebuild frame, so the new wave's invaders
            // are first checked on the following frame.
            if (ResetNextFrame)
            {
                Reset();
                return;
            }

            if (!Player.Active)
            {
                playerRespawnSeconds -= secondsElapsed;
                if (playerRespawnSeconds < 0)
                {
                    // Lives were already reduced in PlayerDie, so zero here means none are left.
                    // The icons are refreshed only on respawn, so an icon disappears when the
                    // player reappears.
                    if (numLives == 0)
                    {
                        GameOver();
                        return;
                    }

                    UpdateLifeDisplay();
                    // The same InvaderPlayer object is re-added, so it keeps the position where it
                    // died.
                    PixGame.Instance.AddObject(Player);
                }
            }

            // Many invaders can set Moved in one frame, but this block consumes it once and
            // alternates between the two step sounds.
            if (Moved)
            {
                if (moveSound)
                {
                    PixGame.Instance.PlaySound("InvaderMove1");
                }
                else
                {
                    PixGame.Instance.PlaySound("InvaderMove2");
                }

                moveSound = !moveSound;
                Moved = false;

                // Bombs are only considered on frames where the formation stepped and the player
                // is in play, and only when the random draw is below 0.6.
                if (Player.Active && PixGame.Random.Next() < 0.6f)
                {
                    // Fire bullet...

                    int c = PixGame.Random.Next(allInvaders.GetLength(0));

                    // Scans the chosen column from the bottom row up, so the lowest living invader
                    // drops the bomb. A column with no survivors drops nothing on that step.
                    for (int r = allInvaders.GetLength(1) - 1; r >= 0; r--)
                    {
                        Invader i = allInvaders[c, r];

                        if (!i.Dead)
                        {
                            var b = new InvaderBomb();
                            // Centres the bomb under the invader, starting at the invader's bottom
                            // edge.
                            b.X = i.X + (i.Width - b.Width) / 2;
                            b.Y = i.BoundingBox.Bottom;
                            PixGame.Instance.AddObject(b);

                            break;
                        }
                    }
                }
            }

            // The first invader past a bound triggers DropDown and the loop stops, so the
            // formation drops once. After the flip, that invader's new Direction makes it test the
            // opposite bound, so it does not trigger again on the next frame.
            foreach (Invader i in PixGame.Instance.GetCollisionGroup("Invader"))
            {
                if (i.Direction > 0)
                {
                    if (i.MidX > MaxInvaderX)
                    {
                        DropDown();
                        break;
                    }
                }
                else
                {
                    if (i.MidX < MinInvaderX)
                    {
                        DropDown();
                        break;
                    }
                }
            }

            nextUFOseconds -= secondsElapsed;
            if (nextUFOseconds < 0)
            {
                var ufo = new InvaderUFO();
                // The UFO flies 15 scaled pixels above the top invader row, the same height at
                // which InvaderShot expires.
                ufo.Y = Instance.InvaderStartY - ArcadeGameState.ArcadePixelScale * 15;
                // Picks a random side: either just off the left edge moving right, or at the right
                // edge moving left.
                if (PixGame.Random.Next() < 0.5f)
                {
                    ufo.X = Instance.ArcadeScreenRectangle.X - ufo.Width;
                    ufo.DX = ArcadeGameState.ArcadePixelScale * 40;
                }
                else
                {
                    ufo.X = Instance.ArcadeScreenRectangle.Right;
                    ufo.DX = ArcadeGameState.ArcadePixelScale * -40;
                }
                Scene.AddObject(ufo);

                ResetUFO();
            }
        }

        /// <summary>
        /// Drop all invaders down a row and reverse direction.
        /// </summary>
        private void DropDown()
        {
            foreach (Invader i in PixGame.Instance.GetCollisionGroup("Invader"))
            {
                // Every invader in the group flips Direction together, keeping the formation
                // moving as one, and drops 7 scaled pixels.
                i.Direction *= -1;
                i.Y += ArcadeGameState.ArcadePixelScale * 7;
            }
        }
	}
}
