// Stand-in for Unity's PlayerPrefs: kept in the JSON file named by the setting UNITY_PLAYERPREFS
// (PlayerPrefs.json in the working folder by default), read on first use, written by Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		private static Dictionary<string, object> _prefs;

		private static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json"; }
		}

		private static Dictionary<string, object> Prefs
		{
			get
			{
				if(_prefs == null)
				{
					_prefs = new Dictionary<string, object>();
					if(File.Exists(FilePath))
					{
						foreach(var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						{
							int i;
							_prefs[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.TryGetInt32(out i) ? i : (object)p.Value.GetSingle();
						}
					}
				}
				return _prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && !(v is string) ? Convert.ToSingle(v) : 0f;
		}

		public static string GetString(string key)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
