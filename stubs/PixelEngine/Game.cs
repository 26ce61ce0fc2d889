// Working replacement for the engine library PixelEngine (written from its callers in this
// project): the game, its states, images, fonts and sounds. Drawing goes to Unity's text screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace PixelEngine
{
	/// <summary>A state of the game: the one on top of the stack runs, all of them draw.</summary>
	public class PixGameState
	{
		/// <summary>Runs while the game is paused.</summary>
		public bool UpdateWhenPaused { get; set; }

		/// <summary>Draws the game's scene under this state.</summary>
		public bool DrawScene { get; set; }

		/// <summary>Set while the state is on the stack.</summary>
		public bool Active { get; internal set; }

		public virtual void Start()
		{
		}

		public virtual void Stop()
		{
		}

		public virtual void Update(float secondsElapsed)
		{
		}

		/// <summary>Draws the scene; states add their own images after it.</summary>
		public virtual void DrawImages()
		{
			PixGame.Instance.DrawCurrentScene();
		}

		/// <summary>Input and UI of the state on top: runs even while the game is paused.</summary>
		internal virtual void UpdateInterface(float secondsElapsed)
		{
		}

		internal virtual void DrawState()
		{
			if (DrawScene)
			{
				DrawImages();
			}
		}
	}

	/// <summary>An image from the manifest: a blank placeholder of its size, with no picture.</summary>
	public class PixImage
	{
		PixColor[] data;

		public string Name { get; private set; }
		/// <summary>Size in screen pixels.</summary>
		public int Width { get; private set; }
		public int Height { get; private set; }
		/// <summary>Size of one animation frame.</summary>
		public int SpriteWidth { get; private set; }
		public int SpriteHeight { get; private set; }
		public int XOffset { get { return 0; } }
		public int YOffset { get { return 0; } }
		/// <summary>The row length of the data GetData gives.</summary>
		public int ActualWidth { get { return Width; } }

		public PixImage(string name, int width, int height, int spriteWidth, int spriteHeight, PixColor fill)
		{
			Name = name;
			Width = width;
			Height = height;
			SpriteWidth = spriteWidth > 0 ? spriteWidth : width;
			SpriteHeight = spriteHeight > 0 ? spriteHeight : height;
			Fill = fill;
		}

		/// <summary>The colour every pixel of the placeholder has.</summary>
		public PixColor Fill { get; private set; }

		public PixColor[] GetData()
		{
			if (data == null)
			{
				data = new PixColor[Width * Height];
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = Fill;
				}
			}
			return data;
		}

		public PixColor GetPixel(int x, int y)
		{
			if (x < 0 || y < 0 || x >= Width || y >= Height)
			{
				return PixColor.Transparent;
			}
			return data != null ? data[x + y * Width] : Fill;
		}

		public static PixImage FromColorData(PixColor[] data, int width, int height)
		{
			var image = new PixImage("ColorData", width, height, 0, 0, PixColor.Transparent);
			image.data = data;
			return image;
		}
	}

	/// <summary>
	/// Textures/ImageManifest.xml: each image by name with its size in art pixels, the scale it is
	/// stored at (screen pixels per art pixel; the game's PixelScale unless given), its animation
	/// frame size and the colour of its blank placeholder.
	/// </summary>
	[XmlRoot("ImageManifest")]
	public class ImageManifest
	{
		[XmlElement("Image")]
		public List<ImageManifestEntry> Images = new List<ImageManifestEntry>();
	}

	public class ImageManifestEntry
	{
		[XmlAttribute] public string Name;
		[XmlAttribute] public int Width;
		[XmlAttribute] public int Height;
		[XmlAttribute] public int Scale;
		[XmlAttribute] public int FrameWidth;
		[XmlAttribute] public int FrameHeight;
		[XmlAttribute] public string Fill;
	}

	/// <summary>A placeholder font: every glyph is one cell of the font image's frame size.</summary>
	public class PixFont
	{
		public PixImage Image { get; private set; }
		public float Spacing { get; set; }
		public float LineSpacing { get; set; }

		public PixFont(PixImage image)
		{
			Image = image;
			LineSpacing = image.SpriteHeight;
		}

		public void MeasureString(string text, out float width, out float height)
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			width = longest == 0 ? 0 : longest * (Image.SpriteWidth + Spacing) - Spacing;
			height = Image.SpriteHeight + (lines.Length - 1) * (Image.SpriteHeight + LineSpacing);
		}

		public void MeasureString(StringBuilder text, out float width, out float height)
		{
			MeasureString(text.ToString(), out width, out height);
		}
	}

	/// <summary>A started sound: the text screen lists it once it can be heard.</summary>
	public class PixSoundInstance
	{
		bool heard;

		public string Name { get; private set; }
		public bool Loop { get; private set; }
		public float Volume { get; private set; }
		public bool Playing { get; private set; }
		public bool IsPaused { get; private set; }

		internal PixSoundInstance(string name, bool loop, float volume)
		{
			Name = name;
			Loop = loop;
			Playing = true;
			SetVolume(volume);
		}

		public void Stop()
		{
			Playing = false;
		}

		public void Pause()
		{
			IsPaused = true;
		}

		public void Resume()
		{
			IsPaused = false;
		}

		public void SetVolume(float volume)
		{
			Volume = volume;
			if (volume > 0 && Playing && !heard)
			{
				heard = true;
				TextScreen.PlaySound(Name);
			}
		}
	}

	public class PixGame
	{
		public static PixGame Instance { get; private set; }
		public static int PixelScale { get; set; } = 1;
		public static bool SupportsTouch { get; set; }
		public static bool IsTouchOnly { get; set; }
		public static string WebsiteURL { get; set; }
		public static PixInputManager InputManager { get; private set; }
		public static PixRandom Random { get; private set; } = new PixRandom();
		/// <summary>Draws in the order of the calls rather than by depth.</summary>
		public static bool SuppressDepthSort { get; set; }

		readonly Dictionary<string, PixGameState> states = new Dictionary<string, PixGameState>();
		readonly List<PixGameState> stateStack = new List<PixGameState>();
		readonly Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
		readonly Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();
		readonly List<PixScene> scenes = new List<PixScene>();
		readonly int deviceWidth, deviceHeight;
		bool sceneDrawn;

		/// <summary>The folder of this game's data, set by the host.</summary>
		public string ResourcePath { get; set; }

		public PixGame(int screenWidth, int screenHeight)
		{
			Instance = this;
			deviceWidth = screenWidth;
			deviceHeight = screenHeight;
			ScreenWidth = screenWidth;
			ScreenHeight = screenHeight;
			InputManager = new PixInputManager();
			UserInterface = new PixUI();
			BackgroundColor = PixColor.Black;
			scenes.Add(new PixPixelScene());
		}

		public int ScreenWidth { get; private set; }
		public int ScreenHeight { get; private set; }
		public float ScreenPPI { get { return UnityEngine.Screen.dpi; } }
		public Rectangle TitleSafeArea { get { return new Rectangle(0, 0, ScreenWidth, ScreenHeight); } }
		public PixColor BackgroundColor { get; set; }
		public float SecondsElapsed { get; private set; }
		/// <summary>Seconds since the game started.</summary>
		public float TotalSecondsElapsed { get; private set; }
		public PixUI UserInterface { get; private set; }
		public bool Paused { get; private set; }
		public bool IsTrialMode { get { return UnityHost.IsTrialMode; } }

		/// <summary>
		/// Sets the size the game draws at: with SCALE_TYPE._ALL_ the screen is scaled so it is
		/// width pixels wide (the height follows the device's shape, unless given).
		/// </summary>
		public void SetScreenScale(SCALE_TYPE type, int width, int height, int unused, float scale)
		{
			if (width > 0)
			{
				ScreenWidth = (int)(width * scale);
				ScreenHeight = height > 0 ? (int)(height * scale) : (int)(width * scale * deviceHeight / deviceWidth);
			}
		}

		public virtual void Initialize()
		{
		}

		public virtual void LoadContent()
		{
		}

		/// <summary>One frame: input, update, draw.</summary>
		public void RunFrame(float secondsElapsed)
		{
			SecondsElapsed = secondsElapsed;
			TotalSecondsElapsed += secondsElapsed;
			InputManager.Update(secondsElapsed);
			Update(secondsElapsed);
			sceneDrawn = false;
			Draw();
		}

		/// <summary>The UI on top reads the input first (a popup's answer is not seen by the scene), then the scene and the state run.</summary>
		public virtual void Update(float secondsElapsed)
		{
			PixGameState top = CurrentGameState;
			if (top != null)
			{
				top.UpdateInterface(secondsElapsed);
			}
			if (!Paused)
			{
				Scene.Update(secondsElapsed);
			}
			if (top != null && top == CurrentGameState && (!Paused || top.UpdateWhenPaused))
			{
				top.Update(secondsElapsed);
			}
		}

		public virtual void Draw()
		{
			DrawImages();
		}

		/// <summary>Every state on the stack draws, bottom first.</summary>
		public virtual void DrawImages()
		{
			foreach (PixGameState state in stateStack.ToArray())
			{
				state.DrawState();
			}
		}

		internal void DrawCurrentScene()
		{
			if (!sceneDrawn)
			{
				sceneDrawn = true;
				Scene.Draw();
			}
		}

		public virtual void LostControl()
		{
		}

		/// <summary>The platform's user signed out (no platform sign-in here: never called).</summary>
		public virtual void UserSignedOut()
		{
		}

		/// <summary>The program is closing.</summary>
		public virtual void Exiting()
		{
		}

		/// <summary>Asks the store to buy the game; the store's stand-in answers unpaid.</summary>
		public virtual void PurchaseGame()
		{
			if (AppStore.RequestPurchase(AppStore.UpsellAppID))
			{
				GamePurchased();
			}
		}

		/// <summary>Called when the store reports the game bought.</summary>
		public virtual void GamePurchased()
		{
			UnityHost.IsTrialMode = false;
		}

		public void ShowCompanyInStore()
		{
		}

		public void PauseGame()
		{
			Paused = true;
		}

		public void ResumeGame()
		{
			Paused = false;
		}

		#region Game states

		public void AddGameState(string name, PixGameState state)
		{
			states[name] = state;
		}

		public PixGameState GetGameState(string name)
		{
			PixGameState state;
			states.TryGetValue(name, out state);
			return state;
		}

		public PixGameState CurrentGameState
		{
			get { return stateStack.Count > 0 ? stateStack[stateStack.Count - 1] : null; }
		}

		/// <summary>Stops every state on the stack and starts this one, even if it was running.</summary>
		public void SetGameState(string name)
		{
			PixGameState state = states[name];
			while (stateStack.Count > 0)
			{
				PixGameState top = CurrentGameState;
				stateStack.RemoveAt(stateStack.Count - 1);
				top.Active = false;
				top.Stop();
			}
			stateStack.Add(state);
			state.Active = true;
			state.Start();
		}

		/// <summary>Puts a state on top; the one below is stopped only if asked.</summary>
		public void PushGameState(string name, bool stopCurrent = false)
		{
			PixGameState state = states[name];
			if (stopCurrent && CurrentGameState != null)
			{
				CurrentGameState.Stop();
			}
			stateStack.Add(state);
			state.Active = true;
			state.Start();
		}

		/// <summary>Stops the state on top and takes it off; the one below goes on.</summary>
		public void PopGameState()
		{
			PixGameState top = CurrentGameState;
			if (top == null)
			{
				return;
			}
			stateStack.RemoveAt(stateStack.Count - 1);
			top.Active = false;
			top.Stop();
		}

		public void PopAllGameStates()
		{
			while (stateStack.Count > 0)
			{
				PopGameState();
			}
		}

		#endregion

		#region Scenes

		public PixScene Scene
		{
			get { return scenes[scenes.Count - 1]; }
		}

		public void PushScene(PixScene scene)
		{
			scenes.Add(scene);
		}

		public void PopScene()
		{
			if (scenes.Count > 1)
			{
				scenes.RemoveAt(scenes.Count - 1);
			}
		}

		public void AddObject(PixObject obj)
		{
			Scene.AddObject(obj);
		}

		public void RemoveObject(PixObject obj)
		{
			Scene.RemoveObject(obj);
		}

		/// <summary>The enabled objects of a collision group in the current scene, as they are now.</summary>
		public List<PixCollidableObject> GetCollisionGroup(string group)
		{
			return Scene.GetCollisionGroup(group);
		}

		/// <summary>The entity of a group nearest to another, within a distance, or null.</summary>
		public PixEntity FindClosest(PixEntity from, string group, float maxDistance)
		{
			PixEntity best = null;
			float bestDistance = maxDistance;
			foreach (PixCollidableObject obj in Scene.GetCollisionGroup(group))
			{
				var entity = obj as PixEntity;
				if (entity != null && entity != from && from.GetDistance(entity) <= bestDistance)
				{
					best = entity;
					bestDistance = from.GetDistance(entity);
				}
			}
			return best;
		}

		public void RemoveAllObjectsExcept(PixObject keep)
		{
			Scene.RemoveAllObjectsExcept(keep);
		}

		#endregion

		#region Content

		public string DefaultImagePath { get; set; } = "Textures";
		public string DefaultFontPath { get; set; } = "Fonts";
		public string DefaultSoundPath { get; set; } = "Sounds";
		/// <summary>Images loaded after this keep their pixels for GetData (placeholders always do).</summary>
		public bool RequireReadableImages { get; set; }

		/// <summary>Reads an XML file of the game's resource folder.</summary>
		public object DeserializeXml(string path, Type type)
		{
			using (var stream = File.OpenRead(Path.Combine(ResourcePath ?? "", path)))
			{
				return new XmlSerializer(type).Deserialize(stream);
			}
		}

		public void LoadImageManifest(ImageManifest manifest)
		{
			foreach (ImageManifestEntry entry in manifest.Images)
			{
				int scale = entry.Scale > 0 ? entry.Scale : PixelScale;
				PixColor fill = PixColor.White;
				if (!string.IsNullOrEmpty(entry.Fill))
				{
					string[] parts = entry.Fill.Split(',');
					fill = new PixColor(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), parts.Length > 3 ? int.Parse(parts[3]) : 255);
				}
				images[entry.Name] = new PixImage(entry.Name, entry.Width * scale, entry.Height * scale, entry.FrameWidth * scale, entry.FrameHeight * scale, fill);
			}
		}

		public PixImage GetImage(string name)
		{
			PixImage image;
			if (!images.TryGetValue(name, out image))
			{
				throw new KeyNotFoundException("No image \"" + name + "\" in the image manifest.");
			}
			return image;
		}

		public PixImage SingleWhitePixelImage
		{
			get
			{
				PixImage image;
				if (!images.TryGetValue("SingleWhitePixel", out image))
				{
					images["SingleWhitePixel"] = image = new PixImage("SingleWhitePixel", 1, 1, 0, 0, PixColor.White);
				}
				return image;
			}
		}

		public PixFont AddFont(string name, PixImage image)
		{
			PixFont font = new PixFont(image);
			fonts[name] = font;
			return font;
		}

		public void AddFont(string name, PixFont font)
		{
			fonts[name] = font;
		}

		/// <summary>Adds the font image fontBase-N, N being PixelScale times the multiplier rounded down.</summary>
		public int AddScaledFont(string name, string fontBase, float sizeMultiplier)
		{
			int size = (int)Math.Floor(PixelScale * sizeMultiplier);
			AddFont(name, GetImage(fontBase + "-" + size));
			return size;
		}

		public PixFont GetFont(string name)
		{
			return fonts[name];
		}

		public PixFont DefaultFont { get; set; }

		/// <summary>A sound is a name here: there is nothing to load, and any name plays.</summary>
		public void AddSound(string name)
		{
		}

		public void PlaySound(string name)
		{
			PlaySound(name, 1f);
		}

		public void PlaySound(string name, float volume)
		{
			StartSound(name, false, volume);
		}

		public PixSoundInstance StartSound(string name, bool loop)
		{
			return StartSound(name, loop, 1f);
		}

		public PixSoundInstance StartSound(string name, bool loop, float volume)
		{
			return new PixSoundInstance(name, loop, volume);
		}

		#endregion
	}

	public class PixGame2D : PixGame
	{
		public new static PixGame2D Instance
		{
			get { return PixGame.Instance as PixGame2D; }
		}

		public PixGame2D(int screenWidth, int screenHeight) : base(screenWidth, screenHeight)
		{
		}

		public float CameraX
		{
			get { return Scene.CameraX; }
			set { Scene.CameraX = value; }
		}

		public float CameraY
		{
			get { return Scene.CameraY; }
			set { Scene.CameraY = value; }
		}

		public float CameraDX
		{
			get { return Scene.CameraDX; }
			set { Scene.CameraDX = value; }
		}

		public float CameraDY
		{
			get { return Scene.CameraDY; }
			set { Scene.CameraDY = value; }
		}
	}
}
