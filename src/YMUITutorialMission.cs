/*
 * Sets and marks mission lines by their index in MissionLabels. Setting the text shows the label;
 * marking completion changes its color to MissionCompletionColor.
 */
using UnityEngine;

public class YMUITutorialMission : MonoBehaviour 
{
	public UILabel[] MissionLabels;
	public Color MissionCompletionColor;


	public void SetMissionText( int Index, string Mission )
	{
		// An index out of range or an empty slot makes the call do nothing, so callers need no
		// bounds check.
		if( Index < 0 || Index >= MissionLabels.Length )
		{
			return;
		}

		if( MissionLabels[Index] == null )
		{
			return;
		}



		MissionLabels[Index].gameObject.SetActive( true );
		MissionLabels[Index].text = Mission;
	}


	public void SetMissionCompletion( int Index )
	{
		if( Index < 0 || Index >= MissionLabels.Length )
		{
			return;
		}

		if( MissionLabels[Index] == null )
		{
			return;
		}


		// Only the color changes; the text and whether the label is shown stay as they were.
		MissionLabels[Index].color = MissionCompletionColor;
	}
}
