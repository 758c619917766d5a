/*
 * Moves a UI sprite from a start point to the in-game money sprite with a TweenPosition and
 * reports when it ends. Start makes the money sprite's position the tween target. StartAnimation
 * converts a world point into UI space, StartAnimationUI takes a UI position directly, and
 * FinishAnimation resets, hides and calls AnimationEndCallBack.
 */
using UnityEngine;

public class YMUICoinAnimation : MonoBehaviour 
{
	public TweenPosition					TweenPos;
	public EventDelegate.Callback 	AnimationEndCallBack;

	tk2dCamera   _TargetCamera;

	void Start()
	{
		YMGameScene GameScene	 = YMSceneManager.GetInstance().GetCurrentScene() as YMGameScene;
		if( GameScene != null && GameScene.UIGameScene != null )
		{
			Vector3 StartPos	= GameScene.UIGameScene.InGameMoneySprite.transform.position;
			
			gameObject.transform.position  = StartPos;
			// This object is moved onto the money sprite first, so the tween target can be read as
			// a localPosition, the space the tween works in.
			TweenPos.to = gameObject.transform.localPosition;
		}
	}

	public void StartAnimation( Vector3 StartPos )
	{
		if( _TargetCamera == null )
			_TargetCamera = FindObjectOfType( typeof(tk2dCamera) ) as tk2dCamera;

		if( _TargetCamera == null )
			return;

		if( _TargetCamera.ScreenCamera == null )
			return;

		// The world point is projected to the screen through the tk2d camera, its z is cleared,
		// then it is mapped back to world space through the current UI camera.
		Vector3 newPos = _TargetCamera.ScreenCamera.WorldToScreenPoint( StartPos );
		newPos.z = 0.0f;
		Vector3 WorldPos = UICamera.currentCamera.ScreenToWorldPoint( newPos );
		
		gameObject.transform.position  = WorldPos;

		newPos.z = 0.0f;
		TweenPos.from = gameObject.transform.localPosition;
		TweenPos.PlayForward();
		gameObject.SetActive( true );
	}

	public void StartAnimationUI( Vector3 UIStartPos )
	{
		gameObject.transform.position  = UIStartPos;
		
		TweenPos.from = gameObject.transform.localPosition;
		TweenPos.PlayForward();
		gameObject.SetActive( true );
	}

	public void FinishAnimation()
	{
		// The tween is reset before hiding so the next start plays from the beginning.
		TweenPos.ResetToBeginning();
		gameObject.SetActive( false );
		if( AnimationEndCallBack != null )
		{
			AnimationEndCallBack();
		}
		
	}
}
