using System;
using System.IO;
using System.Linq;
using AdventureLib;
using PixelEngine;
using UnityEngine;
using Vacation;
using Xunit;

namespace QuietCollection.Tests
{
	public class VacationTests
	{
		static VacationPlayer Player { get { return InGame.Instance.Player; } }

		/// <summary>From the menu, chooses the third game; the save may already hold some keys.</summary>
		static void Start(params string[] saved)
		{
			Screen.StartMenuPastLogo();
			if (saved.Length > 0)
			{
				PixSaveState.FilePath = Path.Combine(Application.persistentDataPath, "VacationVexation.xml");
				foreach (string key in saved)
				{
					PixSaveState.SetBool(key, true);
				}
				PixSaveState.Save();
			}
			UnityPlayer.Press(KeyCode.DownArrow);
			UnityPlayer.Press(KeyCode.DownArrow);
			UnityPlayer.Press(KeyCode.Return);
			UnityPlayer.RunFrames(70);
		}

		/// <summary>Starts and skips the intro; a first start's note is closed.</summary>
		static void StartInTown(params string[] saved)
		{
			Start(saved);
			UnityPlayer.Press(KeyCode.Space);
			UnityPlayer.RunFrames(5);
			if (Screen.Shows("auto-saved"))
			{
				UnityPlayer.Press(KeyCode.Return);
			}
		}

		static bool Hold(KeyCode key, Func<bool> until, int frames = 3000)
		{
			for (int i = 0; i < frames && !until(); i++)
			{
				UnityPlayer.RunFrame(key);
			}
			UnityPlayer.RunFrames(30);
			return until();
		}

		/// <summary>Walks to a place in the player's zone, from its start in game pixels.</summary>
		static void WalkTo(string room, float x)
		{
			float target = InGame.Instance.GetRoom(room).StartX + x * PixGame.PixelScale;
			KeyCode key = Player.MidX < target ? KeyCode.RightArrow : KeyCode.LeftArrow;
			Hold(key, () => key == KeyCode.RightArrow ? Player.MidX >= target : Player.MidX <= target);
		}

		[Fact]
		public void Probe()
		{
			StartInTown("Intro", "Intro2");
			Console.WriteLine(TextScreen.Print());
			Console.WriteLine(Player.Room.GetType().Name + " " + Player.X + " " + Player.MidX);
			WalkTo("MainStreet0", 62);
			Console.WriteLine(Player.Room.GetType().Name + " " + Player.X + " " + Player.MidX);
			Console.WriteLine(TextScreen.Print());
		}
	}
}
