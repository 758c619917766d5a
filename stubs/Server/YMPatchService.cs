// Stand-in for the game's patch web server (HttpListener on 127.0.0.1): the asset bundle list (the
// JSON SolveTecBundleFiles parses) and the bundles (AssetBundleNames) of
// .../<Platform>/assetbundles/Ver.<version>/<name>, in the stand-in bundle format: a zip archive,
// made in memory. "tables" holds the tables exported at start (YMServerTables), "maps" the default
// maps of Assets/Maps/<LoadAsset>.txt (YMDefaultMapText); a bundle also holds the files of the folder
// of its name under Assets/StreamingAssets/<Platform>/assetbundles/Ver.<version>/, if there is one.
// The prefabs of a bundle are not files: they come from Views.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace YMStandIn
{
    public class YMPatchService
    {
        private const string ListName = "assetbundlelist.html";
        private const string LocalListName = "AssetBundleList.txt";
        private const string VersionFolderPrefix = "Ver.";

        private YMServerHost _Host;
        private HttpListener _Listener;
        private Thread _Thread;
        private const string MapFolderName = "Maps";

        /// <summary>
        /// The files the server makes, by bundle name.
        /// </summary>
        private Dictionary<string, Dictionary<string, byte[]>> _MadeFiles = new Dictionary<string, Dictionary<string, byte[]>>();

        public YMPatchService(YMServerHost Host)
        {
            _Host = Host;
        }

        public int Port { get; private set; }

        /// <summary>
        /// Assets/StreamingAssets/<Platform>/assetbundles.
        /// </summary>
        private static string BundleFolder
        {
            get { return Path.Combine(UnityEngine.Application.streamingAssetsPath, YMGlobalFunc.GetPlatformFolderName(), "assetbundles"); }
        }

        public void Start(int InPort)
        {
            _MadeFiles[AssetBundleNames.Tables] = _Host.Tables.BinaryFiles;
            Dictionary<string, byte[]> Maps = new Dictionary<string, byte[]>();
            string MapFolder = Path.Combine(UnityEngine.Application.dataPath, MapFolderName);
            if (Directory.Exists(MapFolder))
            {
                foreach (string MapFile in Directory.GetFiles(MapFolder, "*.txt"))
                {
                    Maps[Path.GetFileNameWithoutExtension(MapFile) + ".bytes"] = YMDefaultMapText.ToBytes(File.ReadAllText(MapFile));
                }
            }
            _MadeFiles[AssetBundleNames.Maps] = Maps;

            for (int Attempt = 0; ; ++Attempt)
            {
                int TryPort = InPort != 0 ? InPort : FindFreePort();
                HttpListener Listener = new HttpListener();
                Listener.Prefixes.Add("http://127.0.0.1:" + TryPort + "/");
                try
                {
                    Listener.Start();
                }
                catch (HttpListenerException) when (InPort == 0 && Attempt < 10)
                {
                    continue;
                }
                _Listener = Listener;
                Port = TryPort;
                break;
            }

            _Thread = new Thread(Serve) { IsBackground = true, Name = "YMPatchService" };
            _Thread.Start();
        }

        public void Stop()
        {
            _Listener.Stop();
            _Listener.Close();
        }

        private static int FindFreePort()
        {
            TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
            Probe.Start();
            int FreePort = ((IPEndPoint)Probe.LocalEndpoint).Port;
            Probe.Stop();
            return FreePort;
        }

        private void Serve()
        {
            while (_Listener.IsListening)
            {
                HttpListenerContext Context;
                try
                {
                    Context = _Listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(Context));
            }
        }

        private void Answer(HttpListenerContext Context)
        {
            string UrlPath = Uri.UnescapeDataString(Context.Request.Url.AbsolutePath);
            byte[] Body = null;
            string ContentType = "application/octet-stream";
            try
            {
                Body = GetFile(UrlPath, ref ContentType);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Server] " + UrlPath + ": " + e.Message);
            }

            HttpListenerResponse Response = Context.Response;
            try
            {
                if (Body == null)
                {
                    Console.Error.WriteLine("[Server] not found: " + UrlPath);
                    Response.StatusCode = 404;
                    Response.Close();
                    return;
                }
                Response.ContentType = ContentType;
                Response.ContentLength64 = Body.Length;
                Response.OutputStream.Write(Body, 0, Body.Length);
                Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// The bundle list or a bundle, found by the end of the path; null when there is none.
        /// </summary>
        private byte[] GetFile(string UrlPath, ref string ContentType)
        {
            string[] Parts = UrlPath.Trim('/').Split('/');
            string Name = Parts[Parts.Length - 1];
            if (Parts.Length >= 2 && string.Equals(Parts[Parts.Length - 2], "assetbundles", StringComparison.OrdinalIgnoreCase)
                && (string.Equals(Name, ListName, StringComparison.OrdinalIgnoreCase) || string.Equals(Name, LocalListName, StringComparison.OrdinalIgnoreCase)))
            {
                ContentType = "application/json";
                return Encoding.UTF8.GetBytes(MakeList());
            }

            if (Parts.Length < 2 || Parts[Parts.Length - 2].StartsWith(VersionFolderPrefix, StringComparison.Ordinal) == false
                || GetBundleNames().Contains(Name) == false)
            {
                return null;
            }
            return MakeZip(GetBundleFiles(Parts[Parts.Length - 2], Name));
        }

        /// <summary>
        /// The bundle names of AssetBundleNames.
        /// </summary>
        private static List<string> GetBundleNames()
        {
            List<string> Names = new List<string>();
            foreach (FieldInfo Field in typeof(AssetBundleNames).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                Names.Add((string)Field.GetValue(null));
            }
            return Names;
        }

        /// <summary>
        /// What the server makes for the bundle, with the files of its folder of that version.
        /// </summary>
        private Dictionary<string, byte[]> GetBundleFiles(string VersionFolder, string Name)
        {
            Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            Dictionary<string, byte[]> Made;
            if (_MadeFiles.TryGetValue(Name, out Made))
            {
                foreach (KeyValuePair<string, byte[]> File in Made)
                {
                    Files[File.Key] = File.Value;
                }
            }
            string Folder = Path.Combine(BundleFolder, VersionFolder, Name);
            if (Directory.Exists(Folder))
            {
                foreach (string File in Directory.GetFiles(Folder))
                {
                    Files[Path.GetFileName(File)] = System.IO.File.ReadAllBytes(File);
                }
            }
            return Files;
        }

        /// <summary>
        /// {PatchVersion, ResourceVersion, FileCount, Files:[{name, Version}]}: every bundle, of the
        /// newest Ver.* folder's version (the version of a bundle follows its contents).
        /// </summary>
        private string MakeList()
        {
            string ResourceVersion = "1.0.0";
            Version Newest = null;
            if (Directory.Exists(BundleFolder))
            {
                foreach (string Folder in Directory.GetDirectories(BundleFolder, VersionFolderPrefix + "*"))
                {
                    Version FolderVersion;
                    string Text = Path.GetFileName(Folder).Substring(VersionFolderPrefix.Length);
                    if (Version.TryParse(Text, out FolderVersion) && (Newest == null || FolderVersion > Newest))
                    {
                        Newest = FolderVersion;
                        ResourceVersion = Text;
                    }
                }
            }

            List<Dictionary<string, object>> Files = new List<Dictionary<string, object>>();
            foreach (string Name in GetBundleNames())
            {
                Files.Add(new Dictionary<string, object> { { "name", Name }, { "Version", GetVersion(GetBundleFiles(VersionFolderPrefix + ResourceVersion, Name)) } });
            }

            Dictionary<string, object> List = new Dictionary<string, object>();
            List["PatchVersion"] = 1;
            List["ResourceVersion"] = ResourceVersion;
            List["FileCount"] = Files.Count;
            List["Files"] = Files;
            return JsonSerializer.Serialize(List);
        }

        private static byte[] MakeZip(Dictionary<string, byte[]> Files)
        {
            MemoryStream Stream = new MemoryStream();
            using (ZipArchive Zip = new ZipArchive(Stream, ZipArchiveMode.Create, true))
            {
                foreach (KeyValuePair<string, byte[]> File in Files)
                {
                    using (Stream Entry = Zip.CreateEntry(File.Key).Open())
                    {
                        Entry.Write(File.Value, 0, File.Value.Length);
                    }
                }
            }
            return Stream.ToArray();
        }

        /// <summary>
        /// A positive version made from the files' names and contents, so changed data is not taken
        /// from the client's cache.
        /// </summary>
        private static int GetVersion(Dictionary<string, byte[]> Files)
        {
            List<string> Names = new List<string>(Files.Keys);
            Names.Sort(StringComparer.Ordinal);
            using (IncrementalHash Hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256))
            {
                foreach (string Name in Names)
                {
                    Hash.AppendData(Encoding.UTF8.GetBytes(Name));
                    Hash.AppendData(Files[Name]);
                }
                return (BitConverter.ToInt32(Hash.GetHashAndReset(), 0) & 0x7FFFFFFF) | 1;
            }
        }
    }
}
