// Stand-in for the Unity engine (UnityEngine.WWW): a download. http:// and https:// go through HttpClient
// in the background (the frame loop never waits); file:// reads the disk, and jar:file://<archive>!/<entry>
// an entry of the installed package, here a folder (see AndroidJavaObject). A coroutine that yields it waits
// until it is done. LoadFromCacheOrDownload keeps each downloaded version in the Caching folder.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();

		readonly string m_Url;
		volatile bool m_IsDone;
		byte[] m_Bytes;
		string m_Error;
		string m_CacheFile;
		AssetBundle m_AssetBundle;
		Texture2D m_Texture;

		public WWW(string url) : this(url, null)
		{
		}

		WWW(string url, string cacheFile)
		{
			m_Url = url;
			m_CacheFile = cacheFile;
			if (cacheFile != null && File.Exists(cacheFile))
			{
				Finish(File.ReadAllBytes(cacheFile), null);
			}
			else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Task.Run(() => Download());
			}
			else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = LocalPath;
				if (File.Exists(path))
					Finish(File.ReadAllBytes(path), null);
				else if (Directory.Exists(path))
					Finish(null, null);
				else
					Finish(null, "Couldn't open file " + path);
			}
			else if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring("jar:file://".Length).Replace("!/", "/");
				if (File.Exists(path))
					Finish(File.ReadAllBytes(path), null);
				else
					Finish(null, "Couldn't open " + url);
			}
			else
			{
				Finish(null, "Unsupported URL " + url);
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, Caching.FileFor(url, version));
		}

		string LocalPath
		{
			get { return m_Url.Substring("file://".Length); }
		}

		async Task Download()
		{
			try
			{
				using (HttpResponseMessage response = await s_Http.GetAsync(m_Url))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
					{
						Finish(body, (int)response.StatusCode + " " + response.ReasonPhrase);
						return;
					}
					if (m_CacheFile != null)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(m_CacheFile));
						File.WriteAllBytes(m_CacheFile, body);
					}
					Finish(body, null);
				}
			}
			catch (Exception e)
			{
				Finish(null, e.Message);
			}
		}

		void Finish(byte[] bytes, string error)
		{
			m_Bytes = bytes;
			m_Error = error;
			m_IsDone = true;
		}

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_IsDone ? 1f : 0f; }
		}

		// null while running and after a success.
		public string error
		{
			get { return m_IsDone ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return m_IsDone && m_Bytes != null ? m_Bytes : new byte[0]; }
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && m_IsDone)
					m_Texture = Texture2D.FromImage(bytes);
				return m_Texture;
			}
		}

		// The stand-in bundle format: a zip archive, or (file://) a folder of asset files.
		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && m_IsDone && m_Error == null)
				{
					string name = Path.GetFileName(Uri.UnescapeDataString(new Uri(m_Url).AbsolutePath).TrimEnd('/'));
					if (m_Bytes == null && m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
						m_AssetBundle = AssetBundle.FromFolder(name, LocalPath);
					else if (m_Bytes != null)
						m_AssetBundle = AssetBundle.FromZip(name, m_Bytes);
					if (m_AssetBundle == null)
						Debug.LogError("The AssetBundle '" + m_Url + "' can't be loaded");
				}
				return m_AssetBundle;
			}
		}

		public void Dispose()
		{
		}
	}
}
