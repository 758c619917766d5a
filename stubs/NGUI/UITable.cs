// Stand-in for NGUI (UITable): lays its active children out in rows of `columns` cells, each cell as large as
// the widget on the child.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	// Inspector layout: cells to a row (0: one row), and the gap around each cell.
	public int columns = 0;
	public Vector2 padding;

	// Columns are as wide as their widest cell and rows as tall as their tallest; children without a widget
	// take no room.
	public void Reposition()
	{
		List<Transform> list = ActiveChildren();

		int perRow = columns > 0 ? columns : System.Math.Max(1, list.Count);
		int rows = (list.Count + perRow - 1) / perRow;
		float[] colWidth = new float[perRow];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < list.Count; i++)
		{
			UIWidget w = list[i].GetComponent<UIWidget>();
			if (w == null)
				continue;
			colWidth[i % perRow] = System.Math.Max(colWidth[i % perRow], w.width);
			rowHeight[i / perRow] = System.Math.Max(rowHeight[i / perRow], w.height);
		}

		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < perRow && r * perRow + c < list.Count; c++)
			{
				Transform child = list[r * perRow + c];
				Vector3 pos = child.localPosition;
				pos.x = x + padding.x;
				pos.y = -(y + padding.y);
				child.localPosition = pos;
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
	}
}
