// Stand-in for Unity, the host program (not Unity itself): the few members the project's code
// calls, plus the player's part: scenes by name, a frame loop with a fixed step, the keyboard,
// and a text screen in place of the picture and the speakers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour
	{
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		/// <summary>The folder that holds each scene's resource folder.</summary>
		public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Where games keep their saves: QUIET_SAVE_DIR, or the user's data folder.</summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable("QUIET_SAVE_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuietCollection");

		public static void LoadLevel(string name)
		{
			UnityPlayer.LoadScene(name);
		}
	}

	public class AndroidJavaClass
	{
		public AndroidJavaClass(string className)
		{
		}

		// No Java runtime here: every static field reads as empty.
		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Time
	{
		public const float FixedStep = 1f / 60f;
		public static float deltaTime = FixedStep;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static float dpi = 160;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, P, R, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Home
	}

	/// <summary>The keyboard: keys held now and in the frame before.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key) && !heldBefore.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !held.Contains(key) && heldBefore.Contains(key);
		}
	}

	/// <summary>
	/// The picture and the speakers as text: what one frame drew, and the sounds started.
	/// </summary>
	public static class TextScreen
	{
		public static readonly List<string> Strings = new List<string>();
		public static readonly List<string> Images = new List<string>();
		public static readonly List<string> Sounds = new List<string>();

		public static void DrawString(string text)
		{
			Strings.Add(text);
		}

		/// <summary>A string in a colour other than white: the colour's name follows it.</summary>
		public static void DrawString(string text, string colorName)
		{
			Strings.Add(colorName == null ? text : text + " [" + colorName + "]");
		}

		public static void DrawImage(string name)
		{
			Images.Add(name);
		}

		public static void PlaySound(string name)
		{
			Sounds.Add(name);
		}

		internal static void BeginFrame()
		{
			Strings.Clear();
			Images.Clear();
		}

		/// <summary>The last frame's strings and images, and the sounds started since the last print.</summary>
		public static string Print()
		{
			var text = new System.Text.StringBuilder();
			text.AppendLine("== frame " + Time.frameCount + (UnityPlayer.SceneName != null ? " scene " + UnityPlayer.SceneName : ""));
			foreach (string s in Strings)
			{
				text.AppendLine("text: " + s.Replace("\n", " / "));
			}
			var counts = new List<string>();
			var seen = new Dictionary<string, int>();
			foreach (string image in Images)
			{
				if (!seen.ContainsKey(image))
				{
					seen[image] = 0;
					counts.Add(image);
				}
				seen[image]++;
			}
			if (counts.Count > 0)
			{
				text.AppendLine("images: " + string.Join(", ", counts.ConvertAll(i => seen[i] > 1 ? i + " x" + seen[i] : i)));
			}
			if (Sounds.Count > 0)
			{
				text.AppendLine("sounds: " + string.Join(", ", Sounds));
			}
			Sounds.Clear();
			return text.ToString();
		}
	}

	/// <summary>
	/// The player: scenes registered by name with their host component, loaded at the end of a frame
	/// as Unity does, and the frame loop that calls the host's Start once and Update every frame.
	/// </summary>
	public static class UnityPlayer
	{
		static readonly Dictionary<string, Type> scenes = new Dictionary<string, Type>();
		static MonoBehaviour host;
		static string pendingScene;

		public static string SceneName { get; private set; }

		public static void RegisterScene(string name, Type hostType)
		{
			scenes[name] = hostType;
		}

		public static void LoadScene(string name)
		{
			pendingScene = name;
			if (host == null)
			{
				FinishLoad();
			}
		}

		static void FinishLoad()
		{
			string name = pendingScene;
			pendingScene = null;
			Type hostType;
			SceneName = name;
			if (!scenes.TryGetValue(name, out hostType))
			{
				host = null;
				TextScreen.BeginFrame();
				TextScreen.DrawString("Scene \"" + name + "\" is not in this build.");
				return;
			}
			host = (MonoBehaviour)Activator.CreateInstance(hostType);
			Call("Start");
		}

		static void Call(string message, params object[] args)
		{
			for (Type type = host.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.GetTypeArray(args), null);
				if (method != null)
				{
					method.Invoke(host, args);
					return;
				}
			}
		}

		/// <summary>Runs one frame with these keys held.</summary>
		public static void RunFrame(params KeyCode[] keys)
		{
			Input.heldBefore.Clear();
			Input.heldBefore.UnionWith(Input.held);
			Input.held.Clear();
			Input.held.UnionWith(keys);
			Time.frameCount++;
			if (host != null)
			{
				TextScreen.BeginFrame();
				Call("Update");
			}
			if (pendingScene != null)
			{
				FinishLoad();
			}
		}

		public static void RunFrames(int count, params KeyCode[] keys)
		{
			for (int i = 0; i < count; i++)
			{
				RunFrame(keys);
			}
		}

		/// <summary>The player quits the program: the host loses focus.</summary>
		public static void Quit()
		{
			if (host != null)
			{
				Call("OnApplicationFocus", false);
			}
		}

		/// <summary>Presses a key for one frame, then lets it go for one.</summary>
		public static void Press(KeyCode key)
		{
			RunFrame(key);
			RunFrame();
		}
	}
}
