/*
 * Drives the claw arm. When idle, axis input accelerates it along the rail, with damping and
 * clamps at the margins. Trigger, from the button or the timer, sends it down until it is near the
 * floor, where the jaw closes. It then rises back to StartY and slides left to StartX, where the
 * jaw reopens and StopGame ends the round. A close enough grab pins the mouse to the jaw until it
 * slips three times. A vertical rod is resized to the arm each frame, and a motor sound loops
 * while the arm moves.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using PixelEngine.Utility;

namespace Vacation
{
    public class JawController : PixEntity, IFishingLineEndpoint
	{
        /// <summary>
        /// Set by Trigger and cleared on return to StartX; while it is set, player input is ignored
        /// and JawGame stops its countdown.
        /// </summary>
        public bool Triggered { get; private set; } = false;

        private float Drag = .2f;

        private Vector2 mouseOffset;

        private float slipSeconds = 0;

        /// <summary>
        /// How close the grab was: 1 when the jaw and mouse centers line up, falling to 0 at five
        /// scaled pixels apart. A higher grip gives longer waits between slips.
        /// </summary>
        float grip;

        bool gotMouse = false;

        int numSlip = 0;

        PixSoundInstance motorSound;

        public JawController()
        {
            Image = PixGame.Instance.SingleWhitePixelImage;
            SrcRectangle = new Rectangle(0, 0, JawGame.PixelScale * 8, JawGame.PixelScale * 8);
            Depth = .3f;

            rodUpDown = new NinePatchDrawable(PixGame.Instance.GetImage("RodUpDown"));
            rodUpDown.Depth = .4f;
            rodUpDown.Width = JawGame.PixelScale * 4;
            rodUpDown.Y = JawGame.Instance.ArcadeScreenRectangle.Y + JawGame.PixelScale * 2;
        }

        public Vector2 Offset
        {
            get { return new Vector2(JawGame.PixelScale * 3, JawGame.PixelScale * 7); }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Scene.AddObject(rodUpDown);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Scene.RemoveObject(rodUpDown);

            if (motorSound != null)
            {
                motorSound.Stop();
                motorSound = null;
            }
        }

        public void Trigger()
        {
            Triggered = true;
            // Positive DY moves down, so the drop runs at 20 scaled pixels per second with
            // sideways motion stopped.
            DY = JawGame.PixelScale * 20;
            DX = 0;
        }

        private void UpdateSlip()
        {
            slipSeconds = grip + (float)PixGame.Random.Next() * grip * 2.2f;
        }

        NinePatchDrawable rodUpDown;

        public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

            rodUpDown.X = X + JawGame.PixelScale * 2;
            rodUpDown.Height = Y - JawGame.Instance.ArcadeScreenRectangle.Y;

            float input = 0;
            if (JawGame.Instance.InGame)
            {
                input = PixGame.InputManager.GetAxis("MoveLeftRight");
            }

            if (Triggered)
            {
                if(DY > 0)
                {
                    // The turnaround point is 40 scaled pixels above the floor line, and the jaw
                    // closes there whether or not the mouse is caught.
                    if(BoundingBox.Bottom > JawGame.Instance.BaseY - JawGame.PixelScale * 40)
                    {
                        DY = -DY;
                        JawGame.Instance.Jaw.Animation.PlaySequence("Closed");
                        PixGame.Instance.PlaySound("DefaultItem");

                        //check for mouse collision
                        float diff = System.Math.Abs(JawGame.Instance.Jaw.MidX - JawGame.Instance.Mouse.MidX);
                        // Only horizontal centers are compared. With PixelScale 4 the window is 20
                        // pixels, and a diff of 5 gives grip 1 - 5/20 = 0.75.
                        if(diff < JawGame.PixelScale * 5)
                        {
                            gotMouse = true;
                            grip = 1 - (diff / (JawGame.PixelScale * 5));
                            mouseOffset = JawGame.Instance.Mouse.Position - JawGame.Instance.Jaw.Position;
                            numSlip = 0;
                            UpdateSlip();
                        }
                    }
                }
                else if(DY < 0)
                {
                    if(Y < JawGame.Instance.StartY)
                    {
                        Y = JawGame.Instance.StartY;
                        DY = 0;
                        DX = -JawGame.PixelScale * 30;
                    }
                }

                // Reaching home ends the round: the jaw reopens, any held mouse is let go to fall
                // under its own gravity, and StopGame returns the game to waiting for a coin.
                if(X < JawGame.Instance.StartX)
                {
                    X = JawGame.Instance.StartX;
                    DX = 0;
                    JawGame.Instance.Jaw.Animation.PlaySequence("Open");
                    PixGame.Instance.PlaySound("DefaultItem");
                    gotMouse = false;
                    Triggered = false;

                    JawGame.Instance.StopGame();
                }
            }
            else
            {
                DX += input * JawGame.PixelScale * 150 * secondsElapsed;

                float f = DX * Drag * secondsElapsed * 15;
                if (System.Math.Abs(f) > System.Math.Abs(DX))
                {
                    DX = 0;
                }
                else
                {
                    DX -= f;
                }

                // The controller stops dead at the margins rather than rebounding as the jaw does.
                if (X < JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5)
                {
                    X = JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5;
                    DX = 0;
                }
                else if (BoundingBox.Right > JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5)
                {
                    X = JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5 - this.Width;
                    DX = 0;
                }

                if(JawGame.Instance.InGame && PixGame.InputManager.WasPressed("ArcadeButton1"))
                {
                    Trigger();
                }
            }

            if(input != 0 || Triggered)
            {
                if(motorSound == null)
                {
                    motorSound = PixGame.Instance.StartSound("MotorServo", true);
                }
            }
            else
            {
                if(motorSound != null)
                {
                    motorSound.Stop();
                    motorSound = null;
                }
            }

            if (gotMouse)
            {
                slipSeconds -= secondsElapsed;

                if(slipSeconds < 0)
                {
                    // Each slip lowers the mouse one scaled pixel relative to the jaw, and the
                    // third slip releases it.
                    mouseOffset.Y += JawGame.PixelScale;
                    numSlip++;
                    if(numSlip > 2)
                    {
                        gotMouse = false;
                    }
                    UpdateSlip();
                }

                JawGame.Instance.Mouse.X = JawGame.Instance.Jaw.X + mouseOffset.X;
                JawGame.Instance.Mouse.Y = JawGame.Instance.Jaw.Y + mouseOffset.Y;
                // Velocity is cleared each frame so gravity does not build up while the mouse is
                // carried; once released, it falls from rest.
                JawGame.Instance.Mouse.DX = 0;
                JawGame.Instance.Mouse.DY = 0;
            }
        }
    }
}
