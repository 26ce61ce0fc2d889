/*
 * Sets up a fridge container whose sprite has two frames, closed and open, and places any held
 * item at a fixed scaled-pixel offset inside it.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Fridge : OpenableContainer
	{
		public Fridge()
		{
			Animation = new PixAnimation(
				PixGame.Instance.GetImage("Fridge"),
				15 * PixGame.PixelScale,
				18 * PixGame.PixelScale
			);
			Animation.AddSequence("Closed", new int[] { 0 });
			Animation.AddSequence("Open", new int[] { 1 });
			ItemXOffset = 2 * PixGame.PixelScale;
			ItemYOffset = 10 * PixGame.PixelScale;
			Name = "Fridge";
		}
	}
}
