// Stand-in for NGUI (UIWidget): a drawn UI element with a colour and a size in pixels.
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField] Color m_Color = Color.white;
	[SerializeField] int m_Width = 100;
	[SerializeField] int m_Height = 100;

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	public float alpha
	{
		get { return m_Color.a; }
		set { m_Color.a = value; }
	}

	public int width
	{
		get { return m_Width; }
		set { m_Width = value; }
	}

	public int height
	{
		get { return m_Height; }
		set { m_Height = value; }
	}
}
