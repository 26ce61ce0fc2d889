/*
 * Presents Dad's open tackle box. Nothing can be put in unless forced, and items can be taken out
 * only while Dad is catching, whatever the force flag; otherwise Dad objects and the removal
 * fails.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class TackleBox : ItemContainer
    {
        public TackleBox()
        {
            Image = PixGame.Instance.GetImage("TackleBox");
            ItemXOffset = PixGame.PixelScale;
            ItemYOffset = PixGame.PixelScale * 6;
            Name = "Tackle Box";
            LookAtString = "It's Dad's Tackle Box.";
            Open = true;
        }

        public override bool AddItem(InventoryItem item, bool force)
        {
            if (!force)
            {
                Player.SayText("Why?");
                return false;
            }
            else
                return base.AddItem(item, force);
        }

        public override bool RemoveItem(InventoryItem item, bool force)
        {
            if (Dad.Instance.Catching)
            {
                Player.SayText("He's too busy with that\n\"fish\" to notice!");
                // The player's remark plays first; the base removal's result is then returned.
                return base.RemoveItem(item, force);
            }

            Dad.Instance.SayText("Hey! Leave my spare\nfishing line alone!");
            return false;
        }
    }
}
