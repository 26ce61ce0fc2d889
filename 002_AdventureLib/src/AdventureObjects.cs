/*
 * Game objects for a side-scrolling adventure: doors and windows that gate passage between rooms,
 * a touch area that turns touches and gestures into player walking, falling and bouncing objects,
 * inventory items, containers that hold items, and a tiled decoration. They share global state
 * through AdventureGameState.Instance (player, camera focus, current room), PixGame.Instance
 * (images and sounds) and PixSaveState (persisted lock flags). Items move between three places:
 * loose in a Room with gravity, held after Pickup removes them from the game, or parked on an
 * ItemContainer. PlaceItem saves an item's depth into oldItemDepth, and RemoveItem or
 * CloseContainer puts that depth back, so placing must come before removing.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// A door that refuses passage while Locked and is unlocked by using an inventory item whose
    /// Name equals Key; the lock state can persist through PixSaveState.
    /// </summary>
    public class LockableDoor : Door
    {
        /// <summary>
        /// Compared with InventoryItem.Name in CanItemInteract, so it must hold the item's exact
        /// name.
        /// </summary>
        private string key;
        private bool locked = false;
        /// <summary>
        /// When non-empty, names the save-state bool that is read in AddedToGame and written false
        /// on unlock; when empty, the lock state is never saved.
        /// </summary>
        private string saveStateName;
        private string lockSound;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public string SaveStateName
        {
            get { return saveStateName; }
            set { saveStateName = value; }
        }

        public string LockSound
        {
            get { return lockSound; }
            set { lockSound = value; }
        }

        public LockableDoor()
        {
            // Installs the private Open check as the door's OpenAction delegate, so every attempt
            // to pass through goes through the lock test.
            OpenAction = Open;
            LockSound = "DoorUnlock";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // A saved value replaces whatever the constructor set: a LockedDoor starts with Locked
            // = true, but once unlocked and saved as false it loads unlocked when added again.
            if (!String.IsNullOrEmpty(SaveStateName))
            {
                if (PixSaveState.HasKey(SaveStateName))
                {
                    Locked = PixSaveState.GetBool(SaveStateName);
                }
            }
        }

        /// <summary>
        /// Returns whether the entity may pass. The player gets a sound and a spoken line when
        /// refused, while any other entity is refused silently while Locked.
        /// </summary>
        private bool Open(PixEntity entity)
        {
            if (entity is AdventurePlayer)
            {
                if (Locked)
                {
                    PixGame.Instance.PlaySound("LockedDoor", Volume);
                    AdventureGameState.Instance.Player.SayText("It's locked.");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
                return !Locked;
        }

        /// <summary>
        /// Offers the unlock action only while locked and only for an item whose Name equals Key
        /// under C#'s case-sensitive ordinal string comparison, so "Key" and "key" do not match.
        /// </summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            // key is the same thing as the unlocked item, and it is offered only while locked.
            return Locked && item.Name == Key;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Unlock Door with " + item.Name;
        }

        public override void ItemInteract(InventoryItem item)
        {
            // Clears the player's held item, which uses up the key.
            AdventureGameState.Instance.Player.Item = null;
            Locked = false;
            // Without a SaveStateName the unlock lives only on this instance, so a freshly built
            // LockedDoor starts locked again.
            if (!String.IsNullOrEmpty(SaveStateName))
            {
                PixSaveState.SetBool(SaveStateName, false);
            }
            PixGame.Instance.PlaySound("DoorUnlock", Volume);
        }
    }

    /// <summary>
    /// Starts locked. AddedToGame can still load an unlocked state from the save data.
    /// </summary>
    public class LockedDoor : LockableDoor
    {
        public LockedDoor()
        {
            Locked = true;
        }
    }

    /// <summary>
    /// A Door built from the given image that only changes the action text shown to the player.
    /// </summary>
    public class Stairs : Door
    {
        public Stairs(string stairsImage)
            : base(stairsImage)
        {
            ActionString = "Take Stairs";
        }
    }

    /// <summary>
    /// A door seen side-on that blocks movement with a narrow strip while closed, can refuse to
    /// open from one side, and swaps between closed and open images.
    /// </summary>
    public class SideDoor : InteractableEntity
    {
        private PixImage closedImage;
        private PixImage openImage;
        /// <summary>
        /// Optional check run before every toggle. Returning false cancels the interaction with no
        /// state change.
        /// </summary>
        private Func<PixEntity, bool> openAction;
        private bool open = false;
        /// <summary>
        /// Both side flags start true in the constructor. Interact resets both to true after any
        /// successful opening, so a door once opened from its allowed side can later be opened from
        /// either side.
        /// </summary>
        private bool openableFromLeft = false;
        private bool openableFromRight = false;

        public Func<PixEntity, bool> OpenAction
        {
            get { return openAction; }
            set { openAction = value; }
        }

        public bool Open
        {
            get { return open; }
            set { open = value; }
        }
        public bool OpenableFromLeft
        {
            get { return openableFromLeft; }
            set { openableFromLeft = value; }
        }

        public bool OpenableFromRight
        {
            get { return openableFromRight; }
            set { openableFromRight = value; }
        }

        /// <summary>
        /// When closed, only the rightmost quarter collides. For example, X = 100 and Width = 40
        /// give Rectangle(130, Y, 10, Height), with the casts truncating any fractions. When open,
        /// the full base box is used.
        /// </summary>
        public override Microsoft.Xna.Framework.Rectangle BoundingBox
        {
            get
            {
                // only the right edge is collidable
                return Open ? base.BoundingBox : new Microsoft.Xna.Framework.Rectangle((int)(X + Width * 0.75f), (int)Y,
                    (int)(Width * 0.25f), (int)Height);
            }
        }

        public override string ActionString
        {
            get
            {
                return Open ? "Close Door" : "Open Door";
            }
        }


        /// <summary>
        /// Both images are loaded once here and swapped in Interact. The door begins closed with
        /// passage allowed from both sides.
        /// </summary>
        public SideDoor()
        {
            closedImage = PixGame.Instance.GetImage("SideDoor");
            openImage = PixGame.Instance.GetImage("SideDoorOpen");
            Image = closedImage;
            OpenableFromLeft = OpenableFromRight = true;
            Depth = 0.8f;
            Open = false;
        }

        /// <summary>
        /// Order matters: the base interaction runs, then the OpenAction check, then the toggle.
        /// Every early return leaves Open, Image and the side flags unchanged and plays no door
        /// sound.
        /// </summary>
        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            if (OpenAction != null && !OpenAction(entity))
                return;

            if (Open)
            {
                // the player may be stuck in a doorway.  Find out where to put them.
                if (entity.Room == this.Room)
                {
                    // bounding box is on the right side of the door, get it closer to the left.
                    float x = this.BoundingBox.Right - (entity.Width + PixGame.PixelScale * 3);
                    if (entity.X > x)
                    {
                        entity.X = x;
                    }
                }
                else
                {
                    // this is also the bounding box on the right side.
                    float x = this.BoundingBox.Right;
                    // An entity in another room is pushed to the right edge or beyond, so it ends
                    // up on the far side of the closing door.
                    if (entity.X < x)
                    {
                        entity.X = x;
                    }
                }


                Image = closedImage;
            }
            else
            {
                // before opening, see if it should be opened before the player can open something.
                if (entity.BoundingBox.Right > BoundingBox.Right)
                {
                    if (!OpenableFromRight)
                    {
                        if (entity is AdventurePlayer)
                        {
                            AdventureGameState.Instance.Player.SayText("It is locked.", 2.0f);
                            PixGame.Instance.PlaySound("Click", Volume);

                        }
                        // Returning here keeps the door shut and skips the OpenDoor sound. Only
                        // the player gets the spoken and audible refusal.
                        return;
                    }
                }
                else
                {
                    if (!OpenableFromLeft)
                    {
                        if (entity is AdventurePlayer)
                        {
                            AdventureGameState.Instance.Player.SayText("It is locked.", 2.0f);
                            PixGame.Instance.PlaySound("Click", Volume);
                        }
                        return;
                    }
                }
                // the door can be opened from either side now.
                OpenableFromLeft = OpenableFromRight = true;



                Image = openImage;
            }


            // The toggle comes after the image swap, and from here on BoundingBox switches between
            // the full box and the quarter strip.
            Open = !Open;

            // Played for both opening and closing.
            PixGame.Instance.PlaySound("OpenDoor", Volume);
        }
    }

    /// <summary>
    /// A window paired with another Window through OtherDoor. The first interaction opens both
    /// ends, and later interactions pass through them like a door.
    /// </summary>
    public class Window : Door
    {
        private bool open = false;

        public bool Open
        {
            get { return open; }
            set { open = value; }
        }

        public override string ActionString
        {
            get
            {
                // Returns null when unpaired, so the window offers no action.
                return OtherDoor != null ? (Open ? "Climb Through Window" : "Open Window") : null;
            }
        }

        public Window()
        {
            InstantTransport = true;
            DoorSound = "Ladder";
        }

        public override void Interact(RoomObject entity)
        {
            if (OtherDoor == null)
                return;

            if (!Open)
            {
                PlaySound("Click");
                // Opens the partner as well so the window can be climbed from either room. The
                // cast requires OtherDoor to be a Window, and otherwise throws
                // InvalidCastException.
                OpenWindow();
                ((Window)OtherDoor).OpenWindow();
            }
            else
                base.Interact(entity);
        }

        /// <summary>
        /// Requires the Animation to have an "Open" sequence.
        /// </summary>
        public virtual void OpenWindow()
        {
            Open = true;
            Animation.PlaySequence("Open");
        }
    }

    // A special UI element that serves as a touch area for walking the player on relative touch events
    public class GameTouchArea : UIElement
    {
        /// <summary>
        /// Last walking direction chosen by touch: 1 for right of the player, -1 for left, 0 after
        /// the tracked touch lifts.
        /// </summary>
        private float dx;
        /// <summary>
        /// Recorded only on Moved, and JustUp clears dx only when the lifting touch matches it.
        /// </summary>
        private int touchID;
        private Microsoft.Xna.Framework.Vector2 lastTouchPosition;
        private bool haveTouch = false;

        /// <summary>
        /// Consumes every touch while the camera-focused entity is a MovingActor that can move, and
        /// passes touches on otherwise.
        /// </summary>
        public override bool HandleTouch(PixTouch touch)
        {
            MovingActor player = AdventureGameState.Instance.CameraFocusEntity as MovingActor;
            if (player != null && player.CanMove)
            {
                // Converts the player's world middle to screen space. For example, MidX = 500 and
                // CameraX = 320 give 180, so a touch at X = 200 counts as right of the player.
                float playerScreenX = player.MidX - PixGame2D.Instance.CameraX;
                switch (touch.TouchState)
                {
                    // A held touch keeps pushing only while it stays on the side dx records. After
                    // JustUp sets dx to 0, a lingering Down no longer moves the player.
                    case EPixTouchState.Down:
                        if (touch.Position.X > playerScreenX)
                        {
                            if (dx == 1)
                                player.ForceMove = 1;
                        }
                        else
                        {
                            if (dx == -1)
                                player.ForceMove = -1;
                        }
                        break;

                    // A new touch sets direction and movement at once, so the player starts
                    // walking on the first frame.
                    case EPixTouchState.JustDown:
                        if (touch.Position.X > playerScreenX)
                        {
                            dx = 1;
                            player.ForceMove = 1;
                        }
                        else
                        {
                            dx = -1;
                            player.ForceMove = -1;
                        }
                        lastTouchPosition = touch.Position;
                        break;

                    // Dragging across the player flips dx, so the following Down events push the
                    // other way.
                    case EPixTouchState.Moved:
                        if (touch.Position.X > playerScreenX)
                        {
                            dx = 1;
                        }
                        else
                        {
                            dx = -1;
                        }
                        touchID = touch.TouchID;
                        lastTouchPosition = touch.Position;
                        haveTouch = true;
                        break;

                    case EPixTouchState.JustUp:
                        if (touchID == touch.TouchID)
                        {
                            dx = 0;
                            haveTouch = false;
                        }
                        break;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Tap walks the player to the tapped world x. Drag near the player fires Interact. Hold,
        /// Double and Flick do nothing but are still consumed while the player can move.
        /// </summary>
        public override bool HandleGesture(PixGesture gesture)
        {
            MovingActor player = AdventureGameState.Instance.CameraFocusEntity as MovingActor;
            if (player != null && player.CanMove)
            {
                switch (gesture.GestureType)
                {
                    case EPixGestureType.Hold:
                        break;
                    case EPixGestureType.Double:
                        break;
                    case EPixGestureType.Flick:
                        break;
                    case EPixGestureType.Tap:
                        player.GoToX(gesture.Position.X + PixGame2D.Instance.CameraX);
                        break;
                    case EPixGestureType.Drag:
                        // The drag must land within 20 pixel-scale units of the player's middle in
                        // world space. For example, PixelScale = 2 gives 40 pixels.
                        if (Math.Abs(player.MidX - (gesture.Position.X + PixGame2D.Instance.CameraX)) < PixGame.PixelScale * 20)
                        {
                            PixGame.InputManager.AddPressed("Interact");
                        }
                        break;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A room object with gravity that bounces on a floor line, stops at room edges and transfers
    /// itself to whichever room now contains it.
    /// </summary>
    public class MovingRoomObject : InteractableEntity
    {
        /// <summary>
        /// Fraction of velocity kept on each floor bounce, multiplied into both DX and DY.
        /// </summary>
        private float restitution;
        /// <summary>
        /// World y of the floor. Bounce and RemovedFromGame put the object's bottom on it.
        /// </summary>
        private float floorLevel;
        private Room newRoom;
        private bool onGround = false;
        private string bounceSound;

        public float Restitution
        {
            get { return restitution; }
            set { restitution = value; }
        }

        public float FloorLevel
        {
            get { return floorLevel; }
            set { floorLevel = value; }
        }

        public bool OnGround
        {
            get { return onGround; }
            private set { onGround = value; }
        }

        public string BounceSound
        {
            get { return bounceSound; }
            set { bounceSound = value; }
        }

        public MovingRoomObject()
            : base()
        {
            BounceSound = "Bounce";
            Restitution = 0.5f;
            // For example, PixelScale = 2 gives 2 * 121 = 242.
            Gravity = PixGame.PixelScale * 11 * 11;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Clears any velocity left over, so an object always enters the game at rest.
            DX = 0;
            DY = 0;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            // An object with gravity is snapped onto its floor, so it does not come back mid-air.
            if (Gravity != 0)
            {
                Y = FloorLevel - Height;
            }
        }

        public override void Update(float secondsElapsed)
        {
            // Reset before moving, so OnGround is true only on a frame where Bounce brought the
            // object to rest.
            OnGround = false;

            base.Update(secondsElapsed);


            // Check that we're still in the room.
            newRoom = AdventureGameState.Instance.GetContainingRoom(this);


            // The floor is checked only while moving vertically. An object with DY = 0 is left
            // where it is.
            if (Gravity != 0 && DY != 0)
            {
                // check for collision with floor
                if (Y + height > FloorLevel)
                {
                    Bounce();
                }
            }

            if (DX != 0)
            {
                // check for hitting edge of room
                if (!CheckLeftEdge())
                {
                    // A wall hit clamps the object to the room edge and clears newRoom, so it
                    // stays in its current room this frame instead of crossing over.
                    X = Room.StartMoveX;
                    HitWall();
                    newRoom = null;
                }
                if (!CheckRightEdge())
                {
                    X = Room.EndMoveX - Width;
                    HitWall();
                    newRoom = null;
                }
            }

            // The object is removed from the old room before Room is changed and only then added
            // to the new one, so both rooms' lists stay consistent.
            if (newRoom != null && newRoom != Room)
            {
                Room.RemoveObject(this, false);
                Room = newRoom;
                Room.AddObject(this, false);
            }
        }

        /// <summary>
        /// Returns true when movement may go on, either because Room.HasObjectLeft reports true at
        /// the box's bottom or because X is still right of StartMoveX.
        /// </summary>
        public virtual bool CheckLeftEdge()
        {
            return Room.HasObjectLeft(BoundingBox.Bottom) || X > Room.StartMoveX;
        }

        /// <summary>
        /// Mirror of CheckLeftEdge, using the right edge against EndMoveX.
        /// </summary>
        public virtual bool CheckRightEdge()
        {
            return Room.HasObjectRight(BoundingBox.Bottom) || X + Width < Room.EndMoveX;
        }

        /// <summary>
        /// Plays the hit sound before zeroing DX, because Hit scales its volume with the current
        /// Speed.
        /// </summary>
        public virtual void HitWall()
        {
            Hit();
            DX = 0;
        }

        /// <summary>
        /// Example with Restitution 0.5 and PixelScale 2 (threshold 10), assuming it lands each
        /// time at the speed it left: DY = 100 becomes -50, then -25, then -12.5, and the next
        /// landing at 12.5 gives 6.25, which is below 10, so the object rests and OnGround becomes
        /// true.
        /// </summary>
        public virtual void Bounce()
        {
            Hit();
            DX *= Restitution;
            DY = -DY * Restitution;

            // threshold the movement so it doesn't jump too much
            if (Math.Abs(DY) < PixGame.PixelScale * 5)
            {
                DY = 0;
                OnGround = true;
            }

            // put it back onto the floor
            Y = FloorLevel - height;
        }

        /// <summary>
        /// Volume rises with Speed up to a cap of 1 at 20 pixel-scale units. For example,
        /// PixelScale = 2 and Speed = 10 give 0.25, which is silent because the check is strictly
        /// greater, while Speed = 30 gives 0.75.
        /// </summary>
        public virtual void Hit()
        {
            float volume = Math.Min(Speed / (PixGame.PixelScale * 20), 1);
            if (volume > 0.25f)
            {
                PixGame.Instance.PlaySound(BounceSound, Volume * volume);
            }
        }
    }

    /// <summary>
    /// An item that lies in a room with physics, can be picked up and dropped, and can rest in an
    /// ItemContainer.
    /// </summary>
    public class InventoryItem : MovingRoomObject
    {
        private string dropActionString;

        /// <summary>
        /// Set while the item rests in a container. Pickup then removes it through the container
        /// instead of the room.
        /// </summary>
        private ItemContainer container;


        /// <summary>
        /// The gravity restored by Drop, because PlaceItem sets Gravity to 0 while the item sits in
        /// a container.
        /// </summary>
        private float baseGravity;

        private string sound;

        private bool isItemInteractable = false;

        private bool namePlural = false;

        private bool isDivisible = true;

        private bool npcCanPickup = true;

        private bool cutOffBottomPixelOnPickup = false;

        /// <summary>
        /// Shared by all items and increased on every construction, so later items draw at slightly
        /// higher depth. For example, the third item built gets 0.3 + 0.003 = 0.303.
        /// </summary>
        private static float depthOffset = 0;


        public static float DepthOffset
        {
            get { return depthOffset; }
            set { depthOffset = value; }
        }

        public ItemContainer Container
        {
            get { return container; }
            set { container = value; }
        }

        public float BaseGravity
        {
            get { return baseGravity; }
            set { baseGravity = value; }
        }

        public string Sound
        {
            get { return sound; }
            set { sound = value; }
        }

        public virtual bool IsItemInteractable
        {
            get { return isItemInteractable; }
            protected set { isItemInteractable = value; }
        }

        public bool IsNamePlural
        {
            get { return namePlural; }
            set { namePlural = value; }
        }

        public bool IsDivisible
        {
            get { return isDivisible; }
            set { isDivisible = value; }
        }

        public bool NPCCanPickup
        {
            get { return npcCanPickup; }
            set { npcCanPickup = value; }
        }

        public bool CutOffBottomPixelOnPickup
        {
            get { return cutOffBottomPixelOnPickup; }
            set { cutOffBottomPixelOnPickup = value; }
        }

        /// <summary>
        /// Looks only at the first letter: "Apple" and "Umbrella" give "an", "Key" gives "a". An
        /// empty Name makes Name[0] throw.
        /// </summary>
        public virtual string IndefiniteArticle
        {
            get
            {
                switch (char.ToUpper(Name[0]))
                {
                    case 'A':
                    case 'E':
                    case 'I':
                    case 'O':
                    case 'U':
                        return "an";
                    default:
                        return "a";
                }
            }
        }

        public virtual string DropActionString
        {
            get
            {
                return "Drop " + Name;
            }
        }

        public InventoryItem(string imageName)
            : this()
        {
            Image = PixGame.Instance.GetImage(imageName);
        }

        public InventoryItem()
        {
            InventoryItem.DepthOffset += .001f;
            Depth = 0.3f + InventoryItem.DepthOffset;
            Sound = "DefaultItem";
            IsDivisible = true;
            IsItemInteractable = false;
            CollisionPriority = 0.7f;
            BaseGravity = PixGame.PixelScale * 11 * 11;
            NPCCanPickup = true;

            SetCollisionGroup("InventoryItem");
        }

        public virtual bool CanPickup()
        {
            return true;
        }

        /// <summary>
        /// Returns null when the container refuses the removal, and in that case nothing else
        /// changes. Otherwise the item leaves its container or room, is moved far away, is removed
        /// from the game and is returned to the caller.
        /// </summary>
        public virtual InventoryItem Pickup(PixEntity entity)
        {
            PlaySound(Sound);
            if (Container != null)
            {
                if (!Container.RemoveItem(this, true))
                    return null;

            }
            else
            {
                Room.RemoveObject(this);
            }

            // move far away so any circle near this will be hit, then remove from game
            X = Y = float.MaxValue;
            PixGame.Instance.RemoveObject(this);
            DoExtraPickupStuff();
            return this;
        }

        /// <summary>
        /// Crops PixelScale rows off the bottom. For example, a 16-pixel-high image with PixelScale
        /// 2 keeps rows 0 to 13.
        /// </summary>
        public virtual void DoExtraPickupStuff()
        {
            if (CutOffBottomPixelOnPickup)
            {
                SrcRectangle = new Microsoft.Xna.Framework.Rectangle(0, 0, Image.Width,
                    Image.Height - PixGame.PixelScale);
            }
        }

        /// <summary>
        /// Override to veto placement. AddItem calls this only when not forced, and this version
        /// accepts every container.
        /// </summary>
        public virtual bool PutInContainer(ItemContainer container)
        {
            return true;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }

        /// <summary>
        /// Places the item just off the entity, then throws it with upward velocity and a random
        /// part added. With momentum, the throw is mirrored when the entity's current sequence is
        /// "WalkLeft", and the entity's DX is added.
        /// </summary>
        public virtual void Drop(RoomObject entity, bool useMomentum)
        {
            Drop(entity.X + PixGame.PixelScale * 3, entity.Y + PixGame.PixelScale * 3 - Height / 2, entity.Room);
            // Returns before any velocity is set when the item lands in another zone. The other
            // Drop has already put it on the floor there, so it simply rests.
            if (Room.Zone != AdventureGameState.Instance.CurrentRoom.Zone)
                return;
            // give it some velocity
            DX = PixGame.PixelScale * (12 + PixGame.Random.Next() * 4);
            DY = PixGame.PixelScale * (-16 - PixGame.Random.Next() * 4);
            if (useMomentum)
            {
                if (entity.Animation.CurrentSequence.Name == "WalkLeft")
                    DX = -DX;
                DX += entity.DX;
            }
        }


        /// <summary>
        /// Order matters: the item is added to the room, then gravity is restored from BaseGravity
        /// and the floor comes from Room.FloorMid. An item whose bottom would sit below the floor
        /// is lifted onto it.
        /// </summary>
        public virtual void Drop(float x, float y, Room room)
        {
            X = x;
            Y = y;
            Room = room;
            Room.AddObject(this);
            Gravity = BaseGravity;
            FloorLevel = Room.FloorMid;
            if (BoundingBox.Bottom > FloorLevel)
            {
                Y = FloorLevel - Height;
            }

            // Items dropped outside the current room's zone land directly on the floor instead of
            // falling.
            if (Room.Zone != AdventureGameState.Instance.CurrentRoom.Zone)
            {
                Y = FloorLevel - Height;
            }

            PlaySound(Sound);
        }
    }

    /// <summary>
    /// Holds at most one InventoryItem, placed on top of the container. Item size, open state and
    /// an optional callback decide whether an item is accepted.
    /// </summary>
    public class ItemContainer : InteractableEntity
    {
        /// <summary>
        /// The item's own depth, saved by PlaceItem and restored by RemoveItem and subclasses when
        /// the item leaves the container or the container closes.
        /// </summary>
        protected float oldItemDepth;
        private int maxItemWidth = 0;

        private bool open = false;
        private InventoryItem item;
        private float itemXOffset = 0;
        private float itemYOffset = 0;
        private bool centerItemX = false;
        private float itemDepth;

        private Action onAddItem;

        private bool acceptsItems;

        public virtual bool Open
        {
            get { return open; }
            set { open = value; }
        }

        public InventoryItem Item
        {
            get { return item; }
            set { item = value; }
        }

        public virtual float ItemXOffset
        {
            get { return itemXOffset; }
            set { itemXOffset = value; }
        }

        public virtual float ItemYOffset
        {
            get { return itemYOffset; }
            set { itemYOffset = value; }
        }

        public bool CenterItemX
        {
            get { return centerItemX; }
            set { centerItemX = value; }
        }

        public float ItemDepth
        {
            get { return itemDepth; }
            set { itemDepth = value; }
        }

        public Action OnAddItem
        {
            get { return onAddItem; }
            set { onAddItem = value; }
        }

        public bool AcceptsItems
        {
            get { return acceptsItems; }
            set { acceptsItems = value; }
        }

        public int MaxItemWidth
        {
            // A stored value of 0 or less means "container width minus two pixel units". For
            // example, Width = 30 with PixelScale 2 gives 26.
            get { return maxItemWidth > 0 ? maxItemWidth : (int)(Width - PixGame.PixelScale * 2); }
            set { maxItemWidth = value; }
        }

        private int maxItemHeight;

        public int MaxItemHeight
        {
            get { return maxItemHeight; }
            set { maxItemHeight = value; }
        }

        public ItemContainer()
            : base()
        {
            Depth = 0.45f;
            Open = false;
            AcceptsItems = true;
            ItemDepth = .4f;
            ItemYOffset = PixGame.PixelScale;
            CenterItemX = true;
            MaxItemHeight = PixGame.PixelScale * 20;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Offers placement only when open, accepting and empty.
            return Open && AcceptsItems && Item == null;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Place " + item.Name;
        }

        public override void ItemInteract(InventoryItem item)
        {
            AddItem(item, false);
        }

        /// <summary>
        /// Checks run in order: occupancy, the item's veto, size, then open state. force skips the
        /// veto and the size check but never the one-item limit. A forced add to a closed container
        /// links the item without adding it to the room, so it stays hidden until OpenContainer
        /// calls PlaceItem.
        /// </summary>
        public virtual bool AddItem(InventoryItem item, bool force)
        {
            // no adding item when have one already.
            if (Item != null)
                return false;

            // make sure the item can fit in this container
            if (!force && !item.PutInContainer(this))
                return false;

            // check size
            if (!force && (item.Width > MaxItemWidth || item.Height > MaxItemHeight))
            {
                AdventureGameState.Instance.Player.SayText("That won't fit!", 2.0f);
                return false;
            }

            if (!Open)
            {
                if (force)
                {
                    Item = item;
                    Item.Container = this;
                    Item.Room = Room;
                    return true;
                }
                return false;
            }



            // An item taken from the player's hand is cleared from it, and the item's own sound is
            // played.
            if (AdventureGameState.Instance.Player != null && AdventureGameState.Instance.Player.Item == item)
            {
                AdventureGameState.Instance.Player.Item = null;
                PixGame.Instance.PlaySound(item.Sound);
            }
            Item = item;
            PlaceItem();

            if (OnAddItem != null)
                OnAddItem();

            return true;
        }

        /// <summary>
        /// Always removes the container's current Item, not the argument, and expects Item to be
        /// set. With force it succeeds even while closed.
        /// </summary>
        public virtual bool RemoveItem(InventoryItem item, bool force)
        {
            if (Open || force)
            {
                Room.RemoveObject(Item);
                Item.Depth = oldItemDepth;
                Item.Container = null;
                Item = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Freezes the item, saves its depth and then overrides it, and sets the item's bottom
        /// ItemYOffset below the container's top. For example, X = 100, Width = 30 and an item
        /// Width of 10 center it at X = 110. Y = 200, item Height = 12 and offset 2 give Y = 190.
        /// </summary>
        protected virtual void PlaceItem()
        {
            Item.Container = this;
            Item.Room = Room;
            Item.Gravity = 0;
            Item.DX = 0;
            Item.DY = 0;
            oldItemDepth = Item.Depth;
            Item.Depth = ItemDepth;
            // Centering applies only while ItemXOffset is 0, so any nonzero offset wins over
            // CenterItemX.
            if (CenterItemX && ItemXOffset == 0)
            {
                Item.X = X + (Width - Item.Width) / 2;
            }
            else
            {
                Item.X = X + ItemXOffset;
            }
            Item.Y = Y - Item.Height + ItemYOffset;
            Room.AddObject(Item);

        }
    }

    /// <summary>
    /// A container drawn from one image that starts open, so items can be placed in it at once.
    /// </summary>
    public class SimpleItemContainer : ItemContainer
    {
        public SimpleItemContainer(string imageName)
        {
            this.Image = PixGame.Instance.GetImage(imageName);

            Open = true;
        }
    }

    /// <summary>
    /// A container that opens and closes with animation and sound, can be locked, and hides its
    /// item while closed.
    /// </summary>
    public class OpenableContainer : ItemContainer
    {
        private string openAnimationSequence;
        private string closedAnimationSequence;
        private string openCloseSound;

        private bool locked = false;
        private string lockedText;

        public string OpenAnimationSequence
        {
            get { return openAnimationSequence; }
            set { openAnimationSequence = value; }
        }

        public string ClosedAnimationSequence
        {
            get { return closedAnimationSequence; }
            set { closedAnimationSequence = value; }
        }

        public string OpenCloseSound
        {
            get { return openCloseSound; }
            set { openCloseSound = value; }
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public string LockedText
        {
            get { return lockedText; }
            set { lockedText = value; }
        }

        public override string ActionString
        {
            get { return (Open ? "Close " : "Open ") + Name; }
        }

        public OpenableContainer(string image)
            : this()
        {
            // Frame 0 is shown while closed and frame 1 while open. LockedText is set only by this
            // constructor, so the parameterless one leaves it null.
            Animation = new PixAnimation(image);
            Animation.AddSequence("Closed", new int[] { 0 }, 0f, false);
            Animation.AddSequence("Open", new int[] { 1 }, 0f, false);

            LockedText = "It's locked.";
        }

        public OpenableContainer()
            : base()
        {
            OpenAnimationSequence = "Open";
            ClosedAnimationSequence = "Closed";
            OpenCloseSound = "DefaultItem";
        }

        /// <summary>
        /// Returns null while closed, so no placement text is offered.
        /// </summary>
        public override string GetItemInteractText(InventoryItem item)
        {
            // can't put things inside closed bag
            if (!Open)
                return null;
            return "Put " + item.ShortName + " in " + this.ShortName;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Syncs the animation with Open, which may have been set before the container was
            // added.
            Animation.PlaySequence(Open ? OpenAnimationSequence : ClosedAnimationSequence);
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // The sound plays only when the open or close actually happened. A locked refusal is
            // silent apart from the spoken text.
            bool play = false;

            if (Open)
            {
                play = CloseContainer(entity);
            }
            else
            {
                play = OpenContainer(entity);
            }
            if (play)
            {
                PlaySound(OpenCloseSound);
            }
        }

        /// <summary>
        /// A locked container refuses to open, and only the player hears LockedText. On opening, an
        /// item that was linked while closed is placed back in the room through PlaceItem.
        /// </summary>
        public virtual bool OpenContainer(RoomObject entity)
        {
            if (Locked)
            {
                if (entity is AdventurePlayer)
                {
                    AdventureGameState.Instance.Player.SayText(LockedText);
                }
                return false;
            }
            Animation.PlaySequence(OpenAnimationSequence);
            if (Item != null)
            {
                PlaceItem();
            }
            Open = true;
            return true;
        }

        public virtual bool CloseContainer(RoomObject entity)
        {
            Animation.PlaySequence(ClosedAnimationSequence);
            // The item stays linked as Item while closed, but it is taken out of the room so it
            // cannot be seen or picked up. It gets its own depth back, which PlaceItem saves again
            // on the next open.
            if (Item != null)
            {
                Room.RemoveObject(Item);
                Item.Depth = oldItemDepth;
            }
            Open = false;
            return true;
        }
    }

    /// <summary>
    /// A room object built from a single named image.
    /// </summary>
    public class SimpleObject : RoomObject
    {
        public SimpleObject(string textureName)
            : base()
        {
            InitializeFromSimpleImage(textureName);
        }
    }

    // A visual effect that has a start image, an end image, and a middle image that repeats to fill in up to
    // X pixels.
    public class TiledObject : RoomObject
    {
        private PixImage startImage;
        private PixImage segmentImage;
        private PixImage endImage;
        /// <summary>
        /// Number of times the middle image is repeated between the start and end images.
        /// </summary>
        private int numSegments;
        private bool drawEnd = false;
        private bool drawStart = false;

        public bool DrawEnd
        {
            get { return drawEnd; }
            set { drawEnd = value; }
        }

        public bool DrawStart
        {
            get { return drawStart; }
            set { drawStart = value; }
        }

        public TiledObject(string baseName, int numSegments)
        {
            this.numSegments = numSegments;
            Depth = .6f;
            startImage = PixGame.Instance.GetImage(baseName + "Start");
            segmentImage = PixGame.Instance.GetImage(baseName + "Segment");
            endImage = PixGame.Instance.GetImage(baseName + "End");

            DrawEnd = true;
            DrawStart = true;

            // The height comes from the start image alone.
            Height = startImage.Height;
            // The width always counts the start and end images, even if DrawStart or DrawEnd is
            // later turned off. For example, a start of 8, five segments of 4 and an end of 8 give
            // 36.
            Width = startImage.Width + segmentImage.Width * numSegments + endImage.Width;

        }

        public override void Draw()
        {
            float drawX = X;
            // The object's tint is multiplied by the room's light color, so the pieces darken with
            // the room.
            PixColor color = Color * Room.LightColor;

            if (DrawStart)
            {
                Scene.DrawImage(startImage, drawX, Y, Depth, color);
                // When DrawStart is false, the segments begin at X itself, so the drawn strip
                // shifts left by the start image's width.
                drawX += startImage.Width;
            }

            for (int i = 0; i < numSegments; i++)
            {
                Scene.DrawImage(segmentImage, drawX, Y, Depth, color);
                drawX += segmentImage.Width;
            }

            if (DrawEnd)
            {
                Scene.DrawImage(endImage, drawX, Y, Depth, color);
            }
        }
    }
}
