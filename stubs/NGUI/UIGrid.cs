// Stand-in for NGUI (UIGrid): lays its active children out in cells of a fixed size, in child order or in
// the order onCustomSort gives.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	// Inspector layout: cells run along the arrangement, maxPerLine to a line (0: one line).
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	public Comparison<Transform> onCustomSort;

	// Places the active children left to right and top to bottom (Horizontal), or top to bottom and left to
	// right (Vertical), starting at the grid's origin.
	public void Reposition()
	{
		List<Transform> list = ActiveChildren();
		if (onCustomSort != null)
			list.Sort(onCustomSort);

		int x = 0, y = 0;
		foreach (Transform child in list)
		{
			Vector3 pos = child.localPosition;
			pos.x = x * cellWidth;
			pos.y = -y * cellHeight;
			child.localPosition = pos;

			if (arrangement == Arrangement.Horizontal)
			{
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					++y;
				}
			}
			else
			{
				if (++y >= maxPerLine && maxPerLine > 0)
				{
					y = 0;
					++x;
				}
			}
		}
	}
}
