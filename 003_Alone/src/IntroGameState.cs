/*
 * Runs the title intro: a bus scene with animated passengers and a vertically wobbling camera,
 * then a short credits display, then a switch to the InGame state. Start builds the scene and
 * starts an eight-step scripted sequence that fades in, animates the girl at the window, fades
 * out, plays the bus stopping, shows the credits and changes state. Update lets the player skip
 * straight to InGame, ties the looping bus sound to the screen fade and drives the wobble. The
 * step delegates read fields when they run, so Start sets girlOnBus and busSound before starting
 * the sequence last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using AdventureLib;
using FadeCredits = AloneXmas.FadeCredits;

namespace Alone
{
    public class IntroGameState : UIGameState
    {
        private ScriptedSequence introSequence;
        private PixDrawable schoolBus;
        private GirlOnBus girlOnBus;
        private PixSoundInstance busSound;
        /// <summary>
        /// desiredY is the wobble target; currentY eases toward it each Update and sets the
        /// camera's Y.
        /// </summary>
        private float desiredY, currentY;
        /// <summary>
        /// Cleared in the credits step, which stops the wobble and bus volume updates once the bus
        /// scene is gone.
        /// </summary>
        private bool doBus = true;
        private FadeCredits introCredits;
        private PixText pressStartText;
        private bool pressStartVisible = false;
        private ScreenFade screenFade;
        private LetterBox letterBox;
        private Dock mainDock;

        public IntroGameState()
            : base()
        {
            // Shut down when not visible
            UpdateWhenPaused = false;

            DrawScene = true;

            mainDock = new Dock();
            Element = mainDock;

            letterBox = new LetterBox();
            mainDock.Children.Add(letterBox);

            // The intro will be a scene where the credits are playing in the background
            introSequence = new ScriptedSequence();
            introSequence.Steps = new List<SequenceStep>
            {
                new SequenceStep()
                {
                    // The first six steps take 10 + 1 + 3 + 3 + 1.5 + 5 = 23.5 seconds before the
                    // credits step begins.
                    StepLengthSeconds = 10,
                    StartAction = delegate() {
                        screenFade.FadeIn(2); // Fade in 2 seconds
                    }
                },
                new SequenceStep()
                {
                    StepLengthSeconds = 1,
                    StartAction = delegate() {
                        girlOnBus.Animation.PlaySequence("StartOpen");
                    }
                },
                new SequenceStep()
                    {
                     StepLengthSeconds = 3,
                     StartAction = delegate() {
                         girlOnBus.Animation.PlaySequence("EndOpen");
                         PixGame.Instance.PlaySound("OpenWindow");
                     }   
                     },
                new SequenceStep()
                    {
                     StepLengthSeconds = 3,
                     StartAction = delegate() {
                         girlOnBus.SayText("<sigh>", 2);
                     }   
                     },
                new SequenceStep()
                {
                    StepLengthSeconds = 1.5f,
                    StartAction = delegate()
                    {
                        pressStartVisible = false;
                        PixGame.Instance.RemoveObject(pressStartText);
                        screenFade.FadeOut(1.5f);
                    }
                },
                new SequenceStep()
                {
                    StepLengthSeconds = 5,
                    StartAction = delegate()
                    {
                        // busSound is nulled here while doBus is still true, which is why Update
                        // and Stop both check it for null.
                        busSound.Stop();
                        busSound = null;
                        PixGame.Instance.PlaySound("BusStop");
                    }
                },
                new SequenceStep()
                {
                    FinishCheck = delegate(ScriptedSequence s)
                    {
                        // This step ends only when the credits report Finished, so its length
                        // follows the credits, not a fixed time.
                        return introCredits.Finished;
                    },
                    StartAction = delegate()
                    {
                        doBus = false;
                        // introSequence is the only object kept, so the sequence keeps running
                        // into its last step after the bus scene is cleared.
                        PixGame.Instance.RemoveAllObjectsExcept(introSequence);
                        screenFade.FadeIn(0);
                        PixGame.Instance.AddObject(introCredits);
                    }
                },
                new SequenceStep()
                {
                    StartAction = delegate()
                    {
                        // Reached after the credits; Update makes the same switch early on skip
                        // input.
                        PixGame.Instance.SetGameState("InGame");
                    }
                }
            };

            pressStartText = new PixText();
            pressStartText.Text = "Press Start";
            // Centred horizontally: on an 800-pixel-wide screen a 100-pixel-wide text starts at X
            // 350.
            pressStartText.X = (PixGame.Instance.ScreenWidth - pressStartText.Width) / 2;
            pressStartText.Y = PixGame.Instance.ScreenHeight * .6f;

            introCredits = new FadeCredits();
            introCredits.Credits = new string[] { 
                "Quiet, Please!",
                "A Brarafen Software Game"
            };
            introCredits.Centered = true;

            // Skip button
            mainDock.Children.Add(new TouchButton("Interrupt") { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom });
            
            // Created after the sequence that uses it; this works because the step delegates read
            // the field only when they run.
            screenFade = new ScreenFade(PixColor.Black, .01f);
        }

        #region Update and Render

        public override void Start()
        {
            base.Start();

            pressStartVisible = false;

            schoolBus = new PixDrawable();
            schoolBus.Image = PixGame.Instance.GetImage("Schoolbus");
            schoolBus.Depth = .6f;
            schoolBus.Scale = PixGame.PixelScale;
            float currentX = (PixGame.Instance.ScreenWidth - schoolBus.Width) / 2;
            // These are locals; the field that drives the wobble is set further down through
            // this.currentY.
            float currentY = (PixGame.Instance.ScreenHeight - schoolBus.Height) / 2;
            schoolBus.X = currentX;
            schoolBus.Y = currentY;

            PixGame.Instance.BackgroundColor = PixColor.Black;
            PixGame.Instance.AddObject(screenFade);
            PixGame.Instance.AddObject(schoolBus);

            BusTire tire = new BusTire();
            // The tires, the girl and the kids are all placed at offsets from the bus's top-left
            // corner, so they line up with the centred bus.
            tire.X = currentX + PixGame.PixelScale * 23;
            tire.Y = currentY + PixGame.PixelScale * 63;
            PixGame.Instance.AddObject(tire);

            tire = new BusTire();
            tire.X = currentX + PixGame.PixelScale * 117;
            tire.Y = currentY + PixGame.PixelScale * 63;
            PixGame.Instance.AddObject(tire);

            busSound = PixGame.Instance.StartSound("Bus", true);
            // Starts silent; Update then sets the volume from screenFade.CurrentValue while the
            // bus scene runs.
            busSound.SetVolume(0);

            desiredY = 0;

            girlOnBus = new GirlOnBus();
            girlOnBus.X = currentX + PixGame.PixelScale * 63;
            girlOnBus.Y = currentY + PixGame.PixelScale * 14;
            girlOnBus.Animation.PlaySequence("Sit");
            PixGame.Instance.AddObject(girlOnBus);

            KidOnBus kid = new KidOnBus();
            kid.X = currentX + PixGame.PixelScale * -3;
            kid.Y = currentY + PixGame.PixelScale * 14;
            kid.Animation.PlaySequence("Kid0");
            PixGame.Instance.AddObject(kid);

            kid = new KidOnBus();
            kid.X = currentX + PixGame.PixelScale * 19;
            kid.Y = currentY + PixGame.PixelScale * 14;
            kid.Animation.PlaySequence("Kid1");
            PixGame.Instance.AddObject(kid);

            kid = new KidOnBus();
            kid.X = currentX + PixGame.PixelScale * 41;
            kid.Y = currentY + PixGame.PixelScale * 14;
            kid.Animation.PlaySequence("Kid2");
            PixGame.Instance.AddObject(kid);

            kid = new KidOnBus();
            kid.X = currentX + PixGame.PixelScale * 85;
            kid.Y = currentY + PixGame.PixelScale * 14;
            kid.Animation.PlaySequence("Kid3");
            PixGame.Instance.AddObject(kid);

            kid = new KidOnBus();
            kid.X = currentX + PixGame.PixelScale * 107;
            kid.Y = currentY + PixGame.PixelScale * 14;
            kid.Animation.PlaySequence("Kid4");
            PixGame.Instance.AddObject(kid);

            kid = new KidOnBus();
            kid.X = currentX + PixGame.PixelScale * 129;
            kid.Y = currentY + PixGame.PixelScale * 14;
            kid.Animation.PlaySequence("Kid5");
            PixGame.Instance.AddObject(kid);

            // The wobble starts at a random offset; desiredY was reset to 0 above, so the camera
            // first eases back toward 0.
            this.currentY = PixGame.Random.Next() * PixGame.PixelScale * 2;
            doBus = true;

            // The visible area is as wide as the bus and centred on it, starts one
            // DefaultTextHeight above the bus top and, since the height adds that text height and
            // subtracts 2 * PixelScale, ends 2 scaled pixels above the bus bottom.
            letterBox.SetVisibleArea(new Rectangle((PixGame.Instance.ScreenWidth - (int)schoolBus.Width) / 2, (PixGame.Instance.ScreenHeight - (int)schoolBus.Height) / 2 - (int)TextBox.DefaultTextHeight, (int)schoolBus.Width, (int)schoolBus.Height + (int)TextBox.DefaultTextHeight - PixGame.PixelScale * 2));

            PixGame.Instance.AddObject(introSequence);
            // The sequence is added to the game as an object and started only after every object
            // its steps use exists.
            introSequence.Start();
        }

        public override void Stop()
        {
            base.Stop();

            // Stop sound from playing
            if (busSound != null)
            {
                // Needed when the state is left before the bus-stop step has stopped and nulled
                // the sound itself.
                busSound.Stop();
                busSound = null;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // On touch devices only the on-screen Interrupt button skips; elsewhere any initial
            // input does while pressStartVisible is false. Returning right after the state change
            // skips the bus updates for this frame.
            if (PixGame.SupportsTouch)
            {
                if (PixGame.InputManager.WasClicked("Interrupt"))
                {
                    PixGame.Instance.SetGameState("InGame");
                    return;
                }
            }
            else
            {
                if (!pressStartVisible && PixGame.InputManager.GetInitialInput(true, true))
                {
                    PixGame.Instance.SetGameState("InGame");
                    return;
                }
            }

            if (doBus)
            {
                if (busSound != null)
                {
                    busSound.SetVolume(screenFade.CurrentValue);
                }

                // A new wobble target is picked when Random.Next() is below .05; the chance
                // applies per Update call and is not scaled by secondsElapsed.
                if (PixGame.Random.Next() < .05)
                {
                    desiredY = PixGame.Random.Next() * PixGame.PixelScale * 2;
                }

                // Moves 4% of the remaining gap each call: from 0 toward a target of 5, currentY
                // becomes 0.2, then 0.392.
                currentY = PixUtil.Lerp(currentY, desiredY, .04f);

                // The cast to int snaps the camera to whole pixels.
                PixGame2D.Instance.CameraY = (int)currentY;
            }
        }

        #endregion
    }

    public class BusTire : PixEntity
    {
        public BusTire()
        {
            this.Animation = new PixAnimation("BusTire");
            // Two frames that loop; the sequence is only started in AddedToGame, once the tire is
            // in the game.
            this.Animation.AddSequence("Rotate", new int[] { 0, 1 }, 7, true);
            Scale = PixGame.PixelScale;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            Animation.PlaySequence("Rotate");
        }
    }

    public class GirlOnBus : Speaker
    {
        public GirlOnBus()
        {
            this.Animation = new PixAnimation("GirlOnBus");
            this.Animation.AddSequence("Sit", new int[] { 0 }, 0, false);
            this.Animation.AddSequence("StartOpen", new int[] { 1 }, 0, false);
            // StartOpen and EndOpen are played by the intro sequence's second and third steps;
            // EndOpen does not loop.
            this.Animation.AddSequence("EndOpen", new int[] { 2, 3 }, .6f, false);
            SpeechYOffset = PixGame.PixelScale * 7;
            this.Scale = PixGame.PixelScale * 2;
            this.SimpleDraw = true;
        }

        /// <summary>
        /// Returns true with no condition, so this speaker can be given text at any time.
        /// </summary>
        public override bool CanSpeak()
        {
            return true;
        }
    }

    public class KidOnBus : PixEntity
    {
        public KidOnBus()
        {
            this.Animation = new PixAnimation("KidsOnBus");
            // The six sequences reuse the same frame pairs with different timing values; Start
            // gives each kid a different one, so the kids move out of step.
            this.Animation.AddSequence("Kid0", new int[] { 4, 5 }, 1.3f, true);
            this.Animation.AddSequence("Kid1", new int[] { 0, 1 }, .6f, true);
            this.Animation.AddSequence("Kid2", new int[] { 2, 3 }, 1.2f, true);
            this.Animation.AddSequence("Kid3", new int[] { 4, 5 }, .9f, true);
            this.Animation.AddSequence("Kid4", new int[] { 0, 1 }, 1.8f, true);
            this.Animation.AddSequence("Kid5", new int[] { 2, 3 }, 1.5f, true);
            // The kids and the girl are drawn at twice PixelScale, while the bus and tires use
            // PixelScale.
            Scale = PixGame.PixelScale * 2;
        }
    }
}
