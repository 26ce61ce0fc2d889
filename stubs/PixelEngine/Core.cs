// Working replacement for the engine library PixelEngine (written from its callers in this
// project): colours, helpers, random draws and the save store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace PixelEngine
{
	public struct PixColor
	{
		public byte R, G, B, A;

		public PixColor(int r, int g, int b) : this(r, g, b, 255)
		{
		}

		public PixColor(int r, int g, int b, int a)
		{
			R = (byte)Math.Clamp(r, 0, 255);
			G = (byte)Math.Clamp(g, 0, 255);
			B = (byte)Math.Clamp(b, 0, 255);
			A = (byte)Math.Clamp(a, 0, 255);
		}

		public PixColor(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public PixColor(float r, float g, float b, float a)
			: this((int)(r * 255 + 0.5f), (int)(g * 255 + 0.5f), (int)(b * 255 + 0.5f), (int)(a * 255 + 0.5f))
		{
		}

		public static PixColor Black { get { return new PixColor(0, 0, 0); } }
		public static PixColor White { get { return new PixColor(255, 255, 255); } }
		public static PixColor Yellow { get { return new PixColor(255, 255, 0); } }
		public static PixColor Orange { get { return new PixColor(255, 165, 0); } }
		public static PixColor Red { get { return new PixColor(255, 0, 0); } }
		public static PixColor Transparent { get { return new PixColor(0, 0, 0, 0); } }

		/// <summary>Tints one colour by another, channel by channel.</summary>
		public static PixColor operator *(PixColor a, PixColor b)
		{
			return new PixColor(a.R * b.R / 255, a.G * b.G / 255, a.B * b.B / 255, a.A * b.A / 255);
		}

		/// <summary>Scales every channel, alpha included.</summary>
		public static PixColor operator *(PixColor a, float f)
		{
			return new PixColor((int)(a.R * f), (int)(a.G * f), (int)(a.B * f), (int)(a.A * f));
		}

		public static bool operator ==(PixColor a, PixColor b)
		{
			return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;
		}

		public static bool operator !=(PixColor a, PixColor b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is PixColor && (PixColor)obj == this;
		}

		public override int GetHashCode()
		{
			return (R << 24) | (G << 16) | (B << 8) | A;
		}
	}

	public static class PixUtil
	{
		public static float Lerp(float from, float to, float amount)
		{
			return from + (to - from) * amount;
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		/// <summary>Clamps to [0, 1].</summary>
		public static float Saturate(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		/// <summary>A modulo that never goes negative.</summary>
		public static int Mod(int value, int n)
		{
			int r = value % n;
			return r < 0 ? r + n : r;
		}
	}

	/// <summary>The game's random source: Next() gives a float in [0, 1).</summary>
	public class PixRandom
	{
		readonly Random random;

		public PixRandom() : this(new Random())
		{
		}

		public PixRandom(Random random)
		{
			this.random = random;
		}

		public float Next()
		{
			return (float)random.NextDouble();
		}

		public int Next(int max)
		{
			return random.Next(max);
		}
	}

	/// <summary>
	/// A bag of weighted entries drawn without putting them back; it fills up again when empty.
	/// </summary>
	public class RandomBucket<T> : IEnumerable<T>
	{
		readonly PixRandom random;
		readonly List<KeyValuePair<T, int>> entries = new List<KeyValuePair<T, int>>();
		readonly List<T> bucket = new List<T>();

		public RandomBucket() : this(PixGame.Random)
		{
		}

		public RandomBucket(PixRandom random)
		{
			this.random = random ?? new PixRandom();
		}

		public RandomBucket<T> Add(T item)
		{
			return Add(item, 1);
		}

		public RandomBucket<T> Add(T item, int weight)
		{
			entries.Add(new KeyValuePair<T, int>(item, weight));
			for (int i = 0; i < weight; i++)
			{
				bucket.Add(item);
			}
			return this;
		}

		public void Reset()
		{
			bucket.Clear();
			foreach (var entry in entries)
			{
				for (int i = 0; i < entry.Value; i++)
				{
					bucket.Add(entry.Key);
				}
			}
		}

		public T Choose()
		{
			if (bucket.Count == 0)
			{
				Reset();
			}
			if (bucket.Count == 0)
			{
				return default(T);
			}
			int index = random.Next(bucket.Count);
			T item = bucket[index];
			bucket.RemoveAt(index);
			return item;
		}

		/// <summary>How many draws are left before the bucket fills again.</summary>
		public int ChooseCount()
		{
			return bucket.Count;
		}

		/// <summary>The sum of all weights.</summary>
		public int TotalCount()
		{
			int total = 0;
			foreach (var entry in entries)
			{
				total += entry.Value;
			}
			return total;
		}

		public IEnumerator<T> GetEnumerator()
		{
			foreach (var entry in entries)
			{
				yield return entry.Key;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>A random bucket of one true and one false.</summary>
	public class BoolBucket : RandomBucket<bool>
	{
		public BoolBucket(PixRandom random) : base(random)
		{
			Add(true);
			Add(false);
		}
	}

	/// <summary>
	/// Key/value save store, kept in memory and written to a file in the game's resource folder's
	/// save place (PixSaveState.FilePath) on Save.
	/// </summary>
	public static class PixSaveState
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string filePath;

		/// <summary>The file this game's state is saved in; setting it loads what it holds.</summary>
		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				values.Clear();
				if (filePath != null && File.Exists(filePath))
				{
					foreach (XElement e in XElement.Load(filePath).Elements("Value"))
					{
						values[(string)e.Attribute("Key")] = (string)e.Attribute("Value");
					}
				}
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}

		public static void SetBool(string key, bool value)
		{
			values[key] = value ? "true" : "false";
		}

		public static bool GetBool(string key)
		{
			string value;
			return values.TryGetValue(key, out value) && value == "true";
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString();
		}

		/// <summary>Reads the save file again, dropping what was not saved.</summary>
		public static void Load()
		{
			FilePath = filePath;
		}

		/// <summary>The value, or false when the key is missing.</summary>
		public static bool TryGetBool(string key, out bool value)
		{
			value = GetBool(key);
			return HasKey(key);
		}

		public static bool TryGetInt(string key, ref int value)
		{
			string text;
			int parsed;
			if (values.TryGetValue(key, out text) && int.TryParse(text, out parsed))
			{
				value = parsed;
				return true;
			}
			return false;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static string GetString(string key)
		{
			string value;
			values.TryGetValue(key, out value);
			return value;
		}

		public static bool TryGetString(string key, ref string value)
		{
			string text;
			if (values.TryGetValue(key, out text))
			{
				value = text;
				return true;
			}
			return false;
		}

		public static void Save()
		{
			if (filePath == null)
			{
				return;
			}
			var root = new XElement("SaveState");
			foreach (var pair in values)
			{
				root.Add(new XElement("Value", new XAttribute("Key", pair.Key), new XAttribute("Value", pair.Value ?? "")));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			root.Save(filePath);
		}
	}
}
