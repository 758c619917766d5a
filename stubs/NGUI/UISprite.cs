// Stand-in for NGUI (UIBasicSprite, UISprite): a sprite widget drawn from a named sprite of an atlas,
// optionally filled in part (fillAmount, used for gauges).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] float m_FillAmount = 1f;

	public float fillAmount
	{
		get { return m_FillAmount; }
		set { m_FillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas m_Atlas;
	[SerializeField] string m_SpriteName = "";

	public UIAtlas atlas
	{
		get { return m_Atlas; }
		set { m_Atlas = value; }
	}

	public string spriteName
	{
		get { return m_SpriteName; }
		set { m_SpriteName = value; }
	}

	// Sizes the widget to its sprite's pixel size, when the atlas knows the sprite.
	public void MakePixelPerfect()
	{
		UISpriteData sprite = m_Atlas != null ? m_Atlas.GetSprite(m_SpriteName) : null;
		if (sprite == null)
			return;
		width = sprite.width;
		height = sprite.height;
	}
}
