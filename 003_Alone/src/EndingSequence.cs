/*
 * Plays the ending: once added to the game it fades the scene out, then clears the scene and shows
 * scrolling credits, which call the game-over screen when they finish. This object owns and steps
 * its own two-step scripted sequence instead of adding it to the game, so the ending depends on
 * this object staying in the scene. While it runs it also watches for the Interrupt input and
 * turns off depth sorting once the fade reaches level 1, restoring it on removal.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using ScrollingCredits = AloneXmas.ScrollingCredits;

namespace Alone
{
    public class EndingSequence : PixObject
    {
        private ScriptedSequence endSequence;
        private ScrollingCredits credits;

        public EndingSequence()
        {
            // The credits enter the scene only in the second step. FinishAction is bound to
            // InGame.Instance when this constructor runs, so that instance must already exist
            // here.
            credits = new ScrollingCredits 
            { 
                Credits = new string[] {
                    "Quiet, Please!",
                    "",
                    "",
                    "A Brarafen Software Game",
                    "http://BrarafenSoftware.example",
                    "Facebook: BrarafenSoftware",
                    "Twitter: @BrarafenSoft",
                    "",
                    "",
                    "Programming, Art, Sound:",
                    "",
                    " Sam Kellerby",
                    "",
                    "",
                    "Game Design:",
                    "",
                    " Sam Kellerby",
                    " Lena Varga",
                    "",
                    "",
                    "Playtesting:",
                    "",
                    " Lena Varga",
                    " Paul Dressler",
                    " Omar Lindqvist",
                    " Elemental Focus",
                    " Smudged Cat Games",
                    " Frog The Door Games",
                    " Jonas Pettry",
                    " Soulfire Software",
                    " Gamefarm",
                    " Victor Hale",
                    " Eric Dunmore",
                    "",
                    "",
                    "Font:",
                    "",
                    "Kenta Morisawa",
                    "",
                    "",
                    "Thanks to the following",
                    "freesound.org users:",
                    "",
                    " creakfloor",
                    " bluekettle",
                    " dustmote",
                    " reedpipe",
                    " lowhum",
                    " paper lantern",
                    " mossy",
                    " AuntRosalind",
                    " tonewerk",
                    " fieldmic",
                    " Brannock",
                    " pondsounds",
                    " latchkey",
                    " petergwinn",
                    " harold_t_fenwick",
                    " xvq2004",
                    " OskarBrandt",
                    " gableroof",
                    " zenith207",
                    " P1ppo",
                    " mistra",
                    " BandPass",
                    " MateoSerrano",
                    " kholtz",
                    " TrueUprightKeys"
                },
                FinishAction = InGame.Instance.ShowGameOver
            };

            endSequence = new ScriptedSequence
            {
                Steps = new List<SequenceStep>
                {
                    new SequenceStep
                    {
                        // The 5-second fade-out is given a 6-second step before the scene is torn
                        // down.
                        StepLengthSeconds = 6,
                        StartAction = delegate()
                        {
                            InGame.Instance.FadeOut(5);
                        }
                    },
                    new SequenceStep
                    {
                        StartAction = delegate()
                        {
                            InGame.Instance.InCredits = true;
                            PixGame2D.Instance.CameraX = PixGame2D.Instance.CameraY = 0;
                            // Keeping this object lets Update go on stepping the sequence and
                            // checking Interrupt after everything else is removed.
                            PixGame.Instance.RemoveAllObjectsExcept(this);
                            PixGame.Instance.Scene.AddObject(credits);
                            // FadeIn(0) undoes the earlier fade-out at once, so the credits show
                            // immediately on the black background.
                            InGame.Instance.FadeIn(0);
                            PixGame.Instance.BackgroundColor = PixColor.Black;
                        }
                    }
                }
            };
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // The sequence starts when the object enters the game, not at construction.
            endSequence.Start();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // Restores the global flag that Update sets, so depth sorting does not stay off after
            // the ending leaves the scene.
            PixGame.SuppressDepthSort = false;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (PixGame.InputManager.WasClicked("Interrupt"))
            {
                InGame.Instance.ShowCreditInterrupt();
                PixGame.InputManager.ClearPressed();
            }

            if (InGame.Instance.FadeLevel == 1)
            {
                // This is an exact comparison with 1, so sorting is switched off only once the
                // fade level reaches that value.
                PixGame.SuppressDepthSort = true;
            }

            // This is the only place the sequence advances, because it was never added to the game
            // as an object.
            endSequence.Update(secondsElapsed);
        }
    }
}
