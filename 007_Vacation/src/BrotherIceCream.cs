/*
 * An actor plays a scripted scene the first time it enters play. The scene freezes the player
 * while the actor walks to near the end of the Beach room, says its line three times, drops two
 * falling scoops, then frees the player and starts crying. A save flag records that the drop
 * happened, so AddedToGame either starts the script or goes straight to crying. Handing it an ice
 * cream cone switches it to a looping eating animation and saves a second flag, which changes the
 * look-at text. Update advances the script only while neither the crying nor the eating animation
 * plays.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class BrotherIceCream : MovingActor
    {
        /// <summary>
        /// Its steps run in order, driven by Update. The last step starts "Cry", and once that
        /// happens Update stops advancing the script.
        /// </summary>
        private ScriptedSequence sequence;
        /// <summary>
        /// Countdown between tear bursts while the crying image is shown. It starts at zero, so the
        /// first burst comes on the first such update.
        /// </summary>
        private float crySeconds;

        public override string LookAtString
        {
            get
            {
                // Only ItemInteract writes this key, so the text changes once the cone has been
                // given and saved.
                if (PixSaveState.HasKey("BrotherHasIceCream"))
                    return "He seems happy, now.\nAnd more importantly,\nquiet!";
                else
                    return "He sure can turn on\nthe water works!";
            }
        }

        /// <summary>
        /// Choose picks one of these lines each time Cry finds the crying image on screen.
        /// </summary>
        RandomBucket<string> cryBucket = new RandomBucket<string>()
            .Add("WAAAH!", 3)
            .Add("I DROPPED MY\nICE CREAM!");

        /// <summary>
        /// The null entry means a pick can hand SayText no text at all.
        /// </summary>
        RandomBucket<string> eatBucket = new RandomBucket<string>()
            .Add(null, 20)
            .Add("Yum!")
            .Add("Slurp!")
            .Add("I got an\nICE CREAM!");

        public BrotherIceCream()
        {
            Animation = new PixAnimation("BrotherIceCream");
            Animation.AddSequence("WalkLeft", new int[] { 0, 1 });
            Animation.AddSequence("Talk", new int[] { 0, 1, 0, 0, 1, 0, 1 }, 5);
            Animation.AddSequence("Stand", new int[] { 2 });
            // Cry and Eat are passed in as callbacks. Cry tests the displayed image for 3, so only
            // that image triggers a line.
            Animation.AddSequence("Cry", new int[] { 3, 2 }, 0.5f, true, Cry);
            Animation.AddSequence("EatIceCream", new int[] { 4, 5, 5, 4, 4, 4, 5 }, 1, true, Eat);

            this.Depth = 0.19f;
            // Speed is multiplied by PixelScale, so it matches the scaled pixel grid.
            this.RunSpeed = 400 * PixGame.PixelScale;
            this.ObeyObjectBounds = true;
            this.CollisionPriority = 0.4f;

            this.Name = "Little Brother";

            sequence = new ScriptedSequence();

            sequence.Steps = new SequenceStep[]
            {
                new SequenceStep()
                {
                    // The first step faces the player right, freezes them, and sends this actor to
                    // 20 scaled pixels short of the Beach room's EndX. The step finishes once
                    // Moving turns false.
                    StartAction = () =>
                    {
                        AdventureGameState.Instance.Player.Animation.PlaySequence("WalkRight");
                        AdventureGameState.Instance.Player.Freeze();
                        GoToX(AdventureGameState.Instance.GetRoom("Beach").EndX - PixGame.PixelScale * 20);
                    },

                    FinishCheck = (s) =>
                    {
                        return !Moving;
                    }
                },

                new SequenceStep()
                {
                    StepLengthSeconds = 1
                },

                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // Each repeat lasts 3 seconds while its text is shown for 2, which leaves
                        // a pause between lines.
                        SayText("I got an\nICE CREAM!", 2);
                        this.Animation.PlaySequence("Talk");
                    },
                    StepLengthSeconds = 3
                },

                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        SayText("I got an\nICE CREAM!", 2);
                        this.Animation.PlaySequence("Talk");
                    },
                    StepLengthSeconds = 3
                },

                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // A cut-off version of the line, timed to end right before the drop step.
                        SayText("I got an...", 1.5f);
                        this.Animation.PlaySequence("Talk");
                    },
                    StepLengthSeconds = 1.5f
                },

                new SequenceStep()
                {
                    StartAction = DropIceCream,
                    StepLengthSeconds = 2
                },

                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // This step has no length or finish check. It starts "Cry", and from then
                        // on Update no longer calls sequence.Update.
                        AdventureGameState.Instance.Player.Unfreeze();
                        this.Animation.PlaySequence("Cry");
                    }
                },
            };
        }

        private void DropIceCream()
        {
            // The flag is saved before the scoops spawn, so a later AddedToGame skips the whole
            // scene.
            PixSaveState.SetBool("BrotherDroppedIceCream", true);
            PixSaveState.Save();

            SayText("Oops...", 1);
            this.Animation.PlaySequence("Stand");

            // Two scoops start a few scaled pixels apart. Both get a negative DY (thrown upward),
            // slightly different sideways speeds, and this actor's room.
            IceCreamScoop scoop = new IceCreamScoop();
            scoop.Color = new PixColor(122, 174, 66);
            scoop.X = X + PixGame.PixelScale * 4;
            scoop.Y = Y + PixGame.PixelScale * 2;
            scoop.DX = PixGame.PixelScale * 11;
            scoop.DY = -PixGame.PixelScale * 15;
            scoop.Room = this.Room;
            Scene.AddObject(scoop);

            scoop = new IceCreamScoop();
            scoop.Color = new PixColor(212, 81, 164);
            scoop.X = X + PixGame.PixelScale * 4;
            scoop.Y = Y + PixGame.PixelScale * 3;
            scoop.DX = PixGame.PixelScale * 10;
            scoop.DY = -PixGame.PixelScale * 15;
            scoop.Room = this.Room;
            Scene.AddObject(scoop);
        }

        private void Cry()
        {
            // The "Cry" loop alternates images 3 and 2, and only image 3 triggers a line.
            if (Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 3)
            {
                SayText(cryBucket.Choose(), 2);
            }
        }

        private void Eat()
        {
            // Chatter is held back while the player speaks, cannot move or is hidden, and while
            // this actor is already speaking.
            if (AdventureGameState.Instance.Player.Speaking ||
                !AdventureGameState.Instance.Player.CanMove || !AdventureGameState.Instance.Player.Visible)
                return;

            if (!Speaking)
            {
                SayText(eatBucket.Choose(), 2);
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // The flag persists in the save, so a reloaded game resumes crying instead of
            // replaying the script.
            if (PixSaveState.HasKey("BrotherDroppedIceCream"))
            {
                Animation.PlaySequence("Cry");
            }
            else {
                sequence.Start();
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is IceCreamCone;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Give Ice Cream to Little Brother";
        }

        public override void ItemInteract(InventoryItem item)
        {
            // Setting the player's Item to null takes the cone out of their hand before eating
            // starts.
            AdventureGameState.Instance.Player.Item = null;
            SayText("Yay!\nICE CREAM!", 3);
            Animation.PlaySequence("EatIceCream");
            PixSaveState.SetBool("BrotherHasIceCream", true);
            PixSaveState.Save();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (Animation.CurrentSequence.Name == "EatIceCream")
            {
                // The speech offset is raised by 4 scaled pixels while eating. The other branches
                // leave it unchanged.
                SpeechYOffset = PixGame.PixelScale * 4;
            }
            else if (Animation.CurrentSequence.Name == "Cry")
            {
                if (Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 3)
                {
                    // Tears come only while image 3 shows. When the countdown drops below zero,
                    // two splashes go out at −5 and +5 scaled pixels of speed and the countdown
                    // resets to 0.1 s. At 60 updates per second that gives a burst about every
                    // sixth or seventh update.
                    crySeconds -= secondsElapsed;
                    if (crySeconds < 0)
                    {
                        InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X + PixGame.PixelScale, Y + PixGame.PixelScale * 2, -PixGame.PixelScale * 5, 0, 0.1f, Color);
                        InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X + PixGame.PixelScale * 3, Y + PixGame.PixelScale * 2, PixGame.PixelScale * 5, 0, 0.1f, Color);
                        crySeconds = 0.1f;
                    }
                }
            }
            else
            {
                sequence.Update(secondsElapsed);
            }
        }
    }
}
