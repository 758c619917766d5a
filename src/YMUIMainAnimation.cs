/*
 * Slides the main UI in and out and drives its ping-pong tweens. PlayMainUI(false) sets IsPaly,
 * plays the tweens forward and slides the object to zero. PlayMainUI(true) clears IsPaly, reverses
 * the tweens and slides the object to SlidEndPos. SlideEndEvent and EndWidgetAnimaion act only
 * while IsPaly is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMUIMainAnimation : MonoBehaviour {
public List<UIWidget>		AnimationWidget;
public List< TweenPosition> PingPongTweenPosList	 = new List<TweenPosition>();		////< 위치 이동 트윈.
public GameObject			SlideAniObject;
public float				SlidTime				 = 1.0f;							////< 슬라이드 시간.
public Vector3				SlidStartPos;																	////< 슬라이드 시작 위치.
public Vector3				SlidEndPos;

public bool					IsPaly					 = false;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < PingPongTweenPosList.Count; i++) {
			PingPongTweenPosList[i].PlayReverse();
		}

		// Start begins with the tweens reversed and the slide heading to SlidStartPos, with
		// SlideEndEvent as its finish callback.
		TweenPosition Tween		 = TweenPosition.Begin(SlideAniObject, SlidTime, SlidStartPos);
		Tween.SetOnFinished(SlideEndEvent);
	}

	public void PlayMainUI(bool Revers)
	{
		if (Revers == true) {
			IsPaly				 = false;
			for (int i = 0; i < PingPongTweenPosList.Count; i++) {
				PingPongTweenPosList[i].PlayReverse();
			}

			if (SlideAniObject != null) {
				TweenPosition.Begin(SlideAniObject, SlidTime, SlidEndPos);
			}
		}
		else {
			IsPaly				 = true;

			for (int i = 0; i < PingPongTweenPosList.Count; i++) {
				PingPongTweenPosList[i].PlayForward();
			}

			if (SlideAniObject != null) {
				TweenPosition.Begin(SlideAniObject, SlidTime, Vector3.zero);
			}
		}
	}

	public void SlideEndEvent() {
		if (IsPaly == false) {
			SlideAniObject.transform.localPosition = SlidStartPos;
		}
	}

	public void EndWidgetAnimaion() {
		if (IsPaly == true) {
			return;
		}

		YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		if (LocalPlayer == null)
		{
			return;
		}

		YMController Controller = LocalPlayer.GetController();
		if (Controller == null)
		{
			return;
		}

		YMJoystickController JoyController = Controller as YMJoystickController;

		if (JoyController == null)
		{
			return;
		}

		// Only a joystick controller gets its symmetry check, with false, before the widget
		// anchors are reset.
		JoyController.CheckSymmetryController(false);

		// 대칭 키들 Anchor Reset
		for (int i = 0; i < AnimationWidget.Count; i++) {
			AnimationWidget[i].ResetAnchors();
		}
	}
}
