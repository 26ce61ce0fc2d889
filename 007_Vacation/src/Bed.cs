/*
 * Creates a bed that is always open as an item container, drawing any held item 9 pixels right and
 * 10 pixels down from the bed's origin.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class Bed : ItemContainer
	{
		public Bed()
		{
            Image = PixGame.Instance.GetImage("Bed");
            Depth = 0.9f;
            Open = true;
            ItemXOffset = PixGame.PixelScale * 9;
            ItemYOffset = PixGame.PixelScale * 10;
        }
	}
}
