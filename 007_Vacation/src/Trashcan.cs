/*
 * Creates an always-open trash can container, with the held item's vertical offset computed from
 * the item's height.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class Trashcan : ItemContainer
	{
        public override float ItemYOffset
        {
            get
            {
                // Offset is item height minus 4 pixels but never under 2 pixels; for example a 10
                // pixel item gives 6 and a 5 pixel item gives 2. It reads Item directly, so it
                // needs an item present.
                return Math.Max(
                Item.Height - PixGame.PixelScale * 4,
                PixGame.PixelScale * 2);
            }
        }

        public Trashcan()
		{
            Image = PixGame.Instance.GetImage("Trashcan");
            Open = true;
            ItemDepth = 0.7f;
            Name = "Trashcan";
        }
	}
}
