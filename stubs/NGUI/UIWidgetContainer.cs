// Stand-in for NGUI (UIWidgetContainer, UIButtonColor): the bases of NGUI's controls.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
	// The active children in their order, which the layouts (UIGrid, UITable) place.
	protected List<Transform> ActiveChildren()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf)
				list.Add(child);
		}
		return list;
	}
}

public class UIButtonColor : UIWidgetContainer
{
}
