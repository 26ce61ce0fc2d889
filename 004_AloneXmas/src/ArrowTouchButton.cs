using System;

namespace AloneXmas
{
	public class ArrowTouchButton : PixelEngine.TouchButton
	{
		public ArrowTouchButton(String name)
			: base(name)
		{
			
		}

		protected override void PressedChanged()
		{
			base.PressedChanged();
			// Dims the button slightly when it isn't pressed.
			Alpha = Pressed ? 1f : 0.8f;
		}


	}
}
