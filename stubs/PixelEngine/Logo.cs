// Working replacement for the engine library PixelEngine (written from its callers in this
// project): the maker's logo splash.
using UnityEngine;

namespace PixelEngine
{
	/// <summary>Shows a logo image for a few seconds, then sets the state it was given.</summary>
	public class BrarafenLogoState : PixGameState
	{
		public const float ShowSeconds = 3f;

		readonly string nextState;
		readonly string imageName;
		float seconds;

		public BrarafenLogoState(string nextState, int pixelScale) : this(nextState, pixelScale, "BrarafenLogo")
		{
		}

		protected BrarafenLogoState(string nextState, int pixelScale, string imageName)
		{
			this.nextState = nextState;
			this.imageName = imageName;
		}

		public override void Start()
		{
			seconds = 0;
			PixGame.Instance.BackgroundColor = PixColor.Black;
		}

		public override void Update(float secondsElapsed)
		{
			seconds += secondsElapsed;
			if (seconds >= ShowSeconds)
			{
				PixGame.Instance.SetGameState(nextState);
			}
		}

		internal override void DrawState()
		{
			TextScreen.DrawImage(PixGame.Instance.GetImage(imageName).Name);
		}
	}
}

namespace PixelEngine
{
	/// <summary>The publisher's logo splash: shows its image, then sets the state it was given.</summary>
	public class NostaticLogoState : BrarafenLogoState
	{
		public NostaticLogoState(string nextState, int pixelScale) : base(nextState, pixelScale, "NostaticLogo")
		{
		}
	}
}
