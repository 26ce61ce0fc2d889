/*
 * Controls the ice cream kid and the short-lived running kid that replaces him. When added to the
 * game, the kid checks each arcade cabinet and marks whether the player holds any top score,
 * remembering the first such game. That flag sets his action text and chooses between two scripted
 * scenes on interaction. Each scene is a chain of speech callbacks that freezes the player and
 * unfreezes at the end. In the winning scene the kid is removed, a running kid exits off camera
 * and an arcade kid is placed in the arcade. Idle chatter runs on a timer only while the player is
 * free and silent.
 */
using System;
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class IceCreamKid : MovingActor
    {
        private string gameName;
        static IceCreamKid instance;
        public static IceCreamKid Instance { get { return instance; } private set => instance = value; }

        public override string ActionString
        {
            get
            {
                // Despite its name, haveHiScores is true when the kid still holds every top score.
                if (haveHiScores)
                {
                    return "Talk to Dieter Jr.";
                }
                else
                {
                    return "Brag about Hi Score";
                }
            }
        }

        private RandomBucket<string> speechBucket;
        private float speechSeconds;
        private bool haveHiScores;

        public IceCreamKid()
        {
            Instance = this;
            Animation = new PixAnimation("IceCreamKid");
            Animation.AddSequence("EatIceCream", new int[] { 0, 1, 1, 0, 0, 0, 1 }, 1f, true);
            Animation.PlaySequence("EatIceCream");
            Depth = 0.65f;
            Name = "Dieter Jr.";

            speechBucket = new RandomBucket<string>();
            speechBucket.Add("Yum! I love Ice Cream\nalmost as much as\nvideo games!");
            speechBucket.Add("<Slurp>");
            speechBucket.Add("I deserve two Ice Creams\nbecause I've got all\nthe game Hi Scores!");
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Assume the kid holds every top score until a cabinet shows the player in first
            // place.
            haveHiScores = true;
            // Check if the player holds any of the hi scores
            Arcade arcade = AdventureGameState.Instance.GetRoom("Arcade") as Arcade;
            foreach (ArcadeCabinet cabinet in arcade.ArcadeCabinets)
            {
                HiScoreGameState arcadeState = cabinet.GameState as HiScoreGameState;
                // Only the top entry of each cabinet's table is checked; the first cabinet led by
                // the player sets gameName and stops the search.
                if (arcadeState.HiScores[0].IsPlayerScore)
                {
                    haveHiScores = false;
                    gameName = cabinet.Name;
                    break;
                }
            }
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                // Running into the kid
                if (haveHiScores)
                {
                    // The taunting scene plays only once, tracked by a save key; later visits get
                    // a single remark from the player.
                    if (PixSaveState.HasKey("TalkedAboutIceCream"))
                    {
                        // An empty line is said, apparently to replace whatever the kid was
                        // saying.
                        SayText("");
                        AdventureGameState.Instance.Player.SayText("I don't think he's\ngoing to give me\nan Ice Cream Cone.");
                    }
                    else
                    {
                        SayText("");
                        PixSaveState.SetBool("TalkedAboutIceCream", true);

                        // The player is frozen for the whole exchange and walks to five pixels
                        // left of the kid; each line starts from the previous line's completion
                        // callback, so the order is fixed.
                        AdventureGameState.Instance.Player.Freeze();
                        AdventureGameState.Instance.Player.GoToX(X - PixGame.PixelScale * 5, delegate
                        {
                            AdventureGameState.Instance.Player.Animation.PlaySequence("WalkRight");
                            AdventureGameState.Instance.Player.SayText("Enjoying that\nIce Cream?", 3, delegate
                            {
                                SayText("You don't have\nan Ice Cream.", 3, delegate
                                {
                                    AdventureGameState.Instance.Player.SayText("Nope.", 2, delegate
                                    {
                                        SayText("I have *two*\nIce Creams.", 3, delegate
                                        {
                                            AdventureGameState.Instance.Player.SayText("Yep.", 2, delegate
                                            {
                                                SayText("HaHaHaHaHa!", 2, delegate
                                                {
                                                    AdventureGameState.Instance.Player.SayText("Now that's just\nmean...", 3);
                                                    AdventureGameState.Instance.Player.Unfreeze();
                                                    // Delays the kid's next idle chatter for seven
                                                    // seconds after the scene.
                                                    speechSeconds = 7;
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                }
                else
                {
                    AdventureGameState.Instance.Player.Freeze();
                    AdventureGameState.Instance.Player.GoToX(X - PixGame.PixelScale * 5, delegate
                    {
                        SayText("");
                        AdventureGameState.Instance.Player.Animation.PlaySequence("WalkRight");
                        AdventureGameState.Instance.Player.SayText("I got the Hi Score\nin " + gameName + "!", 3, delegate
                        {
                            // The win is saved before the kid reacts.
                            PixSaveState.SetBool("BeatDeiter", true);
                            SayText("What!?\nImpossible!", 3, delegate
                            {
                                RunningKid runningKid;

                                runningKid = new RunningKid();
                                runningKid.X = this.X;
                                // The running kid stands on this room's floor at the kid's
                                // position.
                                runningKid.Y = this.Room.FloorMid - runningKid.Height;
                                runningKid.Room = this.Room;
                                this.Scene.AddObject(runningKid);
                                // The run target is one sprite width left of the camera's X, so
                                // the runner leaves the screen before being removed.
                                runningKid.GoToX(Scene.CameraX - runningKid.Width, delegate
                                {
                                    this.Scene.RemoveObject(runningKid);
                                    Room arcadeRoom = AdventureGameState.Instance.GetRoom("Arcade");
                                    ArcadeKid arcadeKid = new ArcadeKid();
                                    // The replacement kid is placed in the arcade 50 pixels from
                                    // its start X, and only then is the player unfrozen.
                                    arcadeKid.X = arcadeRoom.StartX + PixGame.PixelScale * 50;
                                    arcadeRoom.AddObject(arcadeKid, arcadeRoom.FloorMid);
                                    AdventureGameState.Instance.Player.Unfreeze();
                                });
                                // Runs right after the runner starts, so the ice cream kid
                                // vanishes while the runner is still on screen; the runner
                                // callback uses this.Scene and this.Room afterwards.
                                this.Room.RemoveObject(this);
                            });
                        });
                    });
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The countdown pauses while the player is frozen or speaking, so chatter never talks
            // over a scene.
            if (AdventureGameState.Instance.Player.CanMove && !AdventureGameState.Instance.Player.Speaking)
            {
                speechSeconds -= secondsElapsed;
                if (speechSeconds < 0)
                {
                    SayText(speechBucket.Choose());

                    // Next(10) yields 0 to 9, so chatter repeats every 5 to 14 seconds.
                    speechSeconds = 5 + PixGame.Random.Next(10);
                }
            }
        }

    }

    /// <summary>
    /// The arcade kid sprite set up with walk sequences and a high run speed, used only to run out
    /// of the scene.
    /// </summary>
    public class RunningKid : MovingActor
    {
        public RunningKid()
        {
            Animation = new PixAnimation("ArcadeKid");
            Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            Animation.AddSequence("Play", new int[] { 3, 4 }, 0, false);
            Animation.AddSequence("WalkLeft", new int[] { 1, 2 }, 1f, true);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");
            Depth = 0.33f;
            RunSpeed = 400 * PixGame.PixelScale;
        }
    }
}
