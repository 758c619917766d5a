// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform, SceneManagement.SceneManager):
// paths, platform flags, level loading (done by the frame loop through the view seam) and quitting.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		static string s_DataPath;
		static string s_PersistentDataPath;

		// The Assets folder: $YM_ASSETS, else the nearest Assets/ folder from the current directory upwards.
		public static string dataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("YM_ASSETS");
					if (!string.IsNullOrEmpty(env))
						s_DataPath = Path.GetFullPath(env);
					else
					{
						for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null && s_DataPath == null; d = d.Parent)
						{
							if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
								s_DataPath = Path.Combine(d.FullName, "Assets");
						}
						if (s_DataPath == null)
							s_DataPath = Path.GetFullPath("Assets");
					}
				}
				return s_DataPath;
			}
			internal set { s_DataPath = value; }
		}

		public static string streamingAssetsPath
		{
			get { return dataPath + "/StreamingAssets"; }
		}

		// Set by the host before the first frame; by default a folder under the user's home.
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
					s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ymgame");
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set
			{
				s_PersistentDataPath = value;
				PlayerPrefs.Unload();
			}
		}

		public static string absoluteURL
		{
			get { return ""; }
		}

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isConsolePlatform { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string loadedLevelName { get; internal set; } = "";

		// Set by Quit, after OnApplicationQuit has been sent; the host stops on it.
		public static bool isQuitRequested { get; private set; }

		public static void LoadLevel(string name)
		{
			EngineLoop.LoadLevel(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.LoadLevel(name, op);
			return op;
		}

		public static void Quit()
		{
			if (isQuitRequested)
				return;
			EngineLoop.SendApplicationQuit();
			isQuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		internal static void ResetState()
		{
			isQuitRequested = false;
			loadedLevelName = "";
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Application.LoadLevel(sceneName);
		}
	}
}
