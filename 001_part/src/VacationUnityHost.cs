/*
 * On Unity start, builds the Vacation adventure game from the VacationVexation resources with its
 * logo hidden, scales it to a 960 width and starts it.
 */
using PixelEngine;
using UnityEngine;

using AdventureLib;

public class VacationUnityHost : UnityHost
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
		ResourcePathPrefix = "VacationVexation";
		PixGame vacationGame = new Vacation.VacationGame(ScreenWidth, ScreenHeight, supportsTouch, isTouchOnly);
		(vacationGame as AdventureGame).ShowLogo = false;
		float scale = 1.0f;
		vacationGame.SetScreenScale(SCALE_TYPE._ALL_, 960, 0, 0, scale);
		StartGame(vacationGame);
	}
}
