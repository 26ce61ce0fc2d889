/*
 * Builds a centred touch button showing an image with a bottom-aligned caption beside it. It
 * highlights while pressed, but only on platforms that can open URLs.
 */
using PixelEngine;

namespace AdventureLib
{
	public class LogoTouchButton : TouchButton
	{
		public LogoTouchButton (string name, string imageName, string text)
			: base (name)
		{
			HorizontalAlignment = EHorizontalAlignment.Center;

			var horizontal = new HorizontalStack ();
			horizontal.Children.Add (new ImageElement (imageName));
			horizontal.Children.Add (new TextBlock (text) { VerticalAlignment = EVerticalAlignment.Bottom, HorizontalPadding = PixGame.PixelScale * 5 });

			Child = horizontal;
		}

		protected override void PressedChanged ()
		{
			base.PressedChanged ();

			if (AppStore.CanOpenURLs) {
				if (Pressed) {
					BackgroundColor = new PixColor (1f, 1f, 1f, 0.5f);
				} else {
					BackgroundColor = PixColor.Transparent;
				}
			}
		}
	}
}
