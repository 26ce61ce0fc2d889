using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuietCollection.Tests
{
	/// <summary>Starts the program as its start does, and reads the text screen.</summary>
	public static class Screen
	{
		/// <summary>Starts where the user starts: the menu's host, the logo not yet shown this run.</summary>
		public static void StartMenu()
		{
			Reset();
			typeof(QuietCollectionGame).GetField("PlayedIntro", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			// A scene still running (a test before) loads the menu only at the end of its next frame.
			bool running = UnityPlayer.Host != null;
			UnityPlayer.LoadScene("MainMenu");
			if (running)
			{
				UnityPlayer.RunFrame();
			}
			UnityPlayer.RunFrame();
		}

		/// <summary>Starts the menu and waits out the logo.</summary>
		public static void StartMenuPastLogo()
		{
			StartMenu();
			UnityPlayer.RunFrames(200);
		}

		/// <summary>A fresh run: scenes registered, trial on, an empty save folder.</summary>
		public static void Reset()
		{
			Program.RegisterScenes();
			PixelEngine.UnityHost.IsTrialMode = true;
			PixelEngine.UnityHost.ExitScene = null;
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "QuietCollectionTests", Guid.NewGuid().ToString("N"));
			TextScreen.Print();
		}

		public static bool Shows(string text)
		{
			return TextScreen.Strings.Any(s => s.Contains(text));
		}

		public static bool ShowsImage(string name)
		{
			return TextScreen.Images.Contains(name);
		}

		/// <summary>Runs frames until the text shows, at most a number of them.</summary>
		public static bool WaitFor(Func<bool> check, int frames)
		{
			for (int i = 0; i < frames && !check(); i++)
			{
				UnityPlayer.RunFrame();
			}
			return check();
		}
	}
}
