using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads each image URL once and keeps the resulting texture for reuse; callers poll
/// GetWWWTexture until it returns non-null.
/// </summary>
class YMWWWTexutreManager : MonoBehaviour
{
    static YMWWWTexutreManager instance;
    
    Dictionary<string, bool> _TexturesLoading = new Dictionary<string, bool>();
    Dictionary<string, Texture2D> _Textures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Reuses an existing manager found in the scene before creating one, so only one cache is
    /// normally in use.
    /// </summary>
    public static YMWWWTexutreManager GetInstance()
    {
        //시스템이 이미들어잇는가
        if (!instance)
        {
            //해당 타입이 시스템에 있는지 확인 있으면
            instance = FindObjectOfType(typeof(YMWWWTexutreManager)) as YMWWWTexutreManager;
            //확인 후 존재하지 않으면
            if (!instance)
            {
                //새로운 오브젝트를 생성해서 컴포넌트 부착
                GameObject container = new GameObject();
                container.name = "YMWWWTexutreManager";
                instance = container.AddComponent(typeof(YMWWWTexutreManager)) as YMWWWTexutreManager;
                // Kept across scene loads so cached textures survive scene changes.
                DontDestroyOnLoad(instance);
            }
        }

        return instance;
    }

    // 웹상에서 불러온 데이터를 사용가능하게끔 변환시키는 함수
    public Texture2D GetWWWTexture(string url)
    {
        if (url == null)
            return null;

        // A finished download is returned straight from the cache.
        if (_Textures.ContainsKey(url))
            return _Textures[url];

        // A URL already downloading returns null instead of starting a second download.
        if (_TexturesLoading.ContainsKey(url))
            return null;

        _TexturesLoading.Add(url, true);    // 웹의 주소  ,  해쉬테이블의값
        StartCoroutine(DownloadTexture(url));  // 웹의 주소를 받아오는 함수
        return null;
    }

    // 받아와서 코루틴으로 불러들인 데이터를 담을 통로
    void SetWWWTexture(string url, Texture2D Tex)
    {
        if (_TexturesLoading.ContainsKey(url))
            _TexturesLoading.Remove(url);

        if (_Textures.ContainsKey(url))
            return;

        _Textures.Add(url, Tex);
    }

    // 웹에서 다운받기전에 기다림
    IEnumerator DownloadTexture(string url)
    {
        WWW www = new WWW(url); // 서버에 있는 주소를 가져옴
        yield return www;   // 다운받을 때까지 기다림

        // If the download fails or yields no texture, the loading mark is cleared so a later
        // call for the URL starts a new download.
        if (!string.IsNullOrEmpty(www.error))
        {
            _TexturesLoading.Remove(url);
            yield break;
        }

        Texture2D mTex = www.texture;

        if (mTex != null)
        {
            SetWWWTexture(url, mTex);   // 가져온 주소가 null이 아니라면 데이터를 변환해줌
        }
        else
        {
            _TexturesLoading.Remove(url);
        }
    }

    public void captureScreenToImage(string fileNameWithPath)
    {
        // The camera is always null here, so this method always returns before rendering.
        Camera captureCamera = null;

        // 해당 Camera가 없음면 return
        if (captureCamera == null)
            return;

        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        captureCamera.targetTexture = rt;
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        captureCamera.Render();
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0,0);
        captureCamera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        byte[] bytes = screenShot.EncodeToPNG();
        System.IO.File.WriteAllBytes(fileNameWithPath, bytes);
    }
}
