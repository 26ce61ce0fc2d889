/*
 * Unity start hook for the collection menu: it fixes the store type, derives the touch flags and
 * store IDs from it, sets the exit scene, then builds, scales and starts the menu game. A nested
 * helper reads the Android device maker and model once.
 */
using PixelEngine;
using UnityEngine;

using AdventureLib;

using QuietCollection;

public class MainMenuUnityHost : UnityHost
{
	public class BuildAndroid
	{
		public static string Model { get; set;}
		public static string Manufacturer { get; set;}
		
		/// <summary>
		/// A static constructor runs once, on first access; off Android both properties stay null.
		/// </summary>
		static BuildAndroid() {
			if(UnityEngine.Application.platform == RuntimePlatform.Android) {
				AndroidJavaClass buildClass = new AndroidJavaClass("android.os.Build");
				BuildAndroid.Manufacturer = buildClass.GetStatic<string>("MANUFACTURER");
				BuildAndroid.Model = buildClass.GetStatic<string>("MODEL");
			}
		}
	}

	void Start()
	{
		bool isTouchOnly = true;
		bool supportsTouch = true;

		IsTrialMode = false;
		AppStore.StoreType = EAppStore.OUYA;

		if(AppStore.StoreType == EAppStore.Amazon)
		{
			// A model name starting with AFT from that maker switches the store type to AmazonTV.
			if(BuildAndroid.Manufacturer == "Amazon" && BuildAndroid.Model.StartsWith("AFT"))
			{
				AppStore.StoreType = EAppStore.AmazonTV;
			}
		}

		if(AppStore.StoreType == EAppStore.AmazonTV)
		{
			isTouchOnly = false;
			supportsTouch = false;
		}


		string appBase = "com.BrarafenSoftware.QuietCollection";
		switch(AppStore.StoreType)
		{
		case EAppStore.OUYA:
		case EAppStore.Amazon:
		case EAppStore.AmazonTV:
			// With trial mode off, the app ID is the base name itself; trial mode appends Free.
			AppStore.AppID = IsTrialMode ? appBase + "Free" : appBase;
			AppStore.UpsellAppID = appBase;
			PixGame.WebsiteURL = "http://www.brarafensoftware.com/p/android.html";
			break;
		}

		ExitScene = "MainMenu";
		ResourcePathPrefix = "MainMenu";
		PixGame quietGame = new QuietCollectionGame(ScreenWidth, ScreenHeight);
		PixGame.SupportsTouch = supportsTouch;
		PixGame.IsTouchOnly = isTouchOnly;
		float scale = 1.0f;
		quietGame.SetScreenScale(SCALE_TYPE._ALL_, 960, 0, 0, scale);
		StartGame(quietGame);
	}
}
