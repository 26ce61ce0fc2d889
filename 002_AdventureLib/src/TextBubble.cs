using System;
using PixelEngine;

namespace AdventureLib
{
	/// <summary>
	/// A speaker's words, centred above the speaker and kept on the screen.
	/// </summary>
	public class TextBubble
	{
		public PixText Text { get; private set; }

		public float XCenter { get; set; }

		public float YBottom { get; set; }

		/// <summary>
		/// Keeps the words above the action context shown at the bottom of the screen.
		/// </summary>
		public bool AvoidActionContext { get; set; }

		public TextBubble()
		{
			Text = new PixText() { Depth = 0.05f };
		}

		public void SetText(string text)
		{
			Text.Text = text;
		}

		public void Draw()
		{
			PixScene scene = Text.Scene;

			float x = XCenter - Text.Width / 2;
			float y = YBottom - Text.Height;
			float margin = PixGame.PixelScale * 2;

			x = Math.Max(scene.CameraX + margin, Math.Min(x, scene.CameraX + PixGame.Instance.ScreenWidth - margin - Text.Width));
			y = Math.Max(scene.CameraY + margin, y);

			if (AvoidActionContext && AdventureGameState.Instance.ActionContextDisplay.Visible)
			{
				float contextTop = scene.CameraY + AdventureGameState.Instance.ActionContextDisplay.ContentLayout.Y;
				y = Math.Min(y, contextTop - Text.Height);
			}

			Text.X = (float)Math.Round(x);
			Text.Y = (float)Math.Round(y);
			Text.Draw();
		}
	}
}
