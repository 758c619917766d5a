// Stand-in for NGUI (UICamera): the UI's event camera. Its statics tell the game about the pointer: the
// host's input sets currentTouch, currentTouchID and hoveredObject; currentCamera is the UI camera events
// come through.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// A pointer (mouse or finger): where it is and the object it went down on.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject pressed;
	}

	public static Camera currentCamera;
	public static int currentTouchID = -100;
	public static GameObject hoveredObject;
	public static MouseOrTouch currentTouch;

	static readonly List<UICamera> s_List = new List<UICamera>();

	// The camera of the first enabled UICamera.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in s_List)
			{
				if (uc != null)
					return uc.GetComponent<Camera>();
			}
			return null;
		}
	}

	// Whether the pointer is on a UI object (one under a UIRoot).
	public static bool isOverUI
	{
		get
		{
			GameObject go = currentTouch != null ? currentTouch.pressed : hoveredObject;
			return go != null && NGUITools.FindInParents<UIRoot>(go) != null;
		}
	}

	void OnEnable()
	{
		s_List.Add(this);
		if (currentCamera == null)
			currentCamera = GetComponent<Camera>();
	}

	void OnDisable()
	{
		s_List.Remove(this);
		if (currentCamera != null && currentCamera == GetComponent<Camera>())
			currentCamera = mainCamera;
	}
}
