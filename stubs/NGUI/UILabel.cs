// Stand-in for NGUI (UILabel): a text widget. No font is drawn; the text, font size and line spacing are kept
// so that the text's printed height can be worked out.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string m_Text = "";
	[SerializeField] int m_FontSize = 16;
	[SerializeField] int m_SpacingY = 0;
	[SerializeField] int m_MaxLineCount = 0;

	public string text
	{
		get { return m_Text; }
		set { m_Text = value ?? ""; }
	}

	public int fontSize
	{
		get { return m_FontSize; }
		set { m_FontSize = value; }
	}

	// Lines allowed, 0 for no limit.
	public int maxLineCount
	{
		get { return m_MaxLineCount; }
		set { m_MaxLineCount = value; }
	}

	public float effectiveSpacingY
	{
		get { return m_SpacingY; }
	}

	// Lays out the text now: the height becomes that of its printed lines (markup removed, at most
	// maxLineCount lines).
	public void UpdateNGUIText()
	{
		string printed = NGUIText.StripSymbols(m_Text);
		int lines = printed.Split('\n').Length;
		if (m_MaxLineCount > 0 && lines > m_MaxLineCount)
			lines = m_MaxLineCount;
		height = Mathf.RoundToInt(lines * m_FontSize + (lines - 1) * effectiveSpacingY);
	}
}
