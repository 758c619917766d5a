// Stand-in for NGUI (UIRect): the base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// Anchors tie a rect's edges to other rects; this stand-in keeps no anchors (widgets stay where they are
	// put), so there is nothing to re-resolve.
	public void ResetAnchors()
	{
	}
}
