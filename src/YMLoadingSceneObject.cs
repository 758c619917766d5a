/*
 * Drives the loading screen. On Start it takes the current scene from the scene manager and, if
 * that scene is a YMLoadingScene, calls LoadingStart and runs a coroutine that loads the named
 * level asynchronously. Each frame it writes the rounded load percentage to PercentLabel.
 * Separately, Update swaps CharacterSprite between two frames every 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class YMLoadingSceneObject : MonoBehaviour {

    public	UILabel PercentLabel;
	public	UISprite	CharacterSprite;

	bool IsLoadGame = false;
	bool HelperComment = false;
	
	float _AnimationTime = 0f;
	int _AnimationIndex = 0;
	
	
	private AsyncOperation _async;
	
	public IEnumerator StartLoad(string strSceneName)
	{
		if(HelperComment)
		{
			HelperComment = false;
		}
        _async = Application.LoadLevelAsync (strSceneName);
		
		
		while(!_async.isDone)
		{
			float progCent = _async.progress * 100f;
			
			// Example: a progress of 0.456 becomes 45.6, which rounds to 46 and shows as "46".
			int roundVal = Mathf.RoundToInt(progCent);
			
			PercentLabel.text = roundVal.ToString();
				yield return true;
		}
	}
	
	// Use this for initialization
	void Start () {
	
		YMLoadingScene loadingScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoadingScene;
		
		if(loadingScene != null)
		{
			loadingScene.LoadingStart();
			
			StartCoroutine(StartLoad(loadingScene.GetLoadingSceneName()));
		}
	}
	
	void Update()
	{
		UpdateAnimation();
	}
	
	private void UpdateAnimation()
	{
		_AnimationTime += Time.deltaTime;
		if(_AnimationTime >= 0.3f)
		{
			_AnimationIndex++;
			if(_AnimationIndex > 1)
			{
				_AnimationIndex = 0;
			}	
			_AnimationTime = 0f;
			
			// The index alternates 1, 0, 1, …, so the sprite name alternates between
			// "LoadingAni_02" and "LoadingAni_01".
			CharacterSprite.spriteName = "LoadingAni_0"+(_AnimationIndex+1).ToString();
		}
	}
}
