/*
 * The player character defines walk and row animations, and an offset where a fishing line
 * attaches. It blocks pickups, interactions and drops in certain story situations, saying why each
 * time. While FlyingKite is set, it refuses pickups, item use, and using doors or rafts.
 */
using System.Linq;
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class VacationPlayer : AdventurePlayer, IFishingLineEndpoint
    {
        public bool FlyingKite { get; set; }

        public VacationPlayer()
        {
            Animation = new PixAnimation("Girl");

            // Step is called from the walk cycle, and WalkRight reuses these frames mirrored.
            Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0f, true, Step);
            Animation.AddMirroredSequence("WalkRight", "WalkLeft");

            // Rowing plays frames 2 and 3, and DropItem tests this sequence name to detect that
            // the player is in the raft.
            Animation.AddSequence("Row", new int[] { 2, 3 }, 0f, true);

            RunSpeed = 500 * PixGame.PixelScale;

            Depth = 0.3f;
        }

        public override void GoToX(float x)
        {
            base.GoToX(x);
        }

        public override bool CanPickup(InventoryItem item)
        {
            // A player deeper than 0.7 cannot reach items shallower than 0.7; for example, a
            // player at 0.8 is refused an item at 0.6.
            if (Depth > 0.7f && item.Depth < 0.7f)
            {
                SayText("I can't reach\nit from here.");
                return false;
            }

            if (FlyingKite)
            {
                SayText("Not while I'm\nflying the kite!");
                return false;
            }

            return base.CanPickup(item);
        }

        public override bool CanInteractWith(InteractableEntity entity)
        {
            if (FlyingKite && (entity is Door || entity is Raft))
            {
                SayText("Not while I'm\nflying the kite!");
                return false;
            }

            return base.CanInteractWith(entity);
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            if (FlyingKite)
            {
                SayText("Not while I'm\nflying the kite!");
                return false;
            }

            return base.CanItemInteract(item);
        }

        public override void DropItem()
        {
            // The checks run in this order, so the ice cream message wins even when the player is
            // standing deep or rowing.
            if (Item is IceCreamCone)
            {
                SayText("That would make a mess!");
            }
            else if (Depth > 0.7f)
            {
                SayText("I don't want to\nlose it back here.");
            }
            else if (Animation.CurrentSequence.Name == "Row")
            {
                SayText("Not while I'm\nin the raft!");
            }
            else
            {
                base.DropItem();
            }
        }

        /// <summary>
        /// Attachment point relative to the player: one scaled pixel in from the left when walking
        /// left, otherwise one in from the right, and always seven scaled pixels down.
        /// </summary>
        public Vector2 Offset
        {
            get
            {
                // Hard coding ahead!
                if (Animation.CurrentSequence.Name == "WalkLeft")
                {
                    return new Vector2(PixGame.PixelScale, 7 * PixGame.PixelScale);
                }
                else
                {
                    return new Vector2(Width - PixGame.PixelScale, 7 * PixGame.PixelScale);
                }
            }
        }
    }
}
