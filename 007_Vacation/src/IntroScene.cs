/*
 * Plays the game's opening cutscene and defines several props and inventory items used elsewhere.
 * IntroScene.Start builds a pixel scene of a family car driving past scrolling hills, then runs a
 * ScriptedSequence of timed dialogue steps, credits and an optional "press start" prompt before
 * switching to the "InGame" state. Each frame, Update advances that sequence, and any initial
 * input skips straight to "InGame". Car, CarWheel and ScrollingBackdrop supply the motion, and the
 * InventoryItem subclasses carry item-specific pickup and interaction rules that check shared
 * singletons such as AdventureGameState, IceCreamTruck and NeighborTanning.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Game state for the intro; the scene and every object in it are created in Start and released
    /// in Stop, so Start must run before Update.
    /// </summary>
    public class IntroScene : UIGameState
    {
        public IntroScene()
        {
            UpdateWhenPaused = false;
            DrawScene = true;

            // The whole UI is one full-screen "Interrupt" button stretched over the dock, so a tap
            // anywhere on screen counts as input.
            Element = mainDock = new Dock();

            mainDock.Children.Add(new TouchButton("Interrupt") { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch });
        }

        private PixScene scene;

        private IntroSpeaker brother;
        private IntroSpeaker dad;

        private ScriptedSequence sequence;

        private PixSoundInstance carDrive;

        private ScreenFade screenFade;

        private Dock mainDock;

        private FadeCredits introText;

        public override void Start()
        {
            base.Start();

            PixGame.Instance.BackgroundColor = new PixColor(41, 147, 200);

            scene = new PixPixelScene();
            PixGame.Instance.PushScene(scene);

            introText = new FadeCredits();
            introText.X = PixGame.Instance.ScreenWidth * 0.1f;
            introText.Y = PixGame.Instance.ScreenHeight * 0.3f;
            introText.ShowSeconds = 2;

            introText.Credits = new string[] { "Vacation Vexation", "A \"Quiet, Please!\" Game", "From Brarafen Software" };

            // The prompt is only created when a controller is the primary input; otherwise
            // pressStartText stays null and neither the prompt step nor CheckPressStart touches
            // it.
            if (PixGame.InputManager.UseControllerAsPrimaryInput())
            {
                if (AppStore.StoreType == EAppStore.Amazon)
                {
                    pressStartText = new PixText("Press 'O' Button to Start");
                }
                else if (AppStore.StoreType == EAppStore.iOS || AppStore.StoreType == EAppStore.Android)
                {
                    pressStartText = new PixText("Press the A Button to Start");
                }
                else
                {
                    pressStartText = new PixText("Press Start");
                }

                pressStartText.DrawAbsolute = true;

                pressStartText.X = introText.X;
                pressStartText.Y = introText.Y;
            }

            var hills = new ScrollingBackdrop();
            hills.Depth = 0.9f;
            hills.Scale = PixGame.PixelScale;
            hills.Image = PixGame.Instance.GetImage("Hills");
            // Anchors the strip to the bottom of the screen at full width, with its height set to
            // the scaled image height.
            hills.ScreenRectangle = new Rectangle(0, PixGame.Instance.ScreenHeight - hills.Image.Height * PixGame.PixelScale, PixGame.Instance.ScreenWidth, hills.Image.Height * PixGame.PixelScale);
            // Scrolls at 50 unscaled pixels per second; with PixelScale 4 that is 200 screen
            // pixels per second.
            hills.DX = 50 * PixGame.PixelScale;

            scene.AddObject(hills);

            var car = new Car();
            car.X = 0;
            // Puts the car 16 unscaled pixels above the bottom edge of the screen.
            car.Y = PixGame.Instance.ScreenHeight - car.Height - PixGame.PixelScale * 16;
            
            scene.AddObject(car);

            var wheel = new CarWheel();
            // Wheel offsets are in unscaled pixels from the car's left edge; with PixelScale 4 the
            // two wheels sit 32 and 200 pixels in.
            wheel.X = car.X + PixGame.PixelScale * 8;
            wheel.Y = car.BoundingBox.Bottom - PixGame.PixelScale * 11;
            wheel.Depth = 0.3f; 
            wheel.Animation.CurrentSequence.AnimationSpeed = 50;

            scene.AddObject(wheel);

            wheel = new CarWheel();
            wheel.X = car.X + PixGame.PixelScale * 50;
            wheel.Y = car.BoundingBox.Bottom - PixGame.PixelScale * 11;
            wheel.Depth = 0.3f;
            wheel.Animation.CurrentSequence.AnimationSpeed = 50;

            scene.AddObject(wheel);

            // Shared floor line for everyone inside the car; each passenger's Y is floorY minus
            // its own height, so all of them stand on it.
            var floorY = car.Y + PixGame.PixelScale * 14;

            var carFloor = new PixDrawable("CarBackground");
            carFloor.Depth = 0.7f;
            carFloor.X = car.X + PixGame.PixelScale * 17;
            carFloor.Y = floorY - carFloor.Height;

            scene.AddObject(carFloor);
            // Objects added to Contents move up and down with the car's bounce; adding them to the
            // scene alone would leave them still while the car moves.
            car.Contents.Add(carFloor);

            var girl = new IntroSpeaker();
            girl.SimpleDraw = true;
            girl.Animation = new PixAnimation("GirlInCar");
            girl.Animation.AddSequence("Sit", new int[] { 0 }, 0, false);
            girl.Animation.AddSequence("Slouch", new int[] { 1 }, 0, false);
            girl.Animation.PlaySequence("Sit");
            girl.SpeechYOffset = PixGame.PixelScale * 4;
            girl.TextBubble.Text.Color = PixColor.Yellow;

            girl.X = car.X + PixGame.PixelScale * 19;
            girl.Y = floorY - girl.Height;

            scene.AddObject(girl);
            car.Contents.Add(girl );

            brother = new IntroSpeaker();
            brother.SimpleDraw = true;
            brother.Animation = new PixAnimation("BrotherInCar");
            brother.Animation.AddSequence("Sit", new int[] { 0 }, 0, false);
            brother.Animation.AddSequence("Talk", new int[] { 1, 0, 1 }, 5, false);
            brother.Animation.PlaySequence("Sit");
            brother.SpeechXOffset = PixGame.PixelScale * 10;
            brother.Depth = 0.6f;

            brother.X = girl.X + PixGame.PixelScale * 6;
            brother.Y = floorY - brother.Height;

            scene.AddObject(brother);
            car.Contents.Add(brother);

            var mom = new PixDrawable("MomInCar");
            mom.X = car.X + PixGame.PixelScale * 31;
            mom.Y = floorY - mom.Height;

            scene.AddObject(mom);
            car.Contents.Add(mom);

            dad = new IntroSpeaker();
            dad.SimpleDraw = true;
            dad.Animation = new PixAnimation("DadInCar");
            // Frame 1 appears twice in the nine-frame loop, so the dad's idle animation mostly
            // shows frame 0.
            dad.Animation.AddSequence("Drive", new int[] { 0, 0, 0, 0, 1, 0, 0, 0, 1 }, 1, true);
            dad.Animation.PlaySequence("Drive");
            dad.SpeechXOffset = PixGame.PixelScale * 5;
            dad.Depth = 0.6f;

            dad.X = mom.X + PixGame.PixelScale * 7;
            dad.Y = floorY - dad.Height;

            scene.AddObject(dad);
            car.Contents.Add(dad);

            screenFade = new ScreenFade(PixColor.Black, 0.01f);
            scene.AddObject(screenFade);

            carDrive = PixGame.Instance.StartSound("CarDrive", true);
            // The loop starts muted; Update then sets its volume from the fade every frame.
            carDrive.SetVolume(0);

            screenFade.FadeIn(1);

            PixGame2D.Instance.CameraY = 0;
            PixGame2D.Instance.CameraX = PixGame.PixelScale * 20;
            // A small negative camera speed keeps the view drifting while the hills scroll.
            PixGame2D.Instance.CameraDX = PixGame.PixelScale * -2;

            sequence = new ScriptedSequence();

            // Steps run in order; each ends after StepLengthSeconds or once its FinishCheck
            // returns true, and the last step leaves the intro.
            sequence.Steps = new SequenceStep[] {
                new SequenceStep { StepLengthSeconds = 3 },

                new SequenceStep { StartAction = () => {
                    brother.SayText("Are we there yet?" );
                     brother.Animation.PlaySequence("Talk", 0, true);
                 }, StepLengthSeconds = 4 },

                new SequenceStep { StartAction = () => { dad.SayText("No, not yet." ); }, StepLengthSeconds = 4 },

                new SequenceStep { StartAction = () => {
                    brother.SayText("How about now?" );
                    brother.Animation.PlaySequence("Talk", 0, true);
                }, StepLengthSeconds = 4 },

                new SequenceStep { StartAction = () => {
                    dad.SayText("No, not yet." );
                }, StepLengthSeconds = 7 },

                new SequenceStep { StartAction = () => {
                    brother.SayText("Are we there yet?" );
                    brother.Animation.PlaySequence("Talk", 0, true);
                }, StepLengthSeconds = 4 },

                new SequenceStep { StartAction = () => {
                    girl.Animation.PlaySequence("Slouch");
                 }, StepLengthSeconds = 1 },

                new SequenceStep { StartAction = () => {
                    girl.SayText("<sigh>" );
                }, StepLengthSeconds = 5 },

                new SequenceStep { StartAction = () => { scene.AddObject(introText); },
                    FinishCheck = s => { return introText.Finished; }
                },

                new SequenceStep { StartAction = () => {
                    scene.RemoveObject(introText);
                    }, StepLengthSeconds = 1 },

                new SequenceStep { StartAction = () => {
                    // With a controller as primary input, the camera stops and the prompt shows;
                    // otherwise this step ends at once, because CheckPressStart returns true.
                    if (PixGame.InputManager.UseControllerAsPrimaryInput() )
                    {
                        PixGame2D.Instance.CameraDX = 0;

                        scene.AddObject(pressStartText);
                    }

                }, FinishCheck = CheckPressStart },

                new SequenceStep { StartAction = () => {
                    screenFade.FadeOut(2);
                }, StepLengthSeconds = 3 },
                    
                new SequenceStep { StartAction = () => {
                    PixGame.Instance.SetGameState("InGame");
                }},
            };

            sequence.Start();
        }

        /// <summary>
        /// Finish check for the prompt step: without controller input it passes straight away; with
        /// it, it waits for an initial input, then removes the prompt and clears pressed input so
        /// the same press is not seen again.
        /// </summary>
        bool CheckPressStart(ScriptedSequence sequence)
        {
            if (PixGame.InputManager.UseControllerAsPrimaryInput() )
            {
                if (PixGame.InputManager.GetInitialInput())
                {
                    scene.RemoveObject(pressStartText);
                    PixGame.InputManager.ClearPressed();

                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        PixText pressStartText;

        /// <summary>
        /// Stops the looping engine sound, clears pending input and pops the scene that Start
        /// pushed, so the pushes and pops stay paired.
        /// </summary>
        public override void Stop()
        {
            base.Stop();

            if (carDrive != null)
            {
                carDrive.Stop();
            }

            PixGame.InputManager.ClearPressed();

            PixGame.Instance.PopScene();
            scene = null;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The sequence advances before the input check, so a step that switches game state and
            // a skip press in the same frame can both call SetGameState.
            sequence.Update(secondsElapsed);

            // Any initial input skips the rest of the cutscene.
            if (PixGame.InputManager.GetInitialInput())
            {
                PixGame.Instance.SetGameState("InGame");
            }
            else
                carDrive.SetVolume(screenFade.CurrentValue);
        }
    }

    /// <summary>
    /// Speaker for the cutscene that may always talk, whatever conditions the base class would
    /// check.
    /// </summary>
    public class IntroSpeaker : Speaker
    {
        public override bool CanSpeak()
        {
            return true;
        }
    }

    /// <summary>
    /// Car body that bobs up and down, moving every drawable in Contents by the same amount.
    /// </summary>
    public class Car : PixEntity
    {
        public Car()
        {
            Image = PixGame.Instance.GetImage("CarLarge");
            Depth = 0.4f;
        }

        /// <summary>
        /// Drawables that ride in the car; they must also be added to the scene on their own,
        /// because this list only moves them.
        /// </summary>
        public List<PixDrawable> Contents = new List<PixDrawable>();

        float bounceSeconds;
        bool bounce = false;

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            bounceSeconds -= secondsElapsed;

            // Once the countdown passes zero the car moves 2 pixels one way and the next time 2
            // pixels back, so it moves between two heights and does not drift.
            if (bounceSeconds < 0)
            {
                var bouncePixels = 2;

                // bounce starts false, so the first move is -2 and the second is +2.
                float bounceAmount = bounce ? bouncePixels : -bouncePixels;

                Y += bounceAmount;

                foreach (var c in Contents )
                {
                    c.Y += bounceAmount;
                }

                bounce = !bounce;

                bounceSeconds = 0.5f + PixGame.Random.Next();
            }
        }

    }

    /// <summary>
    /// Wheel entity that loops a two-frame turning animation; its speed is set by the caller.
    /// </summary>
    public class CarWheel : PixEntity
    {
        public CarWheel()
        {
            Animation = new PixAnimation("CarWheel");
            Animation.AddSequence("Turn", new int[] { 0, 1 }, 0, true);
            Animation.PlaySequence("Turn");
        }
    }

    /// <summary>
    /// Draws one image tiled side by side across ScreenRectangle and scrolls the tiles horizontally
    /// by DX pixels per second.
    /// </summary>
    public class ScrollingBackdrop : PixDrawable
    {
        /// <summary>
        /// Scroll position in screen pixels, kept within one scaled image width so the tiling
        /// repeats without gaps.
        /// </summary>
        float xOffset;

        float dx;

        public float DX
        {
            get
            {
                return dx;
            }
            set
            {
                dx = value;
            }
        }

        Rectangle screenRectangle;

        public Rectangle ScreenRectangle
        {
            get
            {
                return screenRectangle;
            }
            set
            {
                screenRectangle = value;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            xOffset += DX * secondsElapsed;
            // Example: 100-pixel image at Scale 4 gives a 400-pixel period; at DX 200 after 3
            // seconds 600 % 400 leaves xOffset at 200. A negative DX gives a negative remainder,
            // so tiles then begin right of ScreenRectangle.X.
            xOffset %= Image.Width * Scale;
        }

        public override void Draw()
        {
            if (!Visible)
                return;

            // Starts the first tile shifted left by the offset; with X 0 and offset 200, tiles are
            // drawn at -200, 200, 600 and so on.
            float x = ScreenRectangle.X - xOffset;

            // A do-while draws at least one tile even when ScreenRectangle has no width, then
            // keeps adding tiles until one starts at or past the right edge.
            do
            {
                Scene.DrawImageAbsolute(Image, x, ScreenRectangle.Y, Depth, Color, Scale);

                x += Image.Width * Scale;

            } while (x < ScreenRectangle.Right);
        }
    }

    public class BeachTowel : InventoryItem
    {
        public BeachTowel() : base("BeachTowelItem" )
        {
            Name = "Beach Towel";
        }
    }

    public class SpareBedSheet : InventoryItem
    {
        public SpareBedSheet() : base("SpareBedSheet")
        {
            Name = "Spare Bed Sheet";
        }
    }

    /// <summary>
    /// Rope hung from a ledge that the player climbs down to the ice cream truck's roof or back up;
    /// picking it up turns it back into a spare bed sheet.
    /// </summary>
    public class BedSheetRope : InventoryItem
    {
        public BedSheetRope() : base("BedSheetRope")
        {
            Name = "Bed Sheet Rope";
        }

        public override string ActionString
        {
            get
            {
                // The label depends on whether the player's Y is less than the rope's Y, meaning
                // the player stands by the top end.
                return AdventureGameState.Instance.Player.Y < Y ? "Climb Down Rope" : "Climp Up Rope";
            }
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            // Can only be taken back from the top; the base pickup runs, its result is thrown
            // away, and a new SpareBedSheet is handed back instead.
            if (AdventureGameState.Instance.Player.Y < Y )
            {
                base.Pickup(entity);
                
                return new SpareBedSheet();
            }
            else
            {
                AdventureGameState.Instance.Player.SayText("I don't want to\nget stranded!" );
            }

            return null;
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // Finds the room holding the rope's top point, using its horizontal centre and top Y.
            var testRoom = AdventureGameState.Instance.GetContainingRoom(Room.Zone, MidX, Y);

            if (testRoom is MainStreet2_2)
            {
                if (AdventureGameState.Instance.Player.Y < Y )
                {
                    // Climbing down only works while the truck is stopped at its right-hand stop,
                    // which is where the rope lands on its roof.
                    if (!IceCreamTruck.Instance.Moving && IceCreamTruck.Instance.DestinationX == IceCreamTruck.Instance.RightStopX)
                    {
                        AdventureGameState.Instance.Player.X = MidX - AdventureGameState.Instance.Player.Width / 2;
                        // Places the player centred on the rope with feet at its bottom end.
                        AdventureGameState.Instance.Player.Y = BoundingBox.Bottom - AdventureGameState.Instance.Player.Height;

                        IceCreamTruck.Instance.PlayerOnTop = true;

                        // Limits walking to the truck's roof, from 10 scaled pixels past its left
                        // edge to 3 scaled pixels short of its right edge.
                        AdventureGameState.Instance.Player.ForceStartMoveX = IceCreamTruck.Instance.X + PixGame.PixelScale * 10;
                        AdventureGameState.Instance.Player.ForceEndMoveX = IceCreamTruck.Instance.BoundingBox.Right - PixGame.PixelScale * 3;

                        PixGame.Instance.PlaySound("Ladder");
                    }
                    else
                    {
                        AdventureGameState.Instance.Player.SayText("There is nowhere to\nclimb to!");
                    }
                }
                else
                {
                    // Climbing back up clears the roof state and removes the walking limits.
                    IceCreamTruck.Instance.PlayerOnTop = false;

                    AdventureGameState.Instance.Player.ForceStartMoveX = float.MinValue;
                    AdventureGameState.Instance.Player.ForceEndMoveX = float.MaxValue;

                    // Puts the player on the floor of the room that holds the rope's top.
                    AdventureGameState.Instance.Player.Y = testRoom.FloorMid - AdventureGameState.Instance.Player.Height;

                    PixGame.Instance.PlaySound("Ladder");

                }
            }
            else
            {
                AdventureGameState.Instance.Player.SayText("There is nowhere to\nclimb to!");
            }
        }
    }

    /// <summary>
    /// Item that may be holding a DoorstopDoor open; while Door is set, picking it up also closes
    /// that door.
    /// </summary>
    public class Doorstop : InventoryItem
    {
        public Doorstop() : base("Doorstop")
        {
            Name = "Doorstop";
        }

        private DoorstopDoor door;

        public DoorstopDoor Door
        {
            get
            {
                return door;
            }

            set
            {
                door = value;
            }
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            // Only the player can take a doorstop that is holding a door; anything else gets null
            // and the door stays open.
            if (Door != null )
            {
                if (entity is AdventurePlayer)
                {
                    Door.Close();
                    Door = null;
                    // Makes the item visible again before the normal pickup, once it is no longer
                    // holding the door.
                    Visible = true;
                }
                else
                {
                    return null;
                }
            }

            return base.Pickup(entity);
        }
    }

    public class SciFiBook : InventoryItem
    {
        public SciFiBook() : base("SciFiBook")
        {
            Name = "Sci-Fi Book";
        }
    }

    public class SuntanLotion : InventoryItem
    {
        public SuntanLotion() : base("SuntanLotion")
        {
            Name = "Suntan Lotion";
            IsNamePlural = true;
            IsDivisible = false;
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            if (entity is AdventurePlayer)
            {
                // The lotion cannot be taken from the tanning neighbour while he is applying it;
                // the player says so for 2 seconds.
                if (Container == NeighborTanning.Instance && NeighborTanning.Instance.GettingLotion)
                {
                    AdventureGameState.Instance.Player.SayText("He's using it!", 2);
                    return null;
                }
            }

            return base.Pickup(entity);
        }
    }

    /// <summary>
    /// Deflated raft that can be patched with Gum and inflated into a Raft object near the beach
    /// water.
    /// </summary>
    public class RaftItem : InventoryItem
    {
        public RaftItem() : base("RaftItem")
        {
            Name = "Deflated Kiddie Raft";
            ActionString = "Inflate Raft";
            IsItemInteractable = true;
        }

        private bool patched;

        public bool Patched
        {
            get
            {
                return patched;
            }

            set
            {
                patched = value;
            }
        }

        public override string ActionString
        {
            get
            {
                // The inflate action is only offered while the item lies in a room, not while it
                // is in a container.
                return Container == null ? "Inflate Raft" : null;
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Restores the patch from saved state, so a raft patched in an earlier session stays
            // patched.
            if (PixSaveState.HasKey("PatchedRaft"))
            {
                Patched = true;
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is Gum;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Patch Raft with Gum";
        }

        /// <summary>
        /// Patching uses up the held gum, sets Patched and saves the "PatchedRaft" key that
        /// AddedToGame reads back.
        /// </summary>
        public override void ItemInteract(InventoryItem item)
        {
            Patched = true;
            PixSaveState.SetBool("PatchedRaft", true);

            PixGame.Instance.PlaySound("DefaultItem", Volume);

            AdventureGameState.Instance.Player.Item = null;

            AdventureGameState.Instance.Player.SayText("That should hold it\nfor long enough." );
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            if (entity is AdventurePlayer)
            {
                // Inflating only works on the Beach when the item's X is less than the room start
                // plus the water offset plus 10 scaled pixels, meaning within reach of the water.
                if (Room is Beach && X < Room.StartX + Beach.WaterOffset + PixGame.PixelScale * 10)
                {
                    PixGame.Instance.PlaySound("GumBlow", Volume);

                    var newItem = new Raft();
                    // The inflated raft takes over the patch state, position and floor level, then
                    // replaces this item in the room.
                    newItem.Patched = Patched;
                    newItem.X = X;
                    newItem.FloorLevel = Room.FloorMid;

                    Room.AddObject(newItem);
                    Room.RemoveObject(this);
                }
                else
                {
                    AdventureGameState.Instance.Player.SayText("No point unless it is\ncloser to the water.");
                }
            }
        }
    }
}
