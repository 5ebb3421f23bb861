// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not shipped here): keys kept in a text file named by BLACKICE_PREFS (default playerprefs.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		/// Stand-in only: the file the keys live in.
		public static string FilePath
		{
			// Unity keeps the keys in a store that depends on the platform, such as the Windows
			// registry or a macOS plist file. This stub reads and writes one text file instead.
			get { var p = Environment.GetEnvironmentVariable("BLACKICE_PREFS"); return string.IsNullOrEmpty(p) ? "playerprefs.txt" : p; }
		}

		// One key a line: type letter (i, f, s), tab, escaped key, tab, escaped value.
		static Dictionary<string, object> All
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) values[key] = i;
						else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) values[key] = f;
						else if (p[0] == "s") values[key] = v;
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return All.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return All.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return All.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		/// <summary>
		/// Each setter here writes the whole file right away. Unity holds changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { All[key] = value; Save(); }
		public static void SetFloat(string key, float value) { All[key] = value; Save(); }
		public static void SetString(string key, string value) { All[key] = value ?? ""; Save(); }

		public static void Save()
		{
			if (values == null) return;
			var b = new StringBuilder();
			foreach (var kv in values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, b.ToString());
		}

		/// Forgets the cached keys so the next use reads the file again.
		internal static void Reset() { values = null; }
	}
}
