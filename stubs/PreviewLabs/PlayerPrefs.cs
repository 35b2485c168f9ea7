// Stand-in for PreviewLabs.PlayerPrefs: keeps the values in memory and writes them all to one file (PlayerPrefs.txt in Application.persistentDataPath) on Flush.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PreviewLabs {
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";

		static readonly object sync = new object();
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		// The file the values in memory belong to; null before the first access.
		static string loadedPath;

		static string FilePath {
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, FileName); }
		}

		public static bool IsFileExist() {
			return File.Exists(FilePath);
		}

		public static void DeleteFile() {
			lock(sync) {
				string path = FilePath;
				if(File.Exists(path)) File.Delete(path);
				values.Clear();
				loadedPath = path;
			}
		}

		public static void Flush() {
			lock(sync) {
				Load();
				StringBuilder text = new StringBuilder();
				foreach(KeyValuePair<string, object> pair in values) {
					text.Append(TypeTag(pair.Value)).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(Format(pair.Value))).Append('\n');
				}
				string dir = Path.GetDirectoryName(loadedPath);
				if(!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				File.WriteAllText(loadedPath, text.ToString(), Encoding.UTF8);
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetBool(string key, bool value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetLong(string key, long value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static bool GetBool(string key) { return Get(key, false); }
		public static bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static long GetLong(string key) { return Get(key, 0L); }
		public static long GetLong(string key, long defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		static void Set(string key, object value) {
			lock(sync) {
				Load();
				values[key] = value;
			}
		}

		// A value stored under another type is converted when it can be, else the default is returned.
		static T Get<T>(string key, T defaultValue) {
			lock(sync) {
				Load();
				object value;
				if(!values.TryGetValue(key, out value)) return defaultValue;
				if(value is T) return (T)value;
				try {
					return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
				}
				catch(Exception) {
					return defaultValue;
				}
			}
		}

		// Reads the file of the current persistentDataPath, unless the values in memory already came from it.
		static void Load() {
			string path = FilePath;
			if(path == loadedPath) return;
			values.Clear();
			loadedPath = path;
			if(!File.Exists(path)) return;
			foreach(string line in File.ReadAllLines(path, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if(parts.Length != 3) continue;
				object value = Parse(parts[0], Unescape(parts[2]));
				if(value != null) values[Unescape(parts[1])] = value;
			}
		}

		static string TypeTag(object value) {
			if(value is int) return "int";
			if(value is bool) return "bool";
			if(value is float) return "float";
			if(value is long) return "long";
			return "string";
		}

		static string Format(object value) {
			if(value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
			if(value is bool) return (bool)value ? "true" : "false";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		static object Parse(string tag, string text) {
			CultureInfo c = CultureInfo.InvariantCulture;
			int i;
			long l;
			float f;
			switch(tag) {
				case "int": return int.TryParse(text, NumberStyles.Integer, c, out i) ? (object)i : null;
				case "bool": return text == "true";
				case "float": return float.TryParse(text, NumberStyles.Float, c, out f) ? (object)f : null;
				case "long": return long.TryParse(text, NumberStyles.Integer, c, out l) ? (object)l : null;
				case "string": return text;
				default: return null;
			}
		}

		static string Escape(string text) {
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string text) {
			StringBuilder sb = new StringBuilder(text.Length);
			for(int i = 0; i < text.Length; i++) {
				char ch = text[i];
				if(ch != '\\' || i + 1 >= text.Length) {
					sb.Append(ch);
					continue;
				}
				char next = text[++i];
				if(next == 't') sb.Append('\t');
				else if(next == 'n') sb.Append('\n');
				else if(next == 'r') sb.Append('\r');
				else sb.Append(next);
			}
			return sb.ToString();
		}
	}
}
