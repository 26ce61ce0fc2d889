/*
 * Keeps the items placed on the lost-and-found table in its own list, putting each at the table's
 * top with gravity off and the table as its container. Items the player hands over land centred on
 * the player, while AddObject lines items up from the table's left edge without overlap.
 * RemoveItem takes an item out of the room and the list and returns true for every item.
 */
using AdventureLib;
using PixelEngine;
using System.Collections.Generic;

namespace Vacation
{
    public class LostAndFoundTable : ItemContainer
    {
        private List<InventoryItem> items = new List<InventoryItem>();

        public LostAndFoundTable()
        {
            Image = PixGame.Instance.GetImage("LostAndFoundTable");
            Open = true;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return true;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " on table";
        }

        public override void ItemInteract(InventoryItem item)
        {
            AdventureGameState.Instance.Player.Item = null;
            PixGame.Instance.PlaySound(item.Sound);
            item.X = AdventureGameState.Instance.Player.MidX - item.Width / 2;
            Room.AddObject(item, BoundingBox.Top + PixGame.PixelScale);
            item.Gravity = 0;
            item.Container = this;
            items.Add(item);
        }

        public override bool RemoveItem(InventoryItem item, bool force)
        {
            Room.RemoveObject(item);
            item.Container = null;
            items.Remove(item);
            return true;
        }

        public void AddObject(InventoryItem item)
        {
            float x = X;
            Room.AddObject(item, BoundingBox.Top + PixGame.PixelScale);

            bool collision = false;
            do
            {
                collision = false;
                // Moves right one scaled pixel at a time, starting from X plus one step, until the
                // item overlaps no listed item by pixel collision; with an empty list the item
                // stops at X plus one scaled pixel.
                x += PixGame.PixelScale;
                item.X = x;

                foreach (InventoryItem placed in items)
                {
                    if (PixelCollision.CheckCollision(item, placed))
                    {
                        collision = true;
                        break;
                    }
                }
            }
            while (collision);

            item.Gravity = 0;
            item.Container = this;
            items.Add(item);
        }
    }
}
