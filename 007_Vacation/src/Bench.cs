/*
 * Serves as an always-open container that places its contents 5 by 8 scaled pixels in and refuses
 * items offered from the inventory. Any item taken off it gets the GumItem image before the base
 * removal runs.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Bench : ItemContainer
    {
        public Bench()
        {
            Image = PixGame.Instance.GetImage("Bench");
            Open = true;
            ItemDepth = 0.8f;
            ItemXOffset = PixGame.PixelScale * 5;
            ItemYOffset = PixGame.PixelScale * 8;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return false;
        }

        public override bool RemoveItem(InventoryItem item, bool force)
        {
            item.Image = PixGame.Instance.GetImage("GumItem");
            return base.RemoveItem(item, force);
        }
    }
}
