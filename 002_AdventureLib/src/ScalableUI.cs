/*
 * Derives a global UI scale once, rounding screen PPI divided by 40 upward. For example, 130 PPI
 * gives 4.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
	public static class ScalableUI
	{
		static float ScaleFactor;
		public static float Scale {
			get {
				return ScaleFactor;
			}

			private set {
				ScaleFactor = value;
			}
		}

		static ScalableUI ()
		{
			Scale = (float) (Math.Ceiling (PixGame.Instance.ScreenPPI / 40f));
		}
	}
}
