/*
 * Masks the screen outside a visible rectangle with black bars. SetVisibleArea works out up to
 * four bars, left, right, top and bottom, from the rectangle and the screen size. DrawContents
 * stretches a single white pixel over each flagged bar, tinted black.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
	public class LetterBox : UIElement
	{
		public void SetVisibleArea(Rectangle visibleArea)
		{
			this.visibleArea = visibleArea;
			// A bar is flagged whenever its edge lies on screen. For example, on a 960x540 screen
			// with an area of (80, 0, 800, 540), the left bar is 80 wide, the right bar starts at
			// 880 and is 80 wide, and the top and bottom bars have zero height.
			if (visibleArea.X >= 0)
			{
				haveLeft = true;
				leftRectangle = new Rectangle(0, 0, visibleArea.X, PixGame.Instance.ScreenHeight);
			}
			if (visibleArea.Right <= PixGame.Instance.ScreenWidth)
			{
				haveRight = true;
				rightRectangle = new Rectangle(visibleArea.Right, 0, PixGame.Instance.ScreenWidth - visibleArea.Right, PixGame.Instance.ScreenHeight);
			}
			if (visibleArea.Top >= 0)
			{
				haveTop = true;
				topRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, visibleArea.Top);
			}
			if (visibleArea.Bottom <= PixGame.Instance.ScreenHeight)
			{
				haveBottom = true;
				bottomRectangle = new Rectangle(0, visibleArea.Bottom, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight - visibleArea.Bottom);
			}
		}

		protected override void DrawContents()
		{
			if (haveLeft)
				PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref leftRectangle, PixColor.Black);
			if (haveRight)
				PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref rightRectangle, PixColor.Black);
			if (haveTop)
				PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref topRectangle, PixColor.Black);
			if (haveBottom)
				PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref bottomRectangle, PixColor.Black);
		}

		bool haveLeft = false
			, haveRight = false
			, haveTop = false
			, haveBottom = false;

		Rectangle visibleArea, leftRectangle, rightRectangle, topRectangle, bottomRectangle;
	}

}
