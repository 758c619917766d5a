/*
 * Shows the local user's selected achievement as a text label plus a shadow copy, checking every
 * frame but acting only when the selected ID changes. An ID of zero or less hides both labels.
 * Otherwise the achievement table supplies a colour and a localization ID, and the resolved string
 * is written to both labels.
 */
using UnityEngine;
using YMDebugDLL;
using Shared;

/*
 * 내 업적 보여주기
 * 
 */
public class YMUIPlayerAchivement : MonoBehaviour 
{
	public TextMesh			TextObject;
	public TextMesh			ShadowTextObject;

	/// <summary>
	/// Starts at 0, so an initial selection of 0 returns early and leaves both labels as they were
	/// set up in the scene.
	/// </summary>
	int BeforeSelectAchivementID = 0;

	void Update()
	{
        YMUserInfo User = YMUserDataManager.GetInstance().UserInfo;
		if( BeforeSelectAchivementID == User.SelectAchivementID )
			return;

		BeforeSelectAchivementID = User.SelectAchivementID;
		if( 0 >= BeforeSelectAchivementID )
		{
			TextObject.gameObject.SetActive( false );
			ShadowTextObject.gameObject.SetActive( false );
		}
		else
		{
			TextObject.gameObject.SetActive( true );
			ShadowTextObject.gameObject.SetActive( true );

			YMAchievementsTable achivementTable = YMDataManager.GetInstance().GetData( YMDataTable.YMDT_ACHIEVEMENTS ) as YMAchievementsTable;
            if (achivementTable == null)
                return;

			// The new ID is recorded before these early returns, so a missing table or row is not
			// retried until the selection changes again.
			if( false == achivementTable.TableData.ContainsKey( BeforeSelectAchivementID ) )
				return;

			YMAchievementsTable.YMAchievementTableData achivementData = achivementTable.TableData[BeforeSelectAchivementID];
            string achivementText = YMDataManager.GetInstance().GetString(achivementData.LocalizationTableID, "YMUIPlayerAchivement", YMLanguageType.Language);
			TextObject.color = NGUIText.ParseColor24( achivementData.Color, 0 );
			TextObject.text = achivementText;
			ShadowTextObject.text = achivementText;
		}
   }
}
