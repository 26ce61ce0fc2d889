/*
 * Defines this game's inventory items; most only pass an identifier to InventoryItem and set the
 * name shown to the player. The ice cream cone and the kite override the pickup, drop and
 * item-interaction hooks and read the save state: the "BeatDeiter" key lets the cone be taken, and
 * the "FixedKite" key keeps the kite's repair across sessions.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Gum : InventoryItem
    {
        public Gum()
            : base("Gum")
        {
            Name = "Chewed Gum";
        }
    }

    /// <summary>
    /// Dieter Jr.'s second cone; he guards it until he runs off to defend his hi scores.
    /// </summary>
    public class IceCreamCone : InventoryItem
    {
        public IceCreamCone()
            : base("IceCreamCone")
        {
            Name = "Ice Cream Cone";
        }

        public override InventoryItem Pickup(PixEntity entity)
        {
            // Until the save state holds "BeatDeiter", the pickup is refused: the kid speaks and
            // null is returned instead of the item.
            if (!PixSaveState.HasKey("BeatDeiter"))
            {
                IceCreamKid.Instance.SayText("Hey! That's mine!", 2);
                return null;
            }
            return base.Pickup(entity);
        }
    }

    public class UmbrellaItem : InventoryItem
    {
        public UmbrellaItem()
            : base("UmbrellaItem")
        {
            Name = "Beach Umbrella";
        }
    }

    public class FishingLineItem : InventoryItem
    {
        public FishingLineItem()
            : base("FishingLineItem")
        {
            Name = "Fishing Line";
        }
    }

    public class KetchupPacket : InventoryItem
    {
        public KetchupPacket()
            : base("KetchupPacket")
        {
            Name = "Ketchup Packet";
        }
    }

    public class MustardPacket : InventoryItem
    {
        public MustardPacket()
            : base("MustardPacket")
        {
            Name = "Mustard Packet";
        }
    }

    /// <summary>
    /// The kite from the lost and found. Its string is broken until it is mended with fishing
    /// line; then letting go of it outside sends it flying.
    /// </summary>
    public class KiteItem : InventoryItem
    {
        public bool Broken { get; set; }

        public override string LookAtString
        {
            get { return Broken ? "The string is broken." : null; }
        }

        public override string DropActionString
        {
            get { return CanFly ? "Fly Kite" : base.DropActionString; }
        }

        /// <summary>
        /// Both DropActionString and Drop read this, so the offered action and what dropping does
        /// stay in step: the kite must be mended and the player in a MainStreetRoom.
        /// </summary>
        private bool CanFly
        {
            get { return !Broken && AdventureGameState.Instance.Player.Room is MainStreetRoom; }
        }

        public KiteItem()
            : base("KiteItem")
        {
            Name = "Kite";
            // Read from the save state, so a repair saved in an earlier session is kept on reload.
            Broken = !PixSaveState.HasKey("FixedKite");
            IsItemInteractable = true;
        }

        /// <summary>
        /// Only fishing line works, and only while broken; once mended, no item can interact with
        /// the kite.
        /// </summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            return Broken && item is FishingLineItem;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Fix Kite with " + item.Name;
        }

        public override void ItemInteract(InventoryItem item)
        {
            // The fishing line is used up by clearing the player's held item, and the key is saved
            // at once so the repair survives a restart.
            AdventureGameState.Instance.Player.Item = null;
            Broken = false;
            PixSaveState.SetBool("FixedKite", true);
            PixSaveState.Save();
            PlaySound("DefaultItem");
            AdventureGameState.Instance.Player.SayText("Good as new!");
        }

        public override void Drop(RoomObject entity, bool useMomentum)
        {
            // Only the player flying a mended kite outside spawns a Kite entity at the player's X
            // in that room; every other drop falls back to the normal drop.
            if (CanFly && entity is AdventurePlayer)
            {
                var kite = new Kite();
                kite.X = entity.X;
                entity.Room.AddObject(kite);
            }
            else
            {
                base.Drop(entity, useMomentum);
            }
        }
    }
}
