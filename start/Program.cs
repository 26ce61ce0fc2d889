// The start: does Unity's part. Registers each scene with its host, loads "MainMenu", then reads
// standard input line by line: a key name (Unity's KeyCode names) presses that key for one frame,
// "hold KEY N" holds it for N frames, "wait N" runs N frames. After each line it prints the last
// frame's text screen. At the end of input the player quits: the host loses focus.
using System;
using UnityEngine;

public static class Program
{
	public static void RegisterScenes()
	{
		UnityPlayer.RegisterScene("MainMenu", typeof(MainMenuUnityHost));
		UnityPlayer.RegisterScene("QuietXmas", typeof(AloneXmasUnityHost));
		UnityPlayer.RegisterScene("CandyPlease", typeof(CandyUnityHost));
		UnityPlayer.RegisterScene("VacationVexation", typeof(VacationUnityHost));
		UnityPlayer.RegisterScene("QuietPlease", typeof(AloneUnityHost));
	}

	public static int Main()
	{
		RegisterScenes();
		UnityPlayer.LoadScene("MainMenu");
		UnityPlayer.RunFrame();
		Console.Write(TextScreen.Print());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			KeyCode key;
			int count;
			if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out count))
			{
				UnityPlayer.RunFrames(count);
			}
			else if (words[0] == "hold" && words.Length == 3 && Enum.IsDefined(typeof(KeyCode), words[1]) && Enum.TryParse(words[1], out key) && int.TryParse(words[2], out count))
			{
				UnityPlayer.RunFrames(count, key);
			}
			else if (words.Length == 1 && Enum.IsDefined(typeof(KeyCode), words[0]) && Enum.TryParse(words[0], out key))
			{
				UnityPlayer.Press(key);
			}
			else
			{
				Console.WriteLine("? " + line + " (a KeyCode name, hold KEY N, or wait N)");
				continue;
			}
			Console.Write(TextScreen.Print());
		}
		UnityPlayer.Quit();
		return 0;
	}
}
