// Stand-in for NGUI (UIButton, UIImageButton): a clickable button. A click (OnClick, sent by the input)
// runs the onClick list while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] bool m_IsEnabled = true;

	// A disabled button ignores clicks (and is drawn greyed).
	public bool isEnabled
	{
		get { return enabled && m_IsEnabled; }
		set { m_IsEnabled = value; }
	}

	protected virtual void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIImageButton : MonoBehaviour
{
}
