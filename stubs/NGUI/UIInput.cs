// Stand-in for NGUI (UIInput): a text field. Its label shows the value, or the default text while the value
// is empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField] string m_Value = "";
	[SerializeField] string m_DefaultText = "";
	bool m_Selected;

	public string value
	{
		get { return m_Value; }
		set
		{
			m_Value = value ?? "";
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return m_DefaultText; }
		set
		{
			m_DefaultText = value ?? "";
			UpdateLabel();
		}
	}

	// Whether the field has the keyboard focus.
	public bool isSelected
	{
		get { return m_Selected; }
		set { m_Selected = value; }
	}

	void UpdateLabel()
	{
		if (label != null)
			label.text = string.IsNullOrEmpty(m_Value) ? m_DefaultText : m_Value;
	}
}
