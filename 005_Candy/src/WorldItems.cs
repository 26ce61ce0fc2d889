/*
 * Defines the fixed pieces of the house and street: stairs, windows, containers such as tables and
 * appliances, beds, switches, doorbells and animated props. Most classes only pick an image or
 * animation in their constructor, set text, offsets and size limits, and inherit everything else
 * from the adventure library's entity and container types. The ones with behaviour work through
 * the engine's per-entity hooks: AddedToGame restores the visible state, Interact responds to the
 * player or another entity, Update advances timers and keeps looping sounds at the entity's
 * volume, and RemovedFromGame stops any looping sound. The doorbells keep their visit count and
 * used costumes in the save state, under keys prefixed with a per-doorbell save name, so these
 * persist across loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Candy
{
    public class StairsUp : Stairs
    {
        public StairsUp()
            : base("StairsUp")
        {
            // Both stair types use the same "Ladder" sound and differ only in image name and
            // prompt text.
            ActionString = "Go Upstairs";
            DoorSound = "Ladder";
        }
    }

    public class StairsDown : Stairs
    {
        public StairsDown()
            : base("StairsDown")
        {
            ActionString = "Go Downstairs";
            DoorSound = "Ladder";            
        }
    }

    public class OutsideWindow : Window
    {
        PixImage backgroundImage;

        public OutsideWindow()
        {
            PixImage windowImage = PixGame.Instance.GetImage("Window");
            // The window sheet holds two frames side by side, so each frame is half the image
            // width; frame 0 is closed and frame 1 is open.
            Animation = new PixAnimation(windowImage, windowImage.Width / 2, windowImage.Height);
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });

            // The backdrop seen through the window is a separate sheet whose frames line up with
            // the window's frames.
            backgroundImage = PixGame.Instance.GetImage("WindowOutsideLight");
        }

        public override void OpenWindow()
        {
            // The base class handles the opening itself; this override only switches the picture
            // to the open frame afterwards.
            base.OpenWindow();

            Animation.PlaySequence("Open");
        }

        public override void Draw()
        {
            base.Draw();

            // Picks the backdrop frame with the same frame number the window is showing, so the
            // view behind changes whenever the window opens or closes.
            Rectangle spriteRect = PixAnimation.GetFrameRectangle(backgroundImage, backgroundImage.SpriteWidth, backgroundImage.SpriteHeight, Animation.CurrentSequence.Frames[Animation.CurrentFrame]);
            // Drawn 0.001 below the window's own depth so the two layers are sorted apart, and
            // tinted plain white, so this backdrop ignores room lighting.
            Scene.DrawImage(backgroundImage, X, Y, Depth - 0.001f, ref spriteRect, PixColor.White);
        }
    }

    public class InsideWindow : Window
    {
        PixImage backgroundImage;

        public InsideWindow()
        {
            // Unlike OutsideWindow, this one does not override OpenWindow, so it plays no "Open"
            // sequence of its own when opened.
            Animation = new PixAnimation("Window");
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });

            backgroundImage = PixGame.Instance.GetImage("WindowBackgroundSky");
        }

        public override void Draw()
        {
            base.Draw();

            Rectangle spriteRect = PixAnimation.GetFrameRectangle(backgroundImage, backgroundImage.SpriteWidth, backgroundImage.SpriteHeight, Animation.CurrentSequence.Frames[Animation.CurrentFrame]);
            // The sky backdrop is multiplied by CandyRoom.OverallLightLevel, so it darkens along
            // with the room lighting instead of always drawing at full brightness.
            Scene.DrawImage(backgroundImage, X, Y, Depth - 0.001f, ref spriteRect, PixColor.White * CandyRoom.OverallLightLevel);
        }
    }

    public class SideWindow : InteractableEntity
    {
        public bool Open { get; set; }

        /// <summary>
        /// The prompt follows Open, so the same click first opens the window and afterwards offers
        /// climbing through it.
        /// </summary>
        public override string ActionString { get { return Open ? "Climb Through Window" : "Open Window"; } }

        public SideWindow()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("SideWindow"));
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });

            Open = false;
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // Once open, interacting moves the entity to the other side of the window instead of
            // changing the window again; nothing shown here closes it.
            if (Open)
            {
                // Side is judged by the entity's left edge against the window's middle. With MidX
                // 110 and a right edge of 120, an entity at X 90 is placed at 120, and one at X
                // 130 with width 10 is placed at 100, its right edge touching MidX.
                if (entity.X < MidX)
                    entity.X = BoundingBox.Right;
                else
                    entity.X = MidX - entity.Width;
                // After the jump the entity may stand in a different room, so its room is looked
                // up again from its new position.
                entity.Room = AdventureGameState.Instance.GetContainingRoom(entity);
                
                PixGame.Instance.PlaySound("Ladder", Volume);
            }
            else
            {
                PixGame.Instance.PlaySound("Click", Volume);
                Animation.PlaySequence("Open");
                // Set after the sequence starts, so the next interaction takes the climbing
                // branch.
                Open = true;
            }
        }
    }

    public class PaintingFamily : RoomObject
    {
        public PaintingFamily()
        {
            Animation = new PixAnimation("PaintingFamily");
            Animation.AddSequence("Normal", new int[] { 0 });
            Animation.AddSequence("Wink", new int[] { 1, 0, 0, 1, 1, 0 }, 8);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Always starts from the still frame when added to a scene.
            Animation.PlaySequence("Normal");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // A random draw each update starts the wink only rarely.
            if (PixGame.Random.Next() < 0.0001f)
            {
                // The name check lets the wink start only from the still pose, so a wink already
                // playing is never restarted halfway.
                if (Animation.CurrentSequence.Name == "Normal")
                    Animation.PlaySequence("Wink", 0f, true);
            }
        }
    }


    public class Car : SimpleObject
    {
        public Car()
            : base("Car")
        {
        }        
    }

    public class Fridge : OpenableContainer
    {
        public Fridge()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Fridge"));
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });

            // Offsets and size limits are all whole multiples of PixGame.PixelScale, so they stay
            // in step with the art at any scale.
            ItemXOffset = PixGame.PixelScale * 2;
            ItemYOffset = PixGame.PixelScale * 10;

            Name = "Fridge";

            // Items larger than 9 by 7 scaled pixels are bounded by these limits for the fridge
            // shelf.
            MaxItemWidth = PixGame.PixelScale * 9;
            MaxItemHeight = PixGame.PixelScale * 7;
        }
    }

    public class Oven : OpenableContainer
    {
        /// <summary>
        /// Like AddItem, RemoveItem, Interact and Update below, this only defers to the base class,
        /// so the oven behaves as a plain openable container apart from OpenContainer.
        /// </summary>
        public override string ActionString
        {
            get
            { 
                return base.ActionString; 
            }
        }

        public Oven()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Stove"));
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });
            Animation.AddSequence("Cooking", new int[] { 2 });

            ItemXOffset = PixGame.PixelScale * 3;
            ItemYOffset = PixGame.PixelScale * 11;

            Name = "Oven";
        }

        public override bool AddItem(InventoryItem item, bool force)
        {
            return base.AddItem(item, force);
        }

        public override bool RemoveItem(InventoryItem item, bool force)
        {
            return base.RemoveItem(item, force);
        }

        public override bool OpenContainer(RoomObject entity)
        {
            // Only the player may open the oven; any other entity gets false and the base open
            // logic is not run.
            if (!(entity is AdventurePlayer))
                return false;

            return base.OpenContainer(entity);
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }
    }

    public class WashingMachine : OpenableContainer
    {
        private PixSoundInstance operateSound;
        
        /// <summary>
        /// While above zero the machine counts as running: interaction is refused and Update counts
        /// it down. Code that sets it above zero must also set operateSound, because Update uses
        /// that sound without a null check.
        /// </summary>
        private float operateSeconds = 0f;

        public WashingMachine()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("WashingMachine"));
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Washing", new int[] { 0, 1 }, 1.2f, true);
            Animation.AddSequence("Open", new int[] { 2 });
            // A separate open picture for the state after detergent; which picture opening uses is
            // held in OpenAnimationSequence, which Update resets to "Open" when a cycle ends.
            Animation.AddSequence("OpenWithDetergent", new int[] { 3 });

            ItemXOffset = PixGame.PixelScale * 4;
            ItemYOffset = PixGame.PixelScale * 11;

            MaxItemWidth = PixGame.PixelScale * 7;
            MaxItemHeight = PixGame.PixelScale * 5;

            Name = "Washing Machine";
            ShortName = "Washer";
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // Stops the looping running sound if the machine leaves the scene mid-cycle, so it
            // does not keep playing.
            if (operateSound != null)
            {
                operateSound.Stop();
                operateSound = null;
            }
        }

        public override void Interact(RoomObject entity)
        {

            // A running machine ignores the base interaction; the player gets a two-second spoken
            // refusal and other entities get nothing.
            if (operateSeconds > 0)
            {
                if (entity is AdventurePlayer)
                {
                    AdventureGameState.Instance.Player.SayText("Not while it is running!", 2f);
                }
            }
            else
            {
                base.Interact(entity);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (operateSeconds > 0)
            {
                // The loop's volume is refreshed every frame from the entity's Volume.
                operateSound.SetVolume(Volume);
                operateSeconds -= secondsElapsed;
                // The step that crosses zero finishes the cycle: closed picture, loop stopped and
                // cleared, a ring played once, and opening set back to the plain open picture.
                // Later updates skip this block because the count is no longer above zero.
                if (operateSeconds <= 0)
                {
                    Animation.PlaySequence("Closed");
                    operateSound.Stop();
                    operateSound = null;
                    PixGame.Instance.PlaySound("TimerRing", Volume);

                    OpenAnimationSequence = "Open";
                }
            }
        }
    }

    public class ClothesDryer : OpenableContainer
    {
        private PixSoundInstance operateSound;

        /// <summary>
        /// Works the same way as the washing machine's timer, including the need for operateSound
        /// to be set whenever this is above zero.
        /// </summary>
        private float operateSeconds = 0f;

        public ClothesDryer()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("ClothesDryer"));
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });

            ItemXOffset = PixGame.PixelScale * 3;
            ItemYOffset = PixGame.PixelScale * 12;

            Name = "Clothes Dryer";
            ShortName = "Dryer";

            MaxItemWidth = PixGame.PixelScale * 7;
            MaxItemHeight = PixGame.PixelScale * 6;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            if (operateSound != null)
            {
                operateSound.Stop();
                operateSound = null;
            }
        }

        public override void Interact(RoomObject entity)
        {
            if (operateSeconds > 0)
            {
                if (entity is AdventurePlayer)
                {
                    AdventureGameState.Instance.Player.SayText("Not while it is running!", 2f);
                }
            }
            else
            {
                base.Interact(entity);
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (operateSeconds > 0)
            {
                operateSound.SetVolume(Volume);
                operateSeconds -= secondsElapsed;
                // When the cycle ends the dryer rings with its own higher sound and, unlike the
                // washer, leaves the opening picture unchanged.
                if (operateSeconds <= 0)
                {
                    Animation.PlaySequence("Closed");
                    operateSound.Stop();
                    operateSound = null;
                    PixGame.Instance.PlaySound("TimerRingHigh", Volume);
                }
            }
        }
    }

    public class Furnace : RoomObject
    {
        /// <summary>
        /// Static, so one running flag is shared by every furnace and can be read without a
        /// reference to one.
        /// </summary>
        public static bool Running { get; set; }

        public Furnace()
        {
            InitializeFromSimpleImage("Furnace");
            Depth = 0.15f;

            CollisionPriority = 0.75f;
        }
    }

    public class Sink : InteractableEntity
    {
        private PixSoundInstance faucetSound;

        /// <summary>
        /// Starts false, since the constructor never sets it; only Interact changes it.
        /// </summary>
        public bool On { get; private set; }

        public override string ActionString
        {
            get
            {
                return On ? "Turn Water off" : "Turn Water on";
            }
        }

        public Sink()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Sink"));
            Animation.AddSequence("Off", new int[] { 0 });
            Animation.AddSequence("On", new int[] { 1 });
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            Animation.PlaySequence(On ? "On" : "Off");

            // If the sink is added while already on, the faucet loop restarts silent; Update
            // raises it to the entity's Volume on the next frame.
            if (On)
            {
                faucetSound = PixGame.Instance.StartSound("Faucet", true);
                faucetSound.SetVolume(0);
            }

        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // Stopping here and restarting in AddedToGame means a running sink that leaves and
            // returns to the scene is not left with an orphaned loop.
            if (faucetSound != null)
            {
                faucetSound.Stop();
                faucetSound = null;
            }
        }


        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // Branches on the state before the toggle; On is flipped only at the end, after the
            // click sound, which plays in both cases.
            if (On)
            {
                Animation.PlaySequence("Off");

                if (faucetSound != null)
                {
                    faucetSound.Stop();
                    faucetSound = null;
                }
            }
            else
            {
                Animation.PlaySequence("On");
                faucetSound = PixGame.Instance.StartSound("Faucet", true);
                faucetSound.SetVolume(Volume);
            }

            PixGame.Instance.PlaySound("Click");
			On = !On;
		}

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // Keeps the faucet loop's volume in step with the entity's Volume while it runs.
            if (faucetSound != null)
            {
                faucetSound.SetVolume(Volume);
            }
        }
    }

    public class Table : ItemContainer
    {
        public Table()
        {
            Image = PixGame.Instance.GetImage("Table");
            // Surfaces are created open, so items can be placed on them with no open step; the
            // same holds for every ItemContainer furniture class below.
            Open = true;

            ItemXOffset = PixGame.PixelScale * 12;
            ItemYOffset = PixGame.PixelScale * 1;
        }

        /// <summary>
        /// Text offered when the player holds an item over the table, built from the item's short
        /// name, for example "Put Apple on table" for an item whose ShortName is Apple.
        /// </summary>
        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " on table";
        }
    }

    public class DiningTable : ItemContainer
    {
        public DiningTable()
        {
            Image = PixGame.Instance.GetImage("DiningTable");
            Open = true;

            ItemXOffset = PixGame.PixelScale * 25;
            ItemYOffset = PixGame.PixelScale * 1;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " on table";
        }
    }

    public class EndTable : ItemContainer
    {
        public EndTable()
        {
            Image = PixGame.Instance.GetImage("EndTable");
            Open = true;
            
            // No horizontal offset is set here, so the end table keeps whatever ItemXOffset the
            // base container gives it.
            ItemYOffset = PixGame.PixelScale;

            Name = "End Table";
            MaxItemWidth = PixGame.PixelScale * 16;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " on table";
        }
    }

    public class Chair : ItemContainer
    {
        public Chair()
        {
            Image = PixGame.Instance.GetImage("Chair");
            Open = true;

            ItemXOffset = PixGame.PixelScale * 1;
            ItemYOffset = PixGame.PixelScale * 7;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " on chair";
        }
    }

    public class GrandfatherClock : InteractableEntity
    {
        public GrandfatherClock()
        {
            Image = PixGame.Instance.GetImage("GrandfatherClock");
            Name = "Grandfather Clock";

            LookAtString = "Dad still hasn't fixed the clock.\nFine with me.";
        }
    }

    public class Jar : SimpleObject
    {
        public Jar(string ingredient)
            : base("Jar" + ingredient)
        {
            // Added after the base constructor has set the depth, so each jar sits 0.01 off the
            // depth SimpleObject gave it.
            Depth += 0.01f;
        }
    }

    /// <summary>
    /// Builds the image name by joining: "Jar" plus "Rice" gives "JarRice", and the flour and sugar
    /// jars below work the same way.
    /// </summary>
    public class JarRice : Jar
    {
        public JarRice()
            : base("Rice")
        {
        }
    }

    public class JarFlour : Jar
    {
        public JarFlour()
            : base("Flour")
        {
        }
    }

    public class JarSugar : Jar
    {
        public JarSugar()
            : base("Sugar")
        {
        }
    }

    public class Cupboard : ItemContainer
    {
        public Cupboard()
        {
            Image = PixGame.Instance.GetImage("Cupboard");
            Open = true;

            ItemXOffset = PixGame.PixelScale * 2;
            ItemYOffset = PixGame.PixelScale * 12;

            MaxItemHeight = PixGame.PixelScale * 9;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " in cupboard";
        }
    }

    public class Shelves : ItemContainer
    {
        public Shelves()
        {
            Image = PixGame.Instance.GetImage("Shelves");
            Open = true;

            ItemYOffset = PixGame.PixelScale * 12;

            MaxItemWidth = PixGame.PixelScale * 14;
            MaxItemHeight = PixGame.PixelScale * 9;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " on Shelf";
        }
    }

    public class ShelvesOutside : Shelves
    {
        /// <summary>
        /// Runs after the Shelves constructor, so it keeps the shelf offsets and width limit but
        /// replaces the image and lowers the height limit from 9 to 8 scaled pixels.
        /// </summary>
        public ShelvesOutside()
        {
            Image = PixGame.Instance.GetImage("ShelvesOutside");
            MaxItemHeight = PixGame.PixelScale * 8;
        }
    }

    public class Dresser : ItemContainer
    {
        public Dresser()
        {
            Image = PixGame.Instance.GetImage("Dresser");
            Open = true;

            ItemYOffset = PixGame.PixelScale * 11;
            MaxItemWidth = PixGame.PixelScale * 16;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.ShortName + " on Dresser";
        }
    }

    public class Bed : InteractableEntity
    {
        public Bed()
        {
            PixImage bedImage = PixGame.Instance.GetImage("Bed");
            Animation = new PixAnimation(bedImage);
            Animation.AddSequence("Default", new int[] { 0 });
            // Two alternating frames for the sleeping sequence; only the default frame is chosen
            // here, and nothing in this class plays this sequence.
            Animation.AddSequence("GirlSleep", new int[] { 1, 2 }, 0.6f);

            ActionString = "Go to Bed";
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // The base interaction runs for any entity, but only the player speaks the refusal
            // line.
            if (!(entity is AdventurePlayer))
                return;

            InGame.Instance.Player.SayText("Sleep?! Sleep is for the weak.\nWe need to get candy!");
        }
    }

    public class BrotherBed : InteractableEntity
    {
        public BrotherBed()
        {
            PixImage bedImage = PixGame.Instance.GetImage("BrotherBed");
            Animation = new PixAnimation(bedImage);
            Animation.AddSequence("Default", new int[] { 0 });
            Animation.AddSequence("BrotherInBed", new int[] { 1, 2 }, 0.2f);
        }
    }

    public class BedParents : RoomObject
    {
        public BedParents()
        {
            PixImage bedImage = PixGame.Instance.GetImage("BedParents");
            Animation = new PixAnimation(bedImage);
            Animation.AddSequence("Default", new int[] { 0 });
            // BedParents derives from RoomObject, not InteractableEntity, so it gets no
            // interaction prompt of its own.
            Animation.AddSequence("MomInBed", new int[] { 1 });
        }
    }

    public class KittyBed : InteractableEntity
    {
        public KittyBed()
        {
            Image = PixGame.Instance.GetImage("KittyBed");

            LookAtString = "That's Snowball's bed.\nI remember when she\nwas just a kitten...";
            Name = "Kitty Bed";
        }
    }

    public class Trapdoor : RoomObject
    {
        public Trapdoor()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Trapdoor"));
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });            
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Forced shut each time it is added to a scene, whatever picture it showed before.
            Animation.PlaySequence("Closed");
        }
    }

    public class WallSwitch : InteractableEntity
    {
        public Action SwitchAction { get; set; }

        public WallSwitch()
        {
            Image = PixGame.Instance.GetImage("WallSwitch");
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // Interacting runs whatever callback the room assigned; with none set, only the base
            // interaction happens.
            if (SwitchAction != null)
                SwitchAction();
        }
    }

    public class CandyDoorbell : InteractableEntity
    {
        private string saveName;

        /// <summary>
        /// Costume names already used at this door, kept per character: a costume the girl wore
        /// here may still be worn by the brother, and the reverse.
        /// </summary>
        private List<string> girlCostumes = new List<string>();
        private List<string> brotherCostumes = new List<string>();

        public ScriptedSequence CandySequence { get; set; }

        public int NumVisits
        {
            get
            {
                int numVisits = 0;
                // Returns 0 when the key is missing, so a door never rung starts at zero visits.
                PixSaveState.TryGetInt(saveName + "NumVisits", ref numVisits);
                return numVisits;
            }
            set
            {
                // Writes the value but does not save; Interact calls PixSaveState.Save after
                // changing the count.
                PixSaveState.SetInt(saveName + "NumVisits", value);
            }
        }

        public CandyDoorbell(string saveName, string imageName)
            : base(imageName)
        {
            this.saveName = saveName;

            ActionString = "Ring Doorbell";

            string usedCostumes = null;
            // Restores the used costumes from the save, where each list is stored as names joined
            // by '-'. With no saved key the list stays empty.
            if (PixSaveState.TryGetString(saveName + "UsedGirlCostumes", ref usedCostumes))            
                girlCostumes = usedCostumes.Split('-').ToList();

            usedCostumes = null;
            if (PixSaveState.TryGetString(saveName + "UsedBrotherCostumes", ref usedCostumes))
                brotherCostumes = usedCostumes.Split('-').ToList();
        }

       public override void Interact(RoomObject entity)
        {
            // Entities other than the player get no response at all, not even the base
            // interaction.
            if (entity is AdventurePlayer)
            {
                // Checks run in order: the visit limit first, then the girl's costume, then the
                // brother's. The count rises by one per successful ring from zero, so it stops at
                // exactly three.
                if (NumVisits == 3)
                {
                    InGame.Instance.Player.SayText("I think we've gotten as much\ncandy as we can from here.");
                }
                else if(girlCostumes.Contains(InGame.Instance.Player.Costume.Name))
                {
                    InGame.Instance.Player.SayText("I've already worn the\n" + InGame.Instance.Player.Costume.Name + " costume here.");
                }
                else if (brotherCostumes.Contains(Brother.Instance.Costume.Name))
                {
                    InGame.Instance.Player.SayText("We've already used the\n" + Brother.Instance.Costume.Name + " costume here.");
                
                }
                else
                {
                    // A successful ring records both current costumes and saves them joined by
                    // '-': after costumes A then B, the girl's key holds "A-B".
                    girlCostumes.Add(InGame.Instance.Player.Costume.Name);
                    brotherCostumes.Add(Brother.Instance.Costume.Name);
                    PixSaveState.SetString(saveName + "UsedGirlCostumes", string.Join("-", girlCostumes.ToArray()));
                    PixSaveState.SetString(saveName + "UsedBrotherCostumes", string.Join("-", brotherCostumes.ToArray()));

                    NumVisits++;
                    // One save call commits the two costume lists and the new count together
                    // before the sequence starts.
                    PixSaveState.Save();

                    PlaySound("Doorbell");

                    // CandySequence must be assigned before the first successful ring; it is
                    // flagged to remove itself from the scene once it finishes, then added and
                    // started.
                    CandySequence.RemoveFromSceneOnFinish = true;

                    Scene.AddObject(CandySequence);

                    CandySequence.Start();
                }
            }
        }
    }

    public class PeabodyDoorbell : CandyDoorbell
    {
        public PeabodyDoorbell(string saveName, string imageName)
            : base(saveName, imageName)
        { }

        public override void Interact(RoomObject entity)
        {
            // Only the presence of the two keys is checked, not their values: this door is blocked
            // after the chase key exists and until the return key does.
            if (entity is AdventurePlayer && PixSaveState.HasKey("DogCatChase") && !PixSaveState.HasKey("ReturnedPickles"))
            {
                InGame.Instance.Player.SayText("We're not getting any more\ncandy here until Mr. Pickles turns up.");
                return;
            }

            base.Interact(entity);
        }
    }

    public class FrankenPopup : InteractableEntity
    {
        public FrankenPopup()
            : base("FrankenPopup")
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("FrankenPopup"));
            Animation.AddSequence("Down", new int[] { 0 });
            Animation.AddSequence("Up", new int[] { 1 });
            // Long sequence starting with thirteen frames of 2 (positions 0 to 12), a 0, eight
            // frames of 1, two 0s, then fourteen more 2s; Growl is passed as its callback.
            Animation.AddSequence("UpDown", new int[] { 2,2,2,2,2,2,2,2,2,2,2,2,2,0,
1,1,1,1,1,1,1,1,0,0,
2,2,2,2,2,2,2,2,2,2,2,2,2,2}, 4, true, Growl);
            Animation.AddSequence("Broken", new int[] { 2 });

            Name = "Monster";
            LookAtString = "Frankenstein's Monster climbing\nout of a grave? Whatever...";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            
            Animation.PlaySequence("UpDown");
        }

        private void Growl()
        {
            // Position 12 is the last of the opening run of frame 2, just before the first 0, so
            // the growl is tied to that point in the sequence.
            if (Animation.CurrentFrame == 12)
            {
                PlaySound("Monster");
            }
        }
    }

    public class GarageDoor : RoomObject
    {
        /// <summary>
        /// Derived from the frame on screen rather than stored: only frame 2 counts as open, which
        /// holds in "Opened" and at the end of "Open", but not while frame 1 is showing.
        /// </summary>
        public bool Open { get { return Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 2; } }

        public GarageDoor()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("GarageDoor"));
            Animation.AddSequence("Closed", new int[] {0});
            Animation.AddSequence("Close", new int[] {1, 0}, 0.6f);
            Animation.AddSequence("Opened", new int[] { 2 });
            Animation.AddSequence("Open", new int[] { 1, 2}, 0.6f);

            Depth = 0.3f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Replays the door's state when added: frame 2 becomes the still "Opened" pose, and
            // anything else, including the middle frame 1, snaps to "Closed".
            Animation.PlaySequence(Open ? "Opened" : "Closed");
        }

        public void Toggle()
        {
            // Toggle reads the frame on screen: frame 0 starts opening, frame 2 starts closing,
            // and frame 1, the middle of either movement, is ignored, so a moving door cannot be
            // reversed.
            int frame = Animation.CurrentSequence.Frames[Animation.CurrentFrame];
            if (frame == 0)
            {
                Animation.PlaySequence("Open");
                PixGame.Instance.PlaySound("GarageDoor");
            }
            else if (frame == 2)
            {
                Animation.PlaySequence("Close");
                PixGame.Instance.PlaySound("GarageDoor");
            }
        }
    }    
}
