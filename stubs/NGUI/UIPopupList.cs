// Stand-in for NGUI (UIPopupList): a drop-down list of strings; choosing an item sets value and runs the
// onChange list with UIPopupList.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string m_Selected;

	public string value
	{
		get { return m_Selected; }
		set
		{
			if (m_Selected == value)
				return;
			m_Selected = value;
			UIPopupList old = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = old;
			}
		}
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}
}
