/*
 * Extends UITooltip so that a shown tooltip sits at an offset the caller gives.
 */
using UnityEngine;

public class YMUITooltip : UITooltip {

	
	private float _OffsetX;
	private float _OffsetY;
	
	protected override void SetText (string tooltipText)
	{
		// Null or empty text hides the tooltip: the hover object is cleared and mTarget drops from
		// 1 to 0.
		if (this.text != null && !string.IsNullOrEmpty(tooltipText))
		{
			mTarget = 1f;
			mHover = UICamera.hoveredObject;
			text.text = tooltipText;
			mPos.x = _OffsetX;
			mPos.y = _OffsetY;
		}
		else
		{
			mHover = null;
			mTarget = 0f;
		}
		
	}
	
	
	/// <summary>
	/// The offsets are stored on the current instance before Show, so SetText copies them into
	/// mPos; they persist for later plain Show calls, and if the instance isn't a YMUITooltip the
	/// text shows with no offsets.
	/// </summary>
	static public void ShowEx (string text, float OffsetX, float OffsetY)
	{
		YMUITooltip tooltip = UITooltip.mInstance as YMUITooltip;

		if (tooltip != null)
		{
			tooltip._OffsetX = OffsetX;
			tooltip._OffsetY = OffsetY;
		}

		Show(text);
	}	
}
