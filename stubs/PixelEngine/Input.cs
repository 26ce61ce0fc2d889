// Working replacement for the engine library PixelEngine (written from its callers in this
// project): named input actions mapped to keys, pad buttons and on-screen touch buttons.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using UnityEngine;

namespace PixelEngine
{
	/// <summary>Keyboard keys, by the names the games use.</summary>
	public enum PixInputKey
	{
		Left, Right, Up, Down, Enter, Space, Escape, Tab, Home, Backspace,
		P, R, X, Y, Z
	}

	public abstract class InputMapping
	{
		/// <summary>Down now, or (before) in the frame before.</summary>
		internal abstract bool IsDown(bool before);
	}

	public class KeyMapping : InputMapping
	{
		readonly KeyCode[] keys;

		public KeyMapping(params PixInputKey[] keys)
		{
			this.keys = Array.ConvertAll(keys, ToKeyCode);
		}

		static KeyCode ToKeyCode(PixInputKey key)
		{
			switch (key)
			{
				case PixInputKey.Left: return KeyCode.LeftArrow;
				case PixInputKey.Right: return KeyCode.RightArrow;
				case PixInputKey.Up: return KeyCode.UpArrow;
				case PixInputKey.Down: return KeyCode.DownArrow;
				case PixInputKey.Enter: return KeyCode.Return;
				default: return (KeyCode)Enum.Parse(typeof(KeyCode), key.ToString());
			}
		}

		internal string FirstKey
		{
			get { return keys.Length > 0 ? keys[0].ToString() : null; }
		}

		/// <summary>Down in the keyboard's frame before: held on, or let go this frame.</summary>
		internal static bool WasDown(KeyCode key)
		{
			return UnityEngine.Input.GetKeyUp(key) || (UnityEngine.Input.GetKey(key) && !UnityEngine.Input.GetKeyDown(key));
		}

		internal override bool IsDown(bool before)
		{
			foreach (KeyCode key in keys)
			{
				if (before ? WasDown(key) : UnityEngine.Input.GetKey(key))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>Pad buttons: no pad is attached to the text screen, so these are never down.</summary>
	public class ButtonMapping : InputMapping
	{
		public Buttons[] Buttons { get; private set; }

		public ButtonMapping(params Buttons[] buttons)
		{
			Buttons = buttons;
		}

		internal override bool IsDown(bool before)
		{
			return false;
		}
	}

	/// <summary>
	/// Named actions: each name has mappings (keys, buttons) or is an alias of another name, and
	/// can be pressed by on-screen touch buttons. Clicked means it went down this frame; the frame
	/// before is the keyboard's, so a key held over a scene load is not a new press.
	/// </summary>
	public class PixInputManager
	{
		readonly Dictionary<string, List<InputMapping>> mappings = new Dictionary<string, List<InputMapping>>();
		readonly Dictionary<string, List<string>> aliases = new Dictionary<string, List<string>>();
		readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
		readonly HashSet<string> downNow = new HashSet<string>();
		readonly HashSet<string> downBefore = new HashSet<string>();
		readonly HashSet<string> touchPressed = new HashSet<string>();
		readonly HashSet<string> touchPressedNext = new HashSet<string>();
		readonly HashSet<string> consumed = new HashSet<string>();
		bool anyKeyDown, anyKeyDownBefore;

		public void AddMapping(string name, InputMapping mapping)
		{
			List<InputMapping> list;
			if (!mappings.TryGetValue(name, out list))
			{
				mappings[name] = list = new List<InputMapping>();
			}
			list.Add(mapping);
		}

		/// <summary>The name also answers to everything the other name is mapped to.</summary>
		public void AddMappingAlias(string name, string existingName)
		{
			List<string> list;
			if (!aliases.TryGetValue(name, out list))
			{
				aliases[name] = list = new List<string>();
			}
			list.Add(existingName);
		}

		/// <summary>An axis from -1 (negative held) to 1 (positive held).</summary>
		public void AddAxis(string name, string negativeName, string positiveName)
		{
			axes[name] = new[] { negativeName, positiveName };
		}

		/// <summary>The menu, dialog and movement names every game reads.</summary>
		public void AddDefaultMappings()
		{
			AddMapping("MenuUp", new KeyMapping(PixInputKey.Up));
			AddMapping("MenuUp", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.DPadUp, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickUp));
			AddMapping("MenuDown", new KeyMapping(PixInputKey.Down));
			AddMapping("MenuDown", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.DPadDown, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickDown));
			AddMapping("MenuLeft", new KeyMapping(PixInputKey.Left));
			AddMapping("MenuLeft", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.DPadLeft));
			AddMapping("MenuRight", new KeyMapping(PixInputKey.Right));
			AddMapping("MenuRight", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.DPadRight));
			AddMapping("MenuSelect", new KeyMapping(PixInputKey.Enter, PixInputKey.Space));
			AddMapping("MenuSelect", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.A));
			AddMapping("MenuBack", new KeyMapping(PixInputKey.Escape, PixInputKey.Backspace));
			AddMapping("MenuBack", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.B, Microsoft.Xna.Framework.Input.Buttons.Back));
			AddMapping("Continue", new KeyMapping(PixInputKey.Enter, PixInputKey.Space));
			AddMapping("Continue", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.A));
			AddMapping("ContinueOrBack", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.Escape, PixInputKey.Backspace));
			AddMapping("ContinueOrBack", new ButtonMapping(Microsoft.Xna.Framework.Input.Buttons.A, Microsoft.Xna.Framework.Input.Buttons.B));
			AddMapping("PurchaseGame", new KeyMapping(PixInputKey.Y));
			AddMapping("VisitWebsite", new KeyMapping(PixInputKey.Y));
			AddMapping("MoreGames", new KeyMapping(PixInputKey.Y));
			AddMapping("Left", new KeyMapping(PixInputKey.Left));
			AddMapping("Right", new KeyMapping(PixInputKey.Right));
			AddMapping("Interrupt", new KeyMapping(PixInputKey.Enter, PixInputKey.Space));
			AddMapping("Up", new KeyMapping(PixInputKey.Up));
			AddMapping("Down", new KeyMapping(PixInputKey.Down));
			AddAxis("MoveLeftRight", "Left", "Right");
			AddAxis("MoveUpDown", "Down", "Up");
		}

		/// <summary>Reads the keys and touch buttons for this frame.</summary>
		public void Update(float secondsElapsed)
		{
			downBefore.Clear();
			downNow.Clear();
			touchPressed.Clear();
			touchPressed.UnionWith(touchPressedNext);
			touchPressedNext.Clear();
			foreach (string name in mappings.Keys)
			{
				foreach (InputMapping mapping in mappings[name])
				{
					if (mapping.IsDown(false))
					{
						downNow.Add(name);
					}
					if (mapping.IsDown(true))
					{
						downBefore.Add(name);
					}
				}
			}
			consumed.RemoveWhere(name => !downNow.Contains(name));
			anyKeyDown = anyKeyDownBefore = false;
			foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
			{
				if (key != KeyCode.None && UnityEngine.Input.GetKey(key))
				{
					anyKeyDown = true;
				}
				if (key != KeyCode.None && KeyMapping.WasDown(key))
				{
					anyKeyDownBefore = true;
				}
			}
		}

		bool IsDown(string name, HashSet<string> set, int depth)
		{
			if (set.Contains(name))
			{
				return true;
			}
			List<string> others;
			if (depth < 4 && aliases.TryGetValue(name, out others))
			{
				foreach (string other in others)
				{
					if (IsDown(other, set, depth + 1))
					{
						return true;
					}
				}
			}
			return false;
		}

		bool Consumed(string name)
		{
			if (consumed.Contains(name))
			{
				return true;
			}
			List<string> others;
			return aliases.TryGetValue(name, out others) && others.Exists(consumed.Contains);
		}

		/// <summary>Went down this frame (a key or a touch button).</summary>
		public bool WasClicked(string name)
		{
			if (Consumed(name))
			{
				return false;
			}
			return IsDown(name, touchPressed, 0) || (IsDown(name, downNow, 0) && !IsDown(name, downBefore, 0));
		}

		public bool WasPressed(string name)
		{
			return WasClicked(name);
		}

		/// <summary>Held now.</summary>
		public bool IsPressed(string name)
		{
			return !Consumed(name) && (IsDown(name, downNow, 0) || IsDown(name, touchPressed, 0));
		}

		public float GetAxis(string name)
		{
			string[] axis;
			if (!axes.TryGetValue(name, out axis))
			{
				return 0;
			}
			return (IsPressed(axis[1]) ? 1f : 0f) - (IsPressed(axis[0]) ? 1f : 0f);
		}

		/// <summary>A touch button presses a name; it counts from the next frame on.</summary>
		public void AddPressed(string name)
		{
			touchPressedNext.Add(name);
		}

		/// <summary>Drops the presses of this frame: what is held counts again only once let go.</summary>
		public void ClearPressed()
		{
			consumed.UnionWith(downNow);
			touchPressed.Clear();
			touchPressedNext.Clear();
		}

		/// <summary>Any key or button went down this frame.</summary>
		public bool GetInitialInput()
		{
			return GetInitialInput(true, true);
		}

		public bool GetInitialInput(bool includeKeys, bool includeTouch)
		{
			return (includeKeys && anyKeyDown && !anyKeyDownBefore) || (includeTouch && touchPressed.Count > 0);
		}

		/// <summary>The pad's picture of a name's button: none, as no pad is attached.</summary>
		public PixImage GetInputImage(string name)
		{
			return null;
		}

		public bool UseControllerAsPrimaryInput()
		{
			return false;
		}

		/// <summary>A key that a name is mapped to, for showing it beside a button.</summary>
		public string GetKeyName(string name)
		{
			List<InputMapping> list;
			if (mappings.TryGetValue(name, out list))
			{
				foreach (InputMapping mapping in list)
				{
					var keys = mapping as KeyMapping;
					if (keys != null)
					{
						return keys.FirstKey;
					}
				}
			}
			List<string> others;
			return aliases.TryGetValue(name, out others) ? GetKeyName(others[0]) : null;
		}
	}

	public enum EPixTouchState
	{
		Down, JustDown, Moved, JustUp,
		TouchDown, TouchStart, TouchMove, TouchEnd
	}

	public enum EPixGestureType
	{
		Tap, DoubleTap, Double, Hold, Drag, DragComplete, Flick
	}

	/// <summary>A finger on the screen (no touch screen here: only made by tests or touch buttons).</summary>
	public class PixTouch
	{
		public EPixTouchState TouchState { get; set; }
		public Vector2 Position { get; set; }
		public int TouchID { get; set; }
	}

	public class PixGesture
	{
		public EPixGestureType GestureType { get; set; }
		public Vector2 Position { get; set; }
	}
}
