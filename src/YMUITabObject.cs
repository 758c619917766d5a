/*
 * Each frame, puts the tab's label at the local origin, moved down 4 units while the toggle is on.
 */
using UnityEngine;

public class YMUITabObject : MonoBehaviour 
{
	public int			TabIndex;
	public UILabel		TabNameLabel;
	public UIToggle		TabToggle;


	public void Update()
	{
		Vector3 Offset	= Vector3.zero;

		// The offset is rebuilt from zero each frame, so the label moves back up when the toggle
		// turns off.
		if( TabToggle.value == true )
		{
			Offset.y	-= 4;
		}

		TabNameLabel.transform.localPosition		= Offset;
	}
}
