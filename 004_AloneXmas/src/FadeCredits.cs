/*
 * Shows a list of credit lines one at a time, each fading in, holding, fading out and pausing
 * before the next. Update drives an In, Show, Out, Between cycle timed by secondsSoFar, which
 * resets to zero at each change. Draw applies the resulting alpha to the shared text. After the
 * Between pause of the last line, Finished becomes true and Update stops doing anything.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace AloneXmas
{
	public class FadeCredits : PixObject
	{
		private PixText creditText;
		private int position;
		private float secondsSoFar;
		private EFadeState fadeState;

		float alpha = 0f;

		public FadeCredits()
		{
			creditText = new PixText()
			{
				Color=PixColor.Yellow
			};
			creditText.Depth = 0.1f;
			creditText.DrawAbsolute = true;
			FadeInSeconds = 1f;
			ShowSeconds = 1f;
			FadeOutSeconds = 1f;
			BetweenSeconds = 1f;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			// Reset reads Credits[0], so Credits must hold at least one line before the object is
			// added.
			Reset();
		}

		public override void SetScene(PixScene scene)
		{
			base.SetScene(scene);
			creditText.SetScene(scene);
		}

		public String[] Credits { get; set; }
		public float FadeInSeconds { get; set; }
		public float ShowSeconds { get; set; }
		public float FadeOutSeconds { get; set; }
		public float BetweenSeconds { get; set; }

		public bool Finished { get; private set; }

		/// <summary>
		/// Each credit is centred on screen; otherwise it is placed at X, Y.
		/// </summary>
		public bool Centered { get; set; } = true;

		public float X { get; set; }

		public float Y { get; set; }

		public void Reset()
		{
			position = 0;
			secondsSoFar = 0;
			fadeState = EFadeState.In;
			Finished = false;
			UpdateCredit();
		}


		public override void Update(float secondsElapsed)
		{
			if (Finished) return;

			secondsSoFar += secondsElapsed;
			switch (fadeState)
			{
				case EFadeState.In:
					if (secondsSoFar > FadeInSeconds)
					{
						alpha = 1f;
						fadeState = EFadeState.Show;
						secondsSoFar = 0f;
					}
					else
					{
						// The fade is linear; for example, FadeInSeconds 1 and secondsSoFar 0.25
						// give alpha 0.25.
						alpha = secondsSoFar / FadeInSeconds;
					}
					break;
				case EFadeState.Show:
					alpha = 1f;
					if (secondsSoFar > ShowSeconds)
					{
						fadeState = EFadeState.Out;
						secondsSoFar = 0;
					}
					break;
				case EFadeState.Out:
					if (secondsSoFar > FadeOutSeconds)
					{
						alpha = 0f;
						fadeState = EFadeState.Between;
						secondsSoFar = 0;
					}
					else
					{
						alpha = 1f - secondsSoFar / FadeOutSeconds;
					}
					break;
				case EFadeState.Between:
					alpha = 0f;
					if (secondsSoFar > BetweenSeconds)
					{
						fadeState = EFadeState.In;
						secondsSoFar = 0;
						position++;
						// At this point position is one past the last line, so UpdateCredit is
						// skipped to avoid indexing beyond the array.
						if (position == Credits.Length)
						{
							Finished = true;
						}
						else
						{
							UpdateCredit();
						}
					}
					break;
			}
		}

		private void UpdateCredit()
		{
			creditText.Text = Credits[position];
			// As a centering example, screen width 160 and text width 40 put the text at X 60; the
			// Y line works the same way with heights.
			creditText.X = (PixGame.Instance.ScreenWidth - (creditText.Width)) / 2f;
			creditText.Y = (PixGame.Instance.ScreenHeight - (creditText.Height)) / 2f;
			if (!Centered)
			{
				creditText.X = X;
				creditText.Y = Y;
			}
		}

		public override void Draw()
		{
			creditText.Color = new PixColor(creditText.Color.R, creditText.Color.G, creditText.Color.B, (byte)(alpha * 255));
			creditText.Draw();
		}
	}
}
