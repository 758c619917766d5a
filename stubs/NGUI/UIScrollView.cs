// Stand-in for NGUI (UIScrollView): moves its panel's content; ResetPosition scrolls back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	UIPanel m_Panel;
	bool m_StartKept;
	Vector3 m_StartPosition;
	Vector2 m_StartClipOffset;

	// The panel on the same object (added when missing, as the scroll view requires one).
	public UIPanel panel
	{
		get
		{
			if (m_Panel == null)
			{
				m_Panel = GetComponent<UIPanel>();
				if (m_Panel == null)
					m_Panel = gameObject.AddComponent<UIPanel>();
			}
			return m_Panel;
		}
	}

	void Start()
	{
		KeepStart();
	}

	void KeepStart()
	{
		if (m_StartKept)
			return;
		m_StartKept = true;
		m_StartPosition = transform.localPosition;
		m_StartClipOffset = panel.clipOffset;
	}

	// Puts the content back where it started: scrolling moves the panel and shifts its clip offset the
	// opposite way, so both return.
	public void ResetPosition()
	{
		KeepStart();
		transform.localPosition = m_StartPosition;
		panel.clipOffset = m_StartClipOffset;
	}
}
