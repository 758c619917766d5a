// Stand-in for NGUI (UIToggle): a checkbox or tab. A click (OnClick) flips the value; a change of value runs
// the onChange list. Toggles of one group (not 0) are radio buttons: one turned on turns the others off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int group;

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
		if (state && group != 0)
		{
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				foreach (UIToggle other in go.GetComponents<UIToggle>())
				{
					if (other != this && other.group == group && go.activeInHierarchy)
						other.Set(false);
				}
			}
		}
		m_IsActive = state;
		EventDelegate.Execute(onChange);
	}

	protected virtual void OnClick()
	{
		if (enabled)
			value = !value;
	}
}
