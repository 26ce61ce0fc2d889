/*
 * Scrolls all credit lines up the screen as one text block. When the block has passed, it removes
 * itself and runs FinishAction, or InGame's game-over screen when FinishAction is null.
 */
using System;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace AloneXmas
{
	public class ScrollingCredits : PixObject
	{
		PixText creditText;
		float scrollSpeed;

		public float ScrollSpeed { get { return scrollSpeed; } set { scrollSpeed = value; } }

		/// <summary>
		/// Run when the credits have passed; without one, this game's game-over popup shows.
		/// </summary>
		public Action FinishAction { get; set; }

		public String[] Credits
		{
			set
			{
				foreach (String s in value)
				{
					// Each assignment appends to the existing text rather than replacing it.
					creditText.Append(s);
					creditText.Append('\n');
				}
			}
		}

		public ScrollingCredits()
		{

			creditText = new PixText()
			{
				Color=PixColor.Yellow
			};
			creditText.Depth = 0.1f;


			ScrollSpeed = 30f;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			creditText.X = PixGame.Instance.ScreenWidth * 0.1f;
			creditText.Y = PixGame.Instance.ScreenHeight;
		}

		public override void SetScene(PixScene scene)
		{
			base.SetScene(scene);
			creditText.SetScene(scene);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			creditText.Y -= secondsElapsed * ScrollSpeed;

			// Fires once the block's bottom is above the screen top; for example, screen height
			// 120, text height 200 and speed 30 take about 10.7 seconds.
			if (creditText.Y<-creditText.Height)
			{
				PixGame.Instance.RemoveObject(this);
				if (FinishAction != null)
					FinishAction();
				else
					InGame.Instance.ShowGameOver();
			}
			if (PixGame.InputManager.WasClicked("Interrupt"))
			{
				InGame.Instance.ShowCreditInterrupt();
				// Clearing pressed input stops the same click from being seen again.
				PixGame.InputManager.ClearPressed();
			}


		}

		public override void Draw()
		{
			base.Draw();
			creditText.Draw();
		}
	}
}
