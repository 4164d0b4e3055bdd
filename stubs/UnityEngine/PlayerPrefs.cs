// Part of the stand-in for the game engine: PlayerPrefs, kept in memory; Save() writes "PlayerPrefs.txt" in
// EngineHost.DataPath (one "type<TAB>key<TAB>value" line each), read back at the next start or EngineHost.Reset.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Holds the preferences in a dictionary that the first access to Values fills from the text
	/// file through Load. Values reach the disk only when Save is called, unlike Unity, which also
	/// writes them when the application quits, so in this stub anything set but not saved is lost
	/// at exit.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt");
		private static Dictionary<string, object> s_Values;

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					Load();
				}
				return s_Values;
			}
		}

		internal static void Load()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				if (parts[0] == "int")
				{
					s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				}
				else if (parts[0] == "float")
				{
					s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				}
				else
				{
					s_Values[key] = value;
				}
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value ?? "";
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();
		private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
