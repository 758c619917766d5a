// Stand-in for NGUI (UITexture): a widget that draws a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture m_Texture;

	public Texture mainTexture
	{
		get { return m_Texture; }
		set { m_Texture = value; }
	}
}
