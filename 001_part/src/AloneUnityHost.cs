/*
 * On Unity start, builds the Alone adventure game from the QuietPlease resources with its logo
 * hidden, scales it to a 960 width and starts it.
 */
using PixelEngine;
using UnityEngine;

using AdventureLib;

public class AloneUnityHost : UnityHost
{	
	void Start()
	{
		bool isTouchOnly = true;
		bool supportsTouch = true;

		// The touch flags must be settled before construction, because the game constructor takes
		// them; AmazonTV builds turn both off.
		if(AppStore.StoreType == EAppStore.AmazonTV)
		{
			isTouchOnly = supportsTouch = false;
		}
		ResourcePathPrefix = "QuietPlease";
		PixGame aloneGame = new Alone.AloneGame(ScreenWidth, ScreenHeight, supportsTouch, isTouchOnly);
		(aloneGame as AdventureGame).ShowLogo = false;
		float scale = 1.0f;
		aloneGame.SetScreenScale(SCALE_TYPE._ALL_, 960, 0, 0, scale);
		StartGame(aloneGame);
	}
}
