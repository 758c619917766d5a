// Stand-in for NGUI (UIToggle): a checkbox or tab. A click (OnClick) flips the value; a change of value runs
// the onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool m_IsActive;

	public bool value
	{
		get { return m_IsActive; }
		set { Set(value); }
	}

	public void Set(bool state)
	{
		if (m_IsActive == state)
			return;
		m_IsActive = state;
		EventDelegate.Execute(onChange);
	}

	protected virtual void OnClick()
	{
		if (enabled)
			value = !value;
	}
}
