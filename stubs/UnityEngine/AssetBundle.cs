// Stand-in for the Unity engine (UnityEngine.AssetBundle, AssetBundleManifest, Caching). A stand-in bundle
// is a zip archive or a folder of asset files: "X.bytes"/"X.txt" give a TextAsset X, a file
// "AssetBundleManifest" lists the bundle names (one a line), and any other asset is a prefab that comes
// from Views.PrefabFinder("bundle/asset").
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Unload ignores its argument and only forgets the files, where Unity given true also destroys
	/// the objects loaded from the bundle. LoadAsset hands any name that is not a .bytes or .txt
	/// file to Views.LoadPrefab, where Unity looks only inside the bundle. LoadAllAssets yields
	/// only TextAssets or the manifest.
	/// </summary>
	public class AssetBundle : Object
	{
		// Asset name (file name without extension) -> (file name, contents).
		readonly Dictionary<string, KeyValuePair<string, byte[]>> m_Files = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);

		AssetBundle(string bundleName)
		{
			name = bundleName;
		}

		void AddFile(string fileName, byte[] contents)
		{
			m_Files[Path.GetFileNameWithoutExtension(fileName)] = new KeyValuePair<string, byte[]>(fileName, contents);
		}

		internal static AssetBundle FromFolder(string bundleName, string folder)
		{
			AssetBundle bundle = new AssetBundle(bundleName);
			foreach (string file in Directory.GetFiles(folder))
				bundle.AddFile(Path.GetFileName(file), File.ReadAllBytes(file));
			return bundle;
		}

		internal static AssetBundle FromZip(string bundleName, byte[] data)
		{
			try
			{
				AssetBundle bundle = new AssetBundle(bundleName);
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.Name.Length == 0)
							continue;
						using (Stream s = entry.Open())
						using (MemoryStream m = new MemoryStream())
						{
							s.CopyTo(m);
							bundle.AddFile(entry.Name, m.ToArray());
						}
					}
				}
				return bundle;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		public Object LoadAsset(string name)
		{
			KeyValuePair<string, byte[]> file;
			if (m_Files.TryGetValue(Path.GetFileNameWithoutExtension(name), out file))
			{
				string ext = Path.GetExtension(file.Key).ToLowerInvariant();
				if (ext == ".bytes" || ext == ".txt")
					return new TextAsset(Path.GetFileNameWithoutExtension(file.Key), file.Value);
			}
			return Views.LoadPrefab(this.name + "/" + name);
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (KeyValuePair<string, KeyValuePair<string, byte[]>> kv in m_Files)
			{
				Object asset = null;
				if (typeof(T) == typeof(AssetBundleManifest) && kv.Key == "AssetBundleManifest")
					asset = new AssetBundleManifest(Encoding.UTF8.GetString(kv.Value.Value));
				else if (typeof(T) == typeof(TextAsset))
					asset = LoadAsset(kv.Key);
				if (asset is T)
					list.Add((T)asset);
			}
			return list.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Files.Clear();
		}
	}

	public class AssetBundleManifest : Object
	{
		readonly string[] m_Bundles;

		internal AssetBundleManifest(string text)
		{
			name = "AssetBundleManifest";
			List<string> names = new List<string>();
			foreach (string line in text.Split('\n'))
			{
				if (line.Trim().Length > 0)
					names.Add(line.Trim());
			}
			m_Bundles = names.ToArray();
		}

		public string[] GetAllAssetBundles()
		{
			return (string[])m_Bundles.Clone();
		}
	}

	// Downloads made by WWW.LoadFromCacheOrDownload, kept under persistentDataPath/Cache by url and version.
	public static class Caching
	{
		/// <summary>
		/// Always true here, unlike Unity before its cache is set up.
		/// </summary>
		public static bool ready
		{
			get { return true; }
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(FileFor(url, version));
		}

		internal static string FileFor(string url, int version)
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url));
			return Path.Combine(Application.persistentDataPath, "Cache", Convert.ToHexString(hash) + "." + version);
		}
	}
}
