/*
 * A scenery target that accepts only the spare bed sheet. Using the sheet on it consumes the sheet
 * and hangs a bed-sheet rope from the balcony in the same room.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Balcony : InteractableEntity
    {
        public Balcony()
            : base("Balcony")
        {
            Depth = 0.2f;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is SpareBedSheet;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Tie Bed Sheet to Balcony";
        }

        public override void ItemInteract(InventoryItem item)
        {
            // Clearing the player's held item is how the sheet gets consumed.
            AdventureGameState.Instance.Player.Item = null;

            var rope = new BedSheetRope();
            rope.Gravity = 0;
            // Centres the rope under the balcony, five scaled pixels below its top, with gravity
            // zeroed and a depth just below the balcony's.
            rope.X = MidX - rope.Width / 2;
            rope.Y = Y + PixGame.PixelScale * 5;
            rope.Depth = Depth - 0.01f;

            Room.AddObject(rope);
        }
    }
}
