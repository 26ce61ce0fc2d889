/*
 * Defines car scenery: a plain named car object, and a trunk container with two frames, closed and
 * open, and an offset for drawing a held item.
 */
using PixelEngine;
using AdventureLib;

namespace AloneXmas
{
	public class Car : SimpleObject
	{
		public Car ()
			: base ("Car")
		{
		}
	}

	public class CarTrunk : OpenableContainer {
		public CarTrunk ()
		{
			Animation = new PixAnimation (PixGame.Instance.GetImage ("CarTrunk"), 7 * PixGame.PixelScale, 8 * PixGame.PixelScale);
			Animation.AddSequence ("Closed", new int[]{0}, 0, false);
			Animation.AddSequence ("Open", new int[]{1}, 0, false);
			ItemXOffset = PixGame.PixelScale;
			ItemYOffset = PixGame.PixelScale * 10;
			ItemDepth = 0.55f;
			Name = "Trunk";
		}
	}
}
