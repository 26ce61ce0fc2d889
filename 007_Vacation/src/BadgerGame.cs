/*
 * Runs one round of a catch game on the arcade cabinet screen. StartGame resets three lives and
 * the first drop timer, and places a fresh badger. UpdateGame then steers the badger from the
 * left-right axis, spawns grubs on a timer and settles each grub in the collision group as caught
 * or landed. A caught grub adds ten to Score, and the third landed grub calls GameOver and ends
 * that frame's update.
 */
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The Badger cabinet: the badger runs along the bottom of the screen catching the grubs that
    /// fall, ten points each; every grub that lands costs one of three lives.
    /// </summary>
    public class BadgerGame : HiScoreGameState
    {
        private PixEntity badger;
        private int numLives;
        private float dropSeconds;
        private int baseY;

        public BadgerGame()
            : base("Badger", "Badger", 200, 200)
        {
            // The ground line sits ten scaled pixels above the screen bottom: the badger stands on
            // it, and a grub whose Y passes it counts as landed.
            baseY = ArcadeScreenRectangle.Bottom - ArcadePixelScale * 10;

            HorizontalStack hs = new HorizontalStack();
            hs.HorizontalAlignment = EHorizontalAlignment.Left;
            hs.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeButtonDock.Children.Add(hs);
            hs.Children.Add(new ScalableTouchButton("Left", "ArrowLeft"));
            hs.Children.Add(new ScalableTouchButton("Right", "ArrowRight"));
        }

        public override void StartGame()
        {
            base.StartGame();

            numLives = 3;
            dropSeconds = 1;

            badger = new PixEntity();
            badger.Image = PixGame.Instance.GetImage("Badger");
            badger.X = ArcadeScreenRectangle.Center.X - badger.Width / 2;
            badger.Y = baseY - badger.Height;
            scene.AddObject(badger);
        }

        public override void UpdateGame(float secondsElapsed)
        {
            base.UpdateGame(secondsElapsed);

            badger.DX = PixGame.InputManager.GetAxis("MoveLeftRight") * ArcadePixelScale * 100;
            // Clamps the current X so the badger stays between the screen's left edge and its
            // right edge minus its own width.
            badger.X = PixUtil.Clamp(badger.X, ArcadeScreenRectangle.X, ArcadeScreenRectangle.Right - badger.Width);

            // A grub every second and a half, falling at one speed.
            dropSeconds -= secondsElapsed;
            // The first grub falls one second into a game, because StartGame sets the timer to 1;
            // later grubs follow the reset below.
            if (dropSeconds < 0)
            {
                var grub = new PixEntity();
                grub.Image = PixGame.Instance.GetImage("BadgerGrub");
                grub.SetCollisionGroup("BadgerGrub");
                grub.X = ArcadeScreenRectangle.X + PixGame.Random.Next() * (ArcadeScreenRectangle.Width - grub.Width);
                grub.Y = ArcadeScreenRectangle.Y;
                grub.DY = ArcadePixelScale * 40;
                scene.AddObject(grub);
                dropSeconds = 1.5f;
            }

            foreach (PixEntity grub in scene.GetCollisionGroup("BadgerGrub"))
            {
                // The catch test runs before the landing test, so a grub still touching the badger
                // after passing the ground line scores instead of costing a life.
                if (PixelCollision.CheckCollision(grub, badger))
                {
                    scene.RemoveObject(grub);
                    Score += 10;
                    PixGame.Instance.PlaySound("Crunch");
                }
                else if (grub.Y > baseY)
                {
                    scene.RemoveObject(grub);
                    numLives--;
                    // Returning right after GameOver leaves any remaining grubs unchecked for this
                    // frame.
                    if (numLives == 0)
                    {
                        GameOver();
                        return;
                    }
                }
            }
        }
    }
}
