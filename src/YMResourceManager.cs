/*
 * Downloads the game's asset bundles at startup and serves assets from them. A persistent
 * YMResourceManager object runs a coroutine that moves through version check, streaming file list
 * and bundle download. Each step is a coroutine named after a YMResourceStep value and sets the
 * next step when it is done. After the download, or straight away when bundles are simulated in
 * the editor, tables are loaded, the icon atlas is cached and the step becomes Complete. GetAsset
 * and the atlas helpers then fetch assets by bundle and name and cache each asset they find.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lower-case bundle names, passed to GetAsset and to the asset bundle manager.
/// </summary>
public class AssetBundleNames
{
    public static readonly string CharacterItems = "characteritems";
    public static readonly string Characters = "characters";
    public static readonly string Items = "items";
    public static readonly string Etc = "etc";
    public static readonly string Icons = "icons";
    public static readonly string Maps = "maps";
    public static readonly string Monster = "monster";
    public static readonly string Tables = "tables";
    public static readonly string Tiles = "tiles";

}

public class YMResourceManager : MonoBehaviour
{
	private static YMResourceManager instance = null;

    YMResourceStep                      _ResourceStep;

    SolveTecBundleFiles                  _AssetBundeFiles;
    SolveTecBundleManager                _AssetBundleManager;

	List<SolveTecBundleFileInfo>			_DownLoadList = new List<SolveTecBundleFileInfo>();
	Dictionary<string, Object>          _LoadedAsset = new Dictionary< string, Object>();

    public string                       ResourceVersion { get; private set; }

    /// <summary>
    /// Read by other code to show loading state; Progress starts at 1.
    /// </summary>
    public string StateString { get; private set; }

    public float Progress  { get; private set; }

    UIAtlas                             _IconAtlas;

	public YMResourceManager()
	{
        instance = this;

        _AssetBundeFiles = new SolveTecBundleFiles();

        _AssetBundleManager = new SolveTecBundleManager();

        _ResourceStep = YMResourceStep.CheckVersion;

        Progress = 1.0f;
	}
	
	public static YMResourceManager GetInstance()
	{
		if (null == instance)
		{
			Debug.LogError ("New YMResourceManager()");			
		}
		
		return instance;
	}


    /// <summary>
    /// Adding the component runs the constructor, which sets the singleton, and later Start.
    /// DontDestroyOnLoad keeps the object, and so the loading, alive across scene changes.
    /// </summary>
    public static bool Initialize()
    {
        GameObject ResourceManager = new GameObject("YMResourceManager", typeof(YMResourceManager));

        DontDestroyOnLoad(ResourceManager);

        return true;
    }


    void Start()
    {
        _AssetBundleManager.Initialize();


        StartCoroutine(StartCheckResource());

    }


    public void LoadCompleteResource()
    {

        YMDataManager.GetInstance().LoadData();

        GameObject Icons = GetAsset(AssetBundleNames.Icons, "IconsPrefab") as GameObject;

        if (null != Icons)
        {
            _IconAtlas = Icons.GetComponent<UIAtlas>();
        }

        _ResourceStep = YMResourceStep.Complete;
    }

    IEnumerator StartCheckResource()
    {

        if (!SolveTecBundleManager.SimulateAssetBundleInEditor)
        {
            // 리소스 로딩 체크
            while (_ResourceStep != YMResourceStep.Complete && _ResourceStep != YMResourceStep.CompleteFiles)
            {
                // StartCoroutine with a string starts this component's method of that name, so
                // each step value has to match a coroutine here: CheckVersion, StreamingAsset or
                // DownloadResource. A step that exits without changing _ResourceStep is started
                // again on the next pass.
                yield return StartCoroutine(_ResourceStep.ToString());
            }

            Debug.Log("Resource Completion");
        }
        else
        {
            ResourceVersion = "Simulate In Editor";
        }

        yield return null;

        StateString = "Loading Tables";

        yield return new WaitForSeconds(0.1f);

        LoadCompleteResource();
    }


    IEnumerator CheckVersion()
    {


        // 리소스 버전 체크
        StateString = "Resource version check";

		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_WARN, "Start Check Verseion");

		// 파일 리스트를 읽는다.
		_AssetBundeFiles.GetAssetBundleFileList(SolveTecBundleManager.SimulateAssetBundleInEditor);

        // 리소스 파일 리스트를 읽을 때 까지
		while (_AssetBundeFiles.LoadComplatFileList == false)
		{
			yield return null;
		}
		

		// The stored setting is read first, then replaced by the version string from the loaded
		// file list.
		ResourceVersion = YMSettingManager.GetInstance().ReadSetting( "ResourceVersion", "None" );

        ResourceVersion = _AssetBundeFiles.AssetBundleInfo.ResourceVersionString;


        StateString = "Resource version check.";

		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_WARN, "Resource Version: " + ResourceVersion );
        
        //@NOTE IOS 를 위해
        _ResourceStep = YMResourceStep.StreamingAsset;

    }

    IEnumerator StreamingAsset()
    {
        StateString = "Loading file.";
        _AssetBundeFiles.StreamingFileList(ResourceVersion);


        while (false == _AssetBundeFiles.IsLoadedStreamingFile)
        {
            yield return null;
        }

        _ResourceStep = YMResourceStep.DownloadResource;
    }

    /// <summary>
    /// Downloads every listed bundle one at a time, starting each download and then polling it once
    /// per frame. Progress shows 1 for a version already in Unity's cache and the manager's
    /// progress otherwise. On a download error the step is left unchanged, so StartCheckResource
    /// runs this coroutine again from the first bundle.
    /// </summary>
    IEnumerator DownloadResource()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        Dictionary<string, SolveTecBundleFileInfo> AssetBundleFileInfos = _AssetBundeFiles.AssetBundleInfo.AssetBundleFileInfos;
        List<SolveTecBundleFileInfo> DownloadList = new List<SolveTecBundleFileInfo>();

        foreach(KeyValuePair<string, SolveTecBundleFileInfo> pair in AssetBundleFileInfos)
        {
            DownloadList.Add(pair.Value);
        }

        // DownLoad DownloadList
        if (DownloadList.Count > 0)
        {
            for(int i = 0; i < DownloadList.Count; ++i)
            {
                SolveTecBundleFileInfo AssetBundleFileInfo = DownloadList[i];

                bool IsCached = false;

                if(Caching.IsVersionCached(AssetBundleFileInfo.Url, AssetBundleFileInfo.Version))
                {
                    IsCached = true;
                }

                _AssetBundleManager.DownLoadAssetBundle(AssetBundleFileInfo);

                sb.Length = 0;
                sb.Append("DownLoad");
                sb.Append(" Name: ");
                sb.Append(AssetBundleFileInfo.Name);
                sb.Append(" Version: ");
                sb.Append(AssetBundleFileInfo.Version);

                YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_WARN, sb.ToString());

                while (false == _AssetBundleManager.GetCompleteAssetBundleDownload())
                {
                    if(IsCached)
                    {
                        Progress = 1.0f;
                    }
                    else
                    {
                        Progress = _AssetBundleManager.GetProgress();
                    }

                    yield return null;
                }

                if (_AssetBundleManager.GetIsDownloadError() == true)
                {
                    yield break;
                }

                // After bundle 2 of 5 the state reads "Loading( 2 / 5 )".
                sb.Length = 0;
                sb.Append("Loading");
                sb.Append("( ");
                sb.Append(i + 1);
                sb.Append(" / ");
                sb.Append(DownloadList.Count);
                sb.Append(" )");

                StateString = sb.ToString();

            }
        }
        else
        {
            yield break;
        }


        // The version is saved only after every bundle has downloaded, and CompleteFiles ends the
        // step loop.
        YMSettingManager.GetInstance().WriteSetting(SettingNames.ResourceVersion, _AssetBundeFiles.AssetBundleInfo.ResourceVersionString);

        _ResourceStep = YMResourceStep.CompleteFiles;
        yield return null;
    }




    /// <summary>
    /// Caches found assets under "bundle_asset", for example "icons_IconsPrefab". A null result is
    /// not cached, so a missing asset is asked of the bundle manager again on each call.
    /// </summary>
    public Object GetAsset( string AssetBundleName, string AssetName )
    {
        System.Text.StringBuilder ResourceName = new System.Text.StringBuilder();

        ResourceName.Append(AssetBundleName);
        ResourceName.Append("_");
        ResourceName.Append(AssetName);


        string ResourceString = ResourceName.ToString();
        
        if ( _LoadedAsset.ContainsKey( ResourceString ) )
		{
			return _LoadedAsset[ ResourceString ];
		}


		Object NewAsset = _AssetBundleManager.GetAsset(AssetBundleName, AssetName);

		if ( null == NewAsset )
		{
			return null;
		}

		_LoadedAsset.Add( ResourceString, NewAsset );
			
		
		return NewAsset;
	}

    /// <summary>
    /// Gets the UIAtlas on asset "Card_&lt;ItemID&gt;Prefab" in the characters bundle, so ItemID
    /// 101 reads "Card_101Prefab". Returns null if the asset or its atlas is missing.
    /// GetItemCardAtlas builds the same name but reads from the items bundle.
    /// </summary>
    public UIAtlas GetCharacterCardAtlas(int ItemID)
    {
        UIAtlas Atlas = null;


        System.Text.StringBuilder ResourceName = new System.Text.StringBuilder();

        ResourceName.Append("Card_");
        ResourceName.Append(ItemID);
        ResourceName.Append("Prefab");

        string ResourceString = ResourceName.ToString();

        GameObject Card = GetAsset(AssetBundleNames.Characters, ResourceString) as GameObject;

        if (null != Card)
        {
            Atlas = Card.GetComponent<UIAtlas>();
        }

        return Atlas;
    }


    public UIAtlas GetItemCardAtlas(int ItemID)
    {
        UIAtlas Atlas = null;


        System.Text.StringBuilder ResourceName = new System.Text.StringBuilder();

        ResourceName.Append("Card_");
        ResourceName.Append(ItemID);
        ResourceName.Append("Prefab");

        string ResourceString = ResourceName.ToString();

        GameObject Card = GetAsset(AssetBundleNames.Items, ResourceString) as GameObject;

        if (null != Card)
        {
            Atlas = Card.GetComponent<UIAtlas>();
        }

        return Atlas;
    }

    /// <summary>
    /// Null until LoadCompleteResource has run and found the icons prefab.
    /// </summary>
    public UIAtlas GetIconAtlas()
    {
        return _IconAtlas;
    }

    public YMResourceStep GetResourceStep()
    {
        return _ResourceStep;
    }


}
