/*
 * Shows the Google Play logo object and loads NextSceneName once DelayTime counts down to zero.
 */
using System.Collections;
using YMDebugDLL;
using UnityEngine;
using UnityEngine.SceneManagement;

public class YMUIStoreLogo : MonoBehaviour
{
    public float DelayTime;
    public GameObject GooglePlayObjects;
    public GameObject OneStoreObjects;
    public string NextSceneName;

    bool IsEndAnimation;

    // Use this for initialization
    void Start()
    {
		YMSceneManager.InitializeSetting();

        GooglePlayObjects.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        DelayTime -= Time.deltaTime;

        // Nothing stops this check, so ChangeScene starts on every frame once DelayTime is at or
        // below zero.
        if (DelayTime <= 0.0f)
        {
			StartCoroutine(ChangeScene());
        }
    }

    IEnumerator ChangeScene()
    {
        YMDebug.Log(YMLogType.YMLT_TEST, "LoadLevel: " + NextSceneName);
        // The scene load is requested before the coroutine's first yield.
        SceneManager.LoadScene(NextSceneName);
        yield return null;
    }
}
