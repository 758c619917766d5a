/*
 * Downloads one asset bundle at a time through Unity's cache on a GameObject that persists across
 * scenes. Download stores the URL and version and starts a coroutine, which waits any delay and
 * Caching.ready before creating the WWW request. Update then polls that request every frame,
 * publishes Progress, calls the error or completion delegate and disposes the request.
 */
using System.Collections;
using UnityEngine;

public class SolveTecBundleLoader : MonoBehaviour
{
    public delegate void DelegateMethod(WWW www);
    public float Progress { get; private set; }
    private string _BundleURL;
    private int _Version;
    private float       _StartDelayTime;
    private bool        _IsUsing;
    private WWW         _www;
    public DelegateMethod DownLoadComplete = null;
    public DelegateMethod DownLoadError = null;

    public static SolveTecBundleLoader Initialize()
    {
        GameObject obj = new GameObject("SolveTecBundleLoader");
        DontDestroyOnLoad(obj);

        SolveTecBundleLoader co = obj.AddComponent<SolveTecBundleLoader>();
        return co;
    }

    void Start()
    {

    }

    public void Download(string InBundleURL, int InVersion, float StartDelayTime = 0.0f)
    {
        _BundleURL = InBundleURL;
        _Version = InVersion;
        _StartDelayTime = StartDelayTime;
        this.Progress = 0.0f;
        StartCoroutine(DownloadAndCache());
    }

    /// <summary>
    /// Reuses the URL and version stored by the last Download, so Download must have been called
    /// first.
    /// </summary>
    public void Redownload(float StartDelayTime = 0.0f)
    {
        _StartDelayTime = StartDelayTime;
        this.Progress = 0.0f;
        StartCoroutine(DownloadAndCache());
    }

    private IEnumerator DownloadAndCache()
    {
        if(_StartDelayTime > 0.0f)
        {
            yield return new WaitForSeconds(_StartDelayTime);
        }

        while (!Caching.ready)
            yield return null;
        _IsUsing = true;
        // LoadFromCacheOrDownload reuses a cached bundle stored under the same version number and
        // downloads it otherwise.
        _www = WWW.LoadFromCacheOrDownload(_BundleURL, _Version);
    }

    void Update()
    {
        if(!_IsUsing) return;
        if(_www == null) return;

        Progress = _www.progress;
        // The error check comes before isDone. After an error _IsUsing stays true but _www is
        // null, so Update does nothing until Redownload creates a new request.
        if (_www.error != null && DownLoadError != null)
        {
            DownLoadError.Invoke(_www);
            _www.Dispose();
            _www = null;
        }
        else if(_www.isDone)
        {
            // The WWW is disposed right after the callback, so a handler must finish using it
            // inside the call.
            DownLoadComplete.Invoke(_www);
            _www.Dispose();
            _www = null;
            _IsUsing = false;
        }
    }
}
