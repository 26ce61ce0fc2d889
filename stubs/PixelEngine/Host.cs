// Working replacement for the engine library PixelEngine (written from its callers in this
// project): the Unity host component and the app store's stand-in.
using UnityEngine;

namespace PixelEngine
{
	public enum SCALE_TYPE
	{
		_ALL_
	}

	/// <summary>
	/// The component a Unity scene holds: a subclass builds its PixGame in Start and hands it to
	/// StartGame; then every frame runs the game's Update and Draw.
	/// </summary>
	public class UnityHost : MonoBehaviour
	{
		/// <summary>The scene a game goes back to when the player leaves it.</summary>
		public static string ExitScene { get; set; }

		/// <summary>On unless a host turns it off.</summary>
		public static bool IsTrialMode { get; set; } = true;

		public int ScreenWidth
		{
			get { return Screen.width; }
		}

		public int ScreenHeight
		{
			get { return Screen.height; }
		}

		/// <summary>The resource folder this scene's game loads its data from.</summary>
		public string ResourcePathPrefix { get; set; }

		public PixGame Game { get; private set; }

		protected void StartGame(PixGame game)
		{
			Game = game;
			game.ResourcePath = System.IO.Path.Combine(Application.dataPath, ResourcePathPrefix ?? "");
			PixSaveState.FilePath = System.IO.Path.Combine(Application.persistentDataPath, (ResourcePathPrefix ?? "Game") + ".xml");
			game.Initialize();
			game.LoadContent();
		}

		void Update()
		{
			if (Game != null)
			{
				Game.RunFrame(Time.deltaTime);
			}
		}

		/// <summary>Unity's call when the program loses or gets focus: losing it, the game loses control.</summary>
		void OnApplicationFocus(bool focus)
		{
			if (!focus)
			{
				Game.LostControl();
			}
		}

		/// <summary>Leaves the game for ExitScene.</summary>
		public static void Exit()
		{
			if (ExitScene != null)
			{
				Application.LoadLevel(ExitScene);
			}
		}
	}

	public enum EAppStore
	{
		None,
		OUYA,
		Amazon,
		AmazonTV,
		Amazon_Underground,
		Android,
		iOS,
		Nook,
		Windows,
		Mac,
		Linux,
		Steam
	}

	public interface IAchievementInterface
	{
		void AwardAchievement(string name);
	}

	public interface ILeaderboardInterface
	{
		string BoardName { get; }
		void Initialize();
		void SetScore(string board, string score);
		void ShowScores(string board);
	}

	/// <summary>
	/// Stand-in for the app store: no store is reached, buying does not buy, and there is no
	/// achievement or leaderboard service (both null; every caller checks).
	/// </summary>
	public static class AppStore
	{
		public static EAppStore StoreType { get; set; }
		public static string AppID { get; set; }
		public static string UpsellAppID { get; set; }
		public static bool NeedsTitleSafeArea { get; set; }
		public static bool CanOpenURLs { get; set; }
		public static bool CanShowMoreGames { get; set; }
		public static IAchievementInterface AchievementInterface { get; set; }
		public static ILeaderboardInterface LeaderboardInterface { get; set; }

		/// <summary>Opens the store's page of an app: there is no store here to open.</summary>
		public static bool OpenStorePage(string appId)
		{
			return false;
		}

		/// <summary>Asks the store to buy the game: the stand-in answers unpaid, so nothing follows.</summary>
		public static bool RequestPurchase(string appId)
		{
			return false;
		}
	}
}
