// Stand-in for NGUI (UIProgressBar, UIScrollBar): a 0..1 value; a change of value runs onChange with
// UIProgressBar.current set to the bar.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float m_Value = 1f;

	public float value
	{
		get { return m_Value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (m_Value == v)
				return;
			m_Value = v;
			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}
}

public class UIScrollBar : UIProgressBar
{
	[SerializeField] float m_BarSize = 1f;

	// The part of the track the thumb covers, 0..1.
	public float barSize
	{
		get { return m_BarSize; }
		set { m_BarSize = Mathf.Clamp01(value); }
	}
}
