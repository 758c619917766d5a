/*
 * Downloads one asset bundle at a time through a SolveTecBundleLoader and keeps the loaded bundles
 * by name for asset lookup. Initialize must run first, because it creates the loader and wires
 * DownLoadComplete and DownLoadError as its callbacks. DownLoadAssetBundle resets the per-download
 * state. Callers then poll GetProgress, GetCompleteAssetBundleDownload and GetIsDownloadError
 * until a callback sets the flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class SolveTecBundle
{
	public AssetBundle AssetBundle;
}

public class SolveTecBundleManager
{
	const string SimulateAssetBundlesName 	= "SimulateAssetBundles";
	const string LoadXmlName 	= "LoadXml";

	List< SolveTecBundleFileInfo >  			AssetBundleFileList = new List< SolveTecBundleFileInfo >();

	/// <summary>
	/// Loaded bundles keyed by SolveTecBundleFileInfo.Name. Dictionary.Add throws if the same name
	/// completes twice with no UnloadAssetBundle call in between.
	/// </summary>
	Dictionary< string , SolveTecBundle >	_DownLoadAssetBundle = new Dictionary<string, SolveTecBundle>();

	private SolveTecBundleLoader 		_Loader;
	SolveTecBundleFileInfo 				_CurrentDownLoadAssetBundle;
	bool								_CompleteAssetBundleDownload;
	int									_DownloadErrorCount = 0;
	bool								_IsDownloadError;

	#region PUBLIC FUNCTION

	public bool Initialize() 
	{
		_Loader 					= SolveTecBundleLoader.Initialize();
		_Loader.DownLoadComplete 	= DownLoadComplete;
		_Loader.DownLoadError		= DownLoadError;
		
		return true;
	}

	public void Terminate()
	{

	}

	public void DownLoadAssetBundle( SolveTecBundleFileInfo AssetBundleFileInfo )
	{
		// Starting a download replaces the tracked file info and clears the retry counter and both
		// flags that the callbacks and polling getters share.
		_CurrentDownLoadAssetBundle = AssetBundleFileInfo;
		_CompleteAssetBundleDownload 	= false;
		_DownloadErrorCount 		= 0;
		_IsDownloadError  			= false;
		_Loader.Download( _CurrentDownLoadAssetBundle.Url , _CurrentDownLoadAssetBundle.Version , 0 );
	}

	public float GetProgress()
	{	
		return _Loader.Progress;
	}

	public void DownLoadError( WWW www )
	{
		YMDebug.Log( YMLogType.Track , "Download Error: " + www.error );
		YMDebug.Log( YMLogType.Track , "AssetBundle이면 FTP 사용시 바이너리로 보내야됨 ASCII사용 시 파일 깨짐" );
		
		// Errors one to three each call Redownload. The fourth sets the error flag and also marks
		// the download complete, so pollers stop waiting.
		_DownloadErrorCount ++;
		if( _DownloadErrorCount > 3 )
		{
			_IsDownloadError 		= true;
			_CompleteAssetBundleDownload = true;
		}
		else
		{
			_Loader.Redownload( 1 );
		}
	}

	public void DownLoadComplete( WWW www )
	{
		// Completion is flagged even when no bundle came back. In that case nothing is stored and
		// GetIsDownloadError stays false, so the failure shows only as a missing entry.
		_CompleteAssetBundleDownload = true;
		
		if( www.assetBundle == null ) 
		{
			YMDebug.Log( YMLogType.Track , "DownLoadComplete Error AssetBundle == null : " + _CurrentDownLoadAssetBundle.Name );
			return;
		}

		SolveTecBundle NewAssetBundle = new SolveTecBundle();
		NewAssetBundle.AssetBundle = www.assetBundle;
		_DownLoadAssetBundle.Add( _CurrentDownLoadAssetBundle.Name , NewAssetBundle );
	}
	
	public UnityEngine.Object GetAsset( string AssetBundleName , string AssetName )
	{
		// In simulation mode lookups go to GetEditorAsset, which returns null here, and stored
		// bundles are ignored.
		if( SimulateAssetBundleInEditor )
		{
			return GetEditorAsset( AssetBundleName , AssetName );
		}
		if( _DownLoadAssetBundle.ContainsKey( AssetBundleName ) )
		{
			return _DownLoadAssetBundle[AssetBundleName].AssetBundle.LoadAsset( AssetName );
		}
		return null;
	}

	public static UnityEngine.Object GetEditorAsset(string AssetBundleName, string AssetName) 
	{
		return null;
	}
	
	public void UnloadAssetBundle( string AssetBundleName )
	{
		if( _DownLoadAssetBundle.ContainsKey( AssetBundleName ) )
		{
			// Unload(false) frees the bundle but keeps assets already loaded from it. Removing the
			// entry afterwards lets the same name be downloaded and added again.
			_DownLoadAssetBundle[AssetBundleName].AssetBundle.Unload( false );
			_DownLoadAssetBundle[AssetBundleName].AssetBundle = null;
			_DownLoadAssetBundle.Remove( AssetBundleName );
		}
	}

	#endregion

	#region EXTENSION

	public static bool SimulateAssetBundleInEditor {
		get {
			// -1 means the flag was never read or set. The first read turns it into 0, so the
			// property reads false until it is set to true.
			if (m_SimulateAssetBundleInEditor == -1)
			{
				m_SimulateAssetBundleInEditor = 0;
			}
			return m_SimulateAssetBundleInEditor != 0;
		}
		set {
			int newValue = value ? 1 : 0;
			if (newValue != m_SimulateAssetBundleInEditor) {
				m_SimulateAssetBundleInEditor = newValue;
			}
		}
	}

	public static bool LoadXmlInEditor {
			get {
				// This uses the same -1/0/1 scheme as SimulateAssetBundleInEditor.
				if (m_LoadXmlInEditor == -1)
				{
					m_LoadXmlInEditor = 0;
				}
				return m_LoadXmlInEditor != 0;
			}
			set {
				int newValue = value ? 1 : 0;
				if (newValue != m_LoadXmlInEditor) {
					m_LoadXmlInEditor = newValue;
				}
			}
	}
	
	static int m_SimulateAssetBundleInEditor = -1;
	static int m_LoadXmlInEditor = -1;

	public bool GetCompleteAssetBundleDownload()
	{
		return _CompleteAssetBundleDownload;
	}
	
	public bool GetIsDownloadError()
	{
		return _IsDownloadError;
	}

	#endregion
}
