/*
 * Two condiment dispensers that never run out. When the player interacts and CanPickup allows it,
 * each plays the pickup sound and hands over a new ketchup or mustard packet, replacing whatever
 * is held.
 */
using System.Linq;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class KetchupBox : InteractableEntity
    {
        public KetchupBox()
            : base("KetchupBox")
        {
            Depth = 0.6f;
            ActionString = "Take Ketchup Packet from box";
        }

        /// <summary>
        /// Interactions from anything other than the player are ignored.
        /// </summary>
        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                // Pickup rules are checked with a null item, because no packet exists yet.
                if (AdventureGameState.Instance.Player.CanPickup(null))
                {
                    PixGame.Instance.PlaySound("DefaultItem");

                    // A fresh packet is created each time, so the box never runs out.
                    AdventureGameState.Instance.Player.Item = new KetchupPacket();
                }
            }
        }
    }

    public class MustardBox : InteractableEntity
    {
        public MustardBox()
            : base("MustardBox")
        {
            Depth = 0.6f;
            ActionString = "Take Mustard Packet from box";
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                if (AdventureGameState.Instance.Player.CanPickup(null))
                {
                    PixGame.Instance.PlaySound("DefaultItem");

                    AdventureGameState.Instance.Player.Item = new MustardPacket();
                }
            }
        }
    }
}
