using System;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The café's fan: it spins up while its plug is in the outlet and winds down to a stop when
    /// it is pulled.
    /// </summary>
    public class BoxFan : InteractableEntity
    {
        public static BoxFan Instance { get; private set; }

        /// <summary>
        /// From 0 (stopped) to 1 (full speed).
        /// </summary>
        public float FanSpeed { get; private set; }

        PixSoundInstance fanSound;

        public override string LookAtString
        {
            get { return FanSpeed > 0 ? "It keeps the cafe\nnice and cool." : "It isn't running."; }
        }

        public BoxFan()
        {
            Instance = this;
            Animation = new PixAnimation("BoxFan");
            Animation.AddSequence("Spin", new int[] { 0, 1 }, 0, true);
            Name = "Box Fan";
            Depth = 0.8f;
            FanSpeed = 1;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            fanSound = PixGame.Instance.StartSound("BoxFan", true, 0);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (fanSound != null)
            {
                fanSound.Stop();
                fanSound = null;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Half a second to spin up, two to wind down.
            if (FanPowerOutlet.Instance.PluggedIn)
            {
                FanSpeed = Math.Min(1, FanSpeed + secondsElapsed * 2);
            }
            else
            {
                FanSpeed = Math.Max(0, FanSpeed - secondsElapsed * 0.5f);
            }

            Animation.CurrentSequence.AnimationSpeed = FanSpeed * 15;
            if (fanSound != null)
            {
                fanSound.SetVolume(Volume * FanSpeed);
            }
        }
    }

    /// <summary>
    /// The wall outlet the fan is plugged into; the player can pull the plug, the cook puts it
    /// back.
    /// </summary>
    public class FanPowerOutlet : InteractableEntity
    {
        public static FanPowerOutlet Instance { get; private set; }

        public bool PluggedIn { get; private set; }

        public override string ActionString
        {
            get { return PluggedIn ? "Unplug Fan" : null; }
        }

        public FanPowerOutlet()
        {
            Instance = this;
            Animation = new PixAnimation("FanPowerOutlet");
            Animation.AddSequence("PluggedIn", new int[] { 0 });
            Animation.AddSequence("Unplugged", new int[] { 1 });
            Name = "Outlet";
            PluggedIn = true;
        }

        public void PlugIn()
        {
            PluggedIn = true;
            LookAtString = null;
            Animation.PlaySequence("PluggedIn");
            PlaySound("DefaultItem");
        }

        public override void Interact(RoomObject entity)
        {
            if (PluggedIn && entity is AdventurePlayer)
            {
                PluggedIn = false;
                LookAtString = "The fan is unplugged.";
                Animation.PlaySequence("Unplugged");
                PlaySound("DefaultItem");
            }
            else
            {
                base.Interact(entity);
            }
        }
    }

    /// <summary>
    /// The hinged door in the counter. While it is open the player can slip behind the counter,
    /// where the soda machine is in reach.
    /// </summary>
    public class CounterDoor : InteractableEntity
    {
        public static CounterDoor Instance { get; private set; }

        public bool IsOpen { get; private set; }

        /// <summary>
        /// Depths above 0.7 lie behind the counter.
        /// </summary>
        static bool PlayerBehind
        {
            get { return AdventureGameState.Instance.Player.Depth > 0.7f; }
        }

        public override string ActionString
        {
            get { return PlayerBehind ? "Leave Counter" : IsOpen ? "Go behind Counter" : null; }
        }

        public CounterDoor()
        {
            Instance = this;
            Animation = new PixAnimation("CounterDoor");
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });
            Name = "Counter Door";
            LookAtString = "Employees only.";
            Depth = 0.69f;
        }

        public void Open()
        {
            IsOpen = true;
            Animation.PlaySequence("Open");
            PlaySound("OpenDoor");
        }

        public void Close()
        {
            IsOpen = false;
            Animation.PlaySequence("Closed");
            PlaySound("OpenDoor");
        }

        /// <summary>
        /// Puts the player back in front of the counter.
        /// </summary>
        public void PlayerLeave()
        {
            AdventurePlayer player = AdventureGameState.Instance.Player;
            if (PlayerBehind)
            {
                player.Depth = 0.3f;
                player.Y += PixGame.PixelScale;
                player.ClearForceStart();
            }
        }

        public override void Interact(RoomObject entity)
        {
            if (!(entity is AdventurePlayer))
            {
                return;
            }
            if (PlayerBehind)
            {
                PlayerLeave();
            }
            else if (IsOpen)
            {
                // Behind the counter the player stays between this door and the café's door.
                AdventurePlayer player = AdventureGameState.Instance.Player;
                player.Depth = 0.8f;
                player.Y -= PixGame.PixelScale;
                player.ForceStartMoveX = X;
                player.ForceEndMoveX = Room.Doors[0].X;
            }
            else
            {
                base.Interact(entity);
            }
        }
    }

    /// <summary>
    /// A heavy cupboard standing in front of the fan's outlet; it can be pushed aside once.
    /// </summary>
    public class CafeCupboard : InteractableEntity
    {
        bool pushed;

        public override string ActionString
        {
            get { return pushed ? null : "Push Cupboard"; }
        }

        public CafeCupboard()
            : base("CafeCupboard")
        {
            Name = "Cupboard";
            LookAtString = "It's full of dishes.";
            Depth = 0.6f;
            CollisionPriority = 0.6f;
        }

        public override void Interact(RoomObject entity)
        {
            if (!pushed && entity is AdventurePlayer)
            {
                pushed = true;
                X += PixGame.PixelScale * 8;
                PlaySound("SlideObject");
            }
            else
            {
                base.Interact(entity);
            }
        }
    }

    public class CleaningSolution : InventoryItem
    {
        public CleaningSolution()
            : base("CleaningSolution")
        {
            Name = "Cleaning Solution";
        }
    }

    /// <summary>
    /// Fills the soda cup; it stands behind the counter, so the cup can only be filled from there.
    /// </summary>
    public class SodaMachine : InteractableEntity
    {
        public SodaMachine()
            : base("SodaMachine")
        {
            Name = "Soda Machine";
            LookAtString = "Free refills...\nfor employees.";
            Depth = 0.72f;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is SodaCup && !(item as SodaCup).Full;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Fill " + item.Name + " with Soda";
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (AdventureGameState.Instance.Player.Depth <= 0.7f)
            {
                AdventureGameState.Instance.Player.SayText("I can't reach it\nfrom here.");
                return;
            }
            (item as SodaCup).Full = true;
            PlaySound("SodaFountain");
        }
    }

    public class SodaCup : InventoryItem
    {
        bool full;

        public bool Full
        {
            get { return full; }
            set
            {
                full = value;
                Image = PixGame.Instance.GetImage(full ? "SodaCupFull" : "SodaCup");
                Name = full ? "Cup of Soda" : "Soda Cup";
            }
        }

        public SodaCup()
        {
            Full = false;
        }
    }
}
