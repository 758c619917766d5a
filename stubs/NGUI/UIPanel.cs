// Stand-in for NGUI (UIPanel): the root of a group of widgets, with a draw depth, a sorting order and a clip
// offset that scroll views move.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] int m_Depth;
	[SerializeField] int m_SortingOrder;
	Vector2 m_ClipOffset;

	public int depth
	{
		get { return m_Depth; }
		set { m_Depth = value; }
	}

	public int sortingOrder
	{
		get { return m_SortingOrder; }
		set { m_SortingOrder = value; }
	}

	public Vector2 clipOffset
	{
		get { return m_ClipOffset; }
		set { m_ClipOffset = value; }
	}
}
