using UnityEngine;

/**
 * 글로벌 UI.
 */ 
public class YMUIEmergencyAlarm : MonoBehaviour {
	public GameObject			AlarmPanel;
	public UISprite				AlarmSprite;

	private int					_LastWidth	= 0;
	private int					_LastHeight	= 0;

	private float				_MaxHeight	= 900.0f;

	// Update is called once per frame
	void Update () {

		// Resizing runs only when the screen size changes, not every frame.
		if (_LastWidth != Screen.width ||
			_LastHeight != Screen.height) {
			if (AlarmSprite != null) {
				AlarmSprite.width		 = Screen.width;
				AlarmSprite.height		 = Screen.height;

				// 모바일 최소 해상도 고정.
				if (Screen.height < _MaxHeight) {
					AlarmSprite.height = (int)_MaxHeight;
					float Percent	  = ((float)_MaxHeight / (float)Screen.height);
					AlarmSprite.width  = (int)(AlarmSprite.width * Percent) + 6; //6 is in mobile outer space (Android)
				}
				else if (Screen.height < 800) {
					AlarmSprite.height = 800;
					float Percent	  = ((float)800 / (float)Screen.height);
					AlarmSprite.width  = (int)(AlarmSprite.width * Percent) + 6; //6 is in mobile outer space (Android)
				}



				_LastWidth				 = Screen.width;
				_LastHeight				 = Screen.height;
			}
		}


		YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
		if (Player == null)
		{
			return;
		}

		Shared.YMPlayerInfo PlayerInfo = Player.GetPlayerInfo();

		if (PlayerInfo == null)
		{
			return;
		}

		// O2 0이면 렌더링 안하도록.
		if (PlayerInfo.MaxO2 <= 0)
		{
			return;
		}

		if (AlarmPanel != null)
		{
			float MaxStamina	 = 0.0f;

			/* O2가 음수인경우?
			 * 무적 아이템에서 MapWork에 의해 O2가 낮아져 -가 나오는 경우.
			 * 실제 O2퍼센트 계산에 음수가 표시가 되지 않으므로, 음수인경우 0으로 감소 처리.
			 */
			if (PlayerInfo.O2 > 0)
			{
				MaxStamina		 = (float)PlayerInfo.O2 / PlayerInfo.MaxO2;
			}

			if (MaxStamina < 0.0f)
			{
				MaxStamina		 = 0.0f;
			}

			// Alarm shows below 20% oxygen, including when O2 is zero or negative.
			if (MaxStamina < 0.2f)
			{
				AlarmPanel.SetActive(true);
			}
			else
			{
				AlarmPanel.SetActive(false);
			}
		}
	}
}
