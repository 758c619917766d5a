// Stand-in for NGUI (AnimatedColor): a colour that an animation drives; each frame it is given to the widget
// on the same object.
using UnityEngine;

public class AnimatedColor : MonoBehaviour
{
	public Color color = Color.white;

	UIWidget m_Widget;

	void LateUpdate()
	{
		if (m_Widget == null)
			m_Widget = GetComponent<UIWidget>();
		if (m_Widget != null)
			m_Widget.color = color;
	}
}
