// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): small saved settings, kept in the file
// PlayerPrefs.txt under Application.persistentDataPath (one "type key value" line each, escaped).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// No GetFloat, SetFloat, HasKey or DeleteAll here, unlike Unity.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
								continue;
							string key = Uri.UnescapeDataString(parts[1]);
							string value = Uri.UnescapeDataString(parts[2]);
							int i;
							if (parts[0] == "i" && int.TryParse(value, out i))
								s_Values[key] = i;
							else if (parts[0] == "s")
								s_Values[key] = value;
						}
					}
				}
				return s_Values;
			}
		}

		/// <summary>
		/// Private and run by every setter, rewriting the whole file; Unity's Save is public and by
		/// default writes only on quit.
		/// </summary>
		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
				lines.Add((kv.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.ToString()));
			File.WriteAllLines(FilePath, lines);
		}

		// Forgets the values read, so that they are read again from the (maybe new) persistent folder.
		internal static void Unload()
		{
			s_Values = null;
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
			Save();
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}
	}
}
