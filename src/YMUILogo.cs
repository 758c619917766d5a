/*
 * Plays a logo fill and then loads the next scene. After StartDelayTime runs out, the sprite fills
 * from 0 to 1 over AnimationTime, and half a second after that NextSceneName is loaded.
 */
using System.Collections;
using YMDebugDLL;
using UnityEngine;

public class YMUILogo : MonoBehaviour
{
    public UISprite LogoSprite;
    public float StartDelayTime;
    public float AnimationTime;
    public string NextSceneName;

    float CurrentTime;


    bool IsEndAnimation;

	// Use this for initialization
	void Start () 
    {
        YMSceneManager.InitializeSetting();
        CurrentTime = AnimationTime;
	}

	// Update is called once per frame
	void Update () 
    {
        if(IsEndAnimation)
        {
            return;
        }

        StartDelayTime -= Time.deltaTime;

        if(StartDelayTime <= 0.0f)
        {
            CurrentTime -= Time.deltaTime;
            // Avoids dividing by zero. For example, AnimationTime 2 with CurrentTime 0.5 gives a
            // fill of 0.75.
            if (CurrentTime != 0.0f && AnimationTime != 0.0f)
            {
                LogoSprite.fillAmount = 1.0f - (CurrentTime / AnimationTime);
            }

            if (CurrentTime <= 0.0f)
            {
                // Set before the coroutine starts so the scene change is scheduled only once.
                IsEndAnimation = true;

                StartCoroutine(ChangeScene());
            }
        }
	}

    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(0.5f);

        YMDebug.Log(YMLogType.YMLT_TEST, "LoadLevel: " + NextSceneName);
        Application.LoadLevel(NextSceneName);
    }
}
