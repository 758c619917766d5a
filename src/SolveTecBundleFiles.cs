/*
 * Builds the catalog of asset bundles in AssetBundleInfo from two sources. GetAssetBundleFileList
 * requests a JSON list through WWWHelper, and OnHttpRequest parses it into entries with a version,
 * a remote URL and a preload flag. StreamingFileList then requests the manifest bundle kept under
 * StreamingAssets, and each bundle it names is pointed at the local folder. Both requests share
 * the single OnHttpRequest handler, told apart by request id. The list should be parsed before the
 * manifest arrives, because AddStrimingFile only keeps a server version for names already in the
 * catalog.
 */
using System;
using UnityEngine;
using SimpleJSON;
using System.IO;

public class SolveTecBundleFiles
{
	string _StreamingAssetFolder;

	const string AssetBundleFolderName = "assetbundles";
	const string AssetBundleListName = "AssetBundleList.txt";
	
	public SolveTecBundleInfo AssetBundleInfo = new SolveTecBundleInfo();
	public bool LoadComplatFileList = false;

	public bool IsLoadedStreamingFile = false;
	public int PreLoadFileCount = 0;

	// Asset Bundle 파일 리스트 정보를 가져온다.
	public void GetAssetBundleFileList(bool IsSimulateAssetBundleInEditor)
	{
		// In editor simulation mode nothing is requested, so LoadComplatFileList stays false and
		// the catalog stays empty.
		if(IsSimulateAssetBundleInEditor)
		{
			return;
		}

		WWWHelper wwwHelper = WWWHelper.Instance;
		
		// The handler stays subscribed until a successful list response, so retries issued from
		// the handler report back to it.
		wwwHelper.OnHttpRequest += OnHttpRequest;
		
		var Url = new System.Text.StringBuilder();
		Url.Append(GetRelativePath());
		Url.Append("/");
		Url.Append(YMGlobalFunc.GetPlatformFolderName());
		Url.Append("/");
		Url.Append(AssetBundleFolderName);
		Url.Append("/");
		Url.Append(AssetBundleListName);
		
		// The URL takes the form GetRelativePath() +
		// "/<platform>/assetbundles/AssetBundleList.txt".
		wwwHelper.get((int)HTTP_REQUEST_INDEX.ASSET_BUNDLE_LIST, Url.ToString(), 0.0f);
	}

	// AssetBundleList을 서버에서 다운로드 받는다.
	void OnHttpRequest(int id, WWW www)
	{
		WWWHelper wwwHelper = WWWHelper.Instance;

		// 서버에서 에셋 번들 리스트 파일 다운로드
		if(id == (int)HTTP_REQUEST_INDEX.ASSET_BUNDLE_LIST)
		{
			// On failure it asks for the list again from the web-server URL, passing 1.0f where
			// the first request passed 0.0f. This repeats on every failure.
			if(www.error != null)
			{
				Debug.Log("SolveTecBundleFiles [Error] ASSET_BUNDLE_LIST " + www.error);

				// Web Server 에서 리스트 정보를 다시 받아온다.
				string Url = NetClientDefine.GetAssetBundleListUrl(YMWebConnectType.WEB_SERVER_1);
				wwwHelper.get((int)HTTP_REQUEST_INDEX.ASSET_BUNDLE_LIST, Url, 1.0f);
			}
			else
			{
				wwwHelper.OnHttpRequest -= OnHttpRequest;
				LoadComplatFileList = true;

				string FileListJson = System.Text.Encoding.UTF8.GetString(www.bytes);
				ParsingAssetFileList(FileListJson);
			}
		}
		else
		if(id == (int)HTTP_REQUEST_INDEX.ASSET_BUNDLE_MANIFEST)
		{
			// The manifest request is not retried, so the handler is removed whether it succeeded
			// or not.
			wwwHelper.OnHttpRequest -= OnHttpRequest;
			
			if(www.error != null)
			{
				Debug.LogError("SolveTecBundleFiles [Error] ASSET_BUNDLE_MANIFEST " + www.error);
			}
			else
			if(www.assetBundle != null)
			{
				LoadAssetBundleManifest(www.assetBundle);
			}
		}
	}

	void ParsingAssetFileList(string FileListJson)
	{
		// The JSON is expected to hold PatchVersion, a ResourceVersion string, FileCount and a
		// Files array whose items have name and Version. The loop runs FileCount times rather than
		// over the array length.
		var ResultJason = JSON.Parse(FileListJson);

		AssetBundleInfo.PatchVersion = ResultJason["PatchVersion"].AsInt;
		
		AssetBundleInfo.ResourceVersionString = (string)ResultJason["ResourceVersion"];

		// Fills the major, minor and resource version fields from the version string through ref
		// parameters.
		YMGlobalFunc.GetVersion(AssetBundleInfo.ResourceVersionString,
		                        ref AssetBundleInfo.MajerVersion,
		                        ref AssetBundleInfo.MinorVersion,
		                        ref AssetBundleInfo.ResourceVersion);

		int FileCount = ResultJason["FileCount"].AsInt;

		string Url = NetClientDefine.GetServerUrl (YMWebConnectType.WEB_SERVER_1, YMWebURL.Patch);

		// With a ResourceVersionString of "1.2.3", RemoteFolder ends in
		// "<platform>/assetbundles/Ver.1.2.3/", and each file URL is that folder plus the bundle
		// name.
		var Path = new System.Text.StringBuilder();
		Path.Append(Url);
		Path.Append(YMGlobalFunc.GetPlatformFolderName());
		Path.Append("/");
		Path.Append(AssetBundleFolderName);
		Path.Append("/");
		Path.Append("Ver.");
		Path.Append(AssetBundleInfo.ResourceVersionString);
		Path.Append("/");

		string RemoteFolder = Path.ToString();

		for(int i = 0; i < FileCount; ++i)
		{
			SolveTecBundleFileInfo FileInfo = new SolveTecBundleFileInfo();
			
			FileInfo.Name = (string)ResultJason["Files"][i]["name"];
			FileInfo.Version = ResultJason["Files"][i]["Version"].AsInt;
			FileInfo.Url = RemoteFolder + FileInfo.Name;

			// Any name that contains "maps" is left for later loading, and every other bundle is
			// preloaded. For example, "ui_common" counts toward PreLoadFileCount, but "maps_town"
			// does not.
			int FindStringIndex = FileInfo.Name.IndexOf("maps");
			if(FindStringIndex == -1)
			{
				FileInfo.IsPreLoad = true;
				PreLoadFileCount++;
			}
			else
			{
				FileInfo.IsPreLoad = false;
			}

			AssetBundleInfo.AssetBundleFileInfos.Add(FileInfo.Name, FileInfo);
		}
	}

	

	public void StreamingFileList(string StreamingVersion)
	{
		var Path = new System.Text.StringBuilder();
		Path.Append(GetRelativePath());
		Path.Append("/");
		Path.Append(YMGlobalFunc.GetPlatformFolderName());
		Path.Append("/");
		Path.Append(AssetBundleFolderName);
		Path.Append("/");
		Path.Append("Ver.");
		Path.Append(StreamingVersion);
		Path.Append("/");
		
		_StreamingAssetFolder = Path.ToString();
		// _StreamingAssetFolder must be set here before the manifest arrives, since
		// AddStrimingFile builds its local URLs from it. The requested bundle is named
		// "assetbundles" and sits inside the versioned folder.
		string RemoteFile = _StreamingAssetFolder + AssetBundleFolderName;

		Debug.Log ("StreamingFileList Url : " + RemoteFile);

		WWWHelper wwwHelper = WWWHelper.Instance;
		
		wwwHelper.OnHttpRequest += OnHttpRequest;
		wwwHelper.get((int)HTTP_REQUEST_INDEX.ASSET_BUNDLE_MANIFEST, RemoteFile, 0.0f);
	}

	// StreamingAssets의 manifest파일 다운로드
	void LoadAssetBundleManifest(AssetBundle InAssetBundle)
	{
		// This is set before the manifest check, so it becomes true even when the bundle holds no
		// AssetBundleManifest.
		IsLoadedStreamingFile = true;
		UnityEngine.Object[] Manifests = InAssetBundle.LoadAllAssets<AssetBundleManifest>();
		if(Manifests.Length <= 0)
		{
			return;
		}

		AssetBundleManifest Manifest = Manifests[0] as AssetBundleManifest;
		string[] Files = Manifest.GetAllAssetBundles();

		for(int i = 0; i < Files.Length ; ++i)
		{
			AddStrimingFile(Files[i]);
		}
	}
	
	void AddStrimingFile(string AssetBundleName)
	{
		SolveTecBundleFileInfo FileInfo;

		// 서버에서 받아온 목록에 있는 경우 Version을 가져오고 다운로드 경로를 설정한 후 
		// Preload에서 다운로드 하도록 설정한다.
		if(AssetBundleInfo.AssetBundleFileInfos.ContainsKey(AssetBundleName))
		{
			// The version from the server list is kept but the URL switches to the local copy.
			// Preload is forced on, which includes "maps" bundles.
			FileInfo = AssetBundleInfo.AssetBundleFileInfos[AssetBundleName];
			FileInfo.Url = _StreamingAssetFolder + FileInfo.Name;
			FileInfo.IsPreLoad = true;
		}
		// StreamingAssets에서만 있는 파일인 경우 Streaming 되어 있는 버전을 0으로 놓고
		// 나중에 서버에 있는 리소스가 들어오면 새로 받아 처리한다.
		else
		{
			FileInfo = new SolveTecBundleFileInfo();
			FileInfo.Name = AssetBundleName;
			FileInfo.Version = 0;
			FileInfo.Url = _StreamingAssetFolder + FileInfo.Name;
			FileInfo.IsPreLoad = true;
		
			AssetBundleInfo.AssetBundleFileInfos.Add(FileInfo.Name, FileInfo);
		}
	}

	
	string GetRelativePath()
	{
		if (Application.isEditor)
		{
			// Use the build output folder directly.
			return "file://" + Application.streamingAssetsPath;
		}
		else
		if (Application.isWebPlayer)
		{
			return System.IO.Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/") + "/StreamingAssets";
		}
		else
		if (Application.isMobilePlatform || Application.isConsolePlatform)
		{
			return Application.streamingAssetsPath;
		}
		else
		{
			// For standalone player.
			return "file://" + Application.streamingAssetsPath;
		}
	}
}
