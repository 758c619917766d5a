// Stand-in for 2D Toolkit (tk2dBaseSprite, tk2dSprite): a sprite of a sprite collection, chosen by id, with a
// tint colour and a mesh scale (a negative x mirrors it). No mesh is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] Color m_Color = Color.white;
	[SerializeField] Vector3 m_Scale = Vector3.one;
	[SerializeField] int m_SpriteId = 0;

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	public Vector3 scale
	{
		get { return m_Scale; }
		set { m_Scale = value; }
	}

	public int spriteId
	{
		get { return m_SpriteId; }
		set { m_SpriteId = value; }
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
