/*
 * Same door setup as StairsDown, but labelled for going upstairs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class StairsUp : Door
	{
		public StairsUp() : base("StairsUp")
		{
			ActionString = "Go Upstairs";
			DoorSound = "Ladder";
		}
	}
}
