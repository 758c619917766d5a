/*
 * On start, puts the localized string for LocalizationID into the label, using this object's own
 * UILabel if none was assigned.
 */
using UnityEngine;

public class YMUILocalizationLabel : MonoBehaviour
{
	public int		LocalizationID;
	public UILabel	TextLabel;

	void Start()
	{
		if( TextLabel == null )
		{
			TextLabel	= GetComponent<UILabel>();
		}


		string Text = YMDataManager.GetInstance().GetString( LocalizationID, "UILocalizationLabel", YMLanguageType.Language );
		TextLabel.text = Text;
	}
}
