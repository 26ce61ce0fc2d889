/*
 * Two window types that each draw a background layer after the window sprite. The background frame
 * chosen is the same as the window's current animation frame, so the closed and open states each
 * show their own backdrop. The outside window draws its backdrop at full white. The inside window
 * dims its sky by AloneRoom.OverallLightLevel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class OutsideWindow : AdventureLib.Window
	{
		PixImage backgroundImage;
		public OutsideWindow()
		{
			var image = PixGame.Instance.GetImage("Window");
			// The sheet holds two frames side by side, so each frame is half the image width.
			Animation = new PixAnimation(image, image.Width / 2, image.Height);
			Animation.AddSequence("Closed",  new int[] { 0 });
			Animation.AddSequence("Open", new int[] { 1 });
			backgroundImage = PixGame.Instance.GetImage("WindowOutsideLight");
		}

		public override void Draw()
		{
			base.Draw();
			// The frame index comes from the window's current sequence, and the layer is drawn at
			// a depth 0.001 below the window's depth.
			var src = PixAnimation.GetFrameRectangle(backgroundImage, backgroundImage.SpriteWidth, backgroundImage.SpriteHeight, Animation.CurrentSequence.Frames[Animation.CurrentFrame]);
			Scene.DrawImage(backgroundImage, X, Y, Depth - 0.001f, ref src, PixColor.White);
		}
	}

	public class InsideWindow : AdventureLib.Window
	{
		PixImage backgroundImage;
		public InsideWindow()
		{
			Animation = new PixAnimation("Window");
			Animation.AddSequence("Closed", new int[] { 0 });
			Animation.AddSequence("Open", new int[] { 1 });
			backgroundImage = PixGame.Instance.GetImage("WindowBackgroundSky");
		}

		public override void Draw()
		{
			base.Draw();
			var src = PixAnimation.GetFrameRectangle(backgroundImage, backgroundImage.SpriteWidth, backgroundImage.SpriteHeight, Animation.CurrentSequence.Frames[Animation.CurrentFrame]);
			// For example, with an overall light level of 0.5 the sky is drawn with white scaled
			// by 0.5.
			Scene.DrawImage(backgroundImage, X, Y, Depth - 0.001f, ref src, PixColor.White * AloneRoom.OverallLightLevel);
		}
	}
}
