// Stand-in for 2D Toolkit (tk2dCamera): the game world's camera; ScreenCamera is the Unity camera it renders
// through (the one on the same object).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	Camera m_Camera;

	public Camera ScreenCamera
	{
		get
		{
			if (m_Camera == null)
			{
				m_Camera = GetComponent<Camera>();
				if (m_Camera == null)
					m_Camera = gameObject.AddComponent<Camera>();
			}
			return m_Camera;
		}
	}
}
