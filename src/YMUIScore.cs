/*
 * Shows the local player's weekly and total score, each adding the player's in-game AddScore to
 * the stored user score. When the user data raises its weekly-reset flag, the flag is cleared and
 * a coroutine swaps the score display for a reset message for five seconds. Label updates are
 * suspended during that time.
 */
using UnityEngine;
using System.Collections;

public class YMUIScore : MonoBehaviour
{
	public UILabel		ScoreNameLabel;

	public YMUINumberAnimation ScoreLabel;
	public YMUINumberAnimation TotalScoreLabel;

	public UILabel ResetScoreTextLabel;
	public GameObject ScoreObjects;

	bool ResertWeekScoreMessage = false;

	void Start()
	{
		ScoreNameLabel.text = "SCORE: ";

		ScoreLabel.SetNumber(0);
		TotalScoreLabel.SetNumber(0);
	}

	void Update()
	{
		YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		if (null == localPlayer)
			return;

		Shared.YMPlayerInfo playerInfo = localPlayer.GetPlayerInfo();
		if (playerInfo == null)
			return;

        if (YMUserDataManager.GetInstance().IsResertWeekScore)//주간스코어 리셋 체크
        {
            YMUserDataManager.GetInstance().IsResertWeekScore = false; //false로 바꾸지 않으면 계속 띄움.
            ResertWeekScoreMessage = true;
            StartCoroutine( ResertScore() );
        }

		if( ResertWeekScoreMessage )
			return;		

		// Example: a weekly score of 1,200 plus AddScore 300 passes 1,500 to the label.
		long weekScore = (long)YMUserDataManager.GetInstance().UserInfo.WeekScore;
		long totalScore = (long)YMUserDataManager.GetInstance().UserInfo.Score;

		if( null != ScoreLabel )
			ScoreLabel.SetNumber(weekScore + (long)playerInfo.AddScore);

		if( null != TotalScoreLabel )
			TotalScoreLabel.SetNumber(totalScore + (long)playerInfo.AddScore);
	}

	IEnumerator ResertScore()
	{
		ResetScoreTextLabel.gameObject.SetActive( true );
		ScoreObjects.gameObject.SetActive( false );
		// ResertWeekScoreMessage is cleared only after the wait, so Update resumes label updates
		// from then on.
		yield return new WaitForSeconds( 5.0f );
		ResetScoreTextLabel.gameObject.SetActive( false );
		ScoreObjects.gameObject.SetActive( true );
		ResertWeekScoreMessage = false;
	}
}
