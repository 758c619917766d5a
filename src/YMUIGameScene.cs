using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class YMUIGameEntity
{
public YMGameEntityType		EntityType;
public GameObject			Object;
}


/**
 * 게임 씬 담당.
 */ 
public class YMUIGameScene : MonoBehaviour {
	/// <summary>
	/// Wraps LastUseReceiveItemCount back to 0 once it reaches this value.
	/// </summary>
	private const int			MaxReceiveItemCount		 = 8;	// 아래 ReceiveItem에서 관련 긴 코드를 간략하게 하기위한 상수.

	private bool				_FirstUpdate			 = true;
	public static GameObject	UIRoot;
	public static GameObject	UITopRoot;

	public UITexture			MinimapTexture;				////< 미니맵 텍스쳐.	

	public YMUIPlayerUIButton	UIPlayerUIButton;

	public YMUINumberAnimation	UIMoneyAni;				////< 인게임 돈.
	public UISprite				InGameMoneySprite;

	public List<YMUIGameEntity>	GameEntitys;			////< 설치물 관련 object.

	bool						IsAlarm				 = true;
	int							LastUseReceiveItemCount;
	// Use this for initialization
	void Start () {
		YMGlobalFunc.ResetResolution();

		_FirstUpdate		 = true;
		YMGlobalUI.GetInstance().StopBGMPalyGame();

		YMFadeManager.GetInstance().FadeIn(1.0f);
		YMPauseManager.GetInstance().VisiblePauseObject(false);

		// 팝업들의 ROOT 검색.
		UIRoot				= GameObject.Find(YMUIPopup.PopupRootName);
		UITopRoot			= GameObject.Find(YMUIPopup.PopupTopRootName);
	}

	void Update()
	{
		YMGlobalFunc.UpdateResolution();

		// Skips everything during a scene transition, when either the current or next scene is not
		// the game.
		if (YMSceneManager.GetInstance().GetCurrentSceneID() != Shared.YMScenes.YMS_GAME ||
			YMSceneManager.GetInstance().GetNextSceneID() != Shared.YMScenes.YMS_GAME) {
			return;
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

		// 최초 실행.
		if (_FirstUpdate) {
			_FirstUpdate		 			 = false;
			FirstUpdate();

			// 최초 캡쳐 명령.
			YMUserDataManager.GetInstance().InitializeSetting();
			Player.PlayBGM(YMGlobalUI.GetInstance().BGMSound);
		}


		// 산소 알림.
		if (PlayerInfo.O2 > 20 &&
			IsAlarm == false) {
			IsAlarm = true;
		}

		if (PlayerInfo.O2 > 0 &&
			PlayerInfo.O2 <= 20 &&
			IsAlarm == true) {
			IsAlarm = false;
			Player.PlaySound(YMGlobalUI.GetInstance().SoundAlarm, 1.0f);
		}

		// Shown money includes coins gained but not yet saved.
		int NewMoney = (int)YMUserDataManager.GetInstance().UserInfo.Money + YMSaveItemManager.GetInstance().UINewMoney;
		UIMoneyAni.SetNumber(NewMoney);

		// GameOver처리.
		CheckGameOverPopup();

	}

	/**
	 * 최초 업데이트.
	 */ 
	void FirstUpdate () {
		YMMapTable.MapTableData MapData = YMMapManager.GetInstance().CurrentMapTableData;

		// 튜토리얼용 맵이 아니면 툴팁창 보여줌.
		if (!MapData.IsTutorial &&
			YMSettingManager.GetInstance().IsDontShowTooltip == false) {
			YMUITooltipPopupInfo TooltipInfo = new YMUITooltipPopupInfo();
			YMUIPopupManager.GetInstance().Popup(TooltipInfo);
		}

		// 설치물에 있는 것 켜줌.
		for (int i = 0;
			 i < GameEntitys.Count;
			 ++i) {
			if (YMMapManager.GetInstance().GameEntity.ContainsKey(GameEntitys[i].EntityType) &&
				GameEntitys[i].Object != null) {
				GameEntitys[i].Object.SetActive(true);
			}
		}
			 
	}
	
	/**
	 * 팝업 체크.
	 */ 
	void CheckGameOverPopup() { 
		YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
		if (Player == null)
		{
			return;
		}

		// Each check below blocks the popup; it is retried every frame until all pass.
		if (Player.IsDie() == false)
		{
			return;
		}

		// 저장 중이면 팝업 보여주지 않도록.
		if (YMSaveManager.GetInstance().IsSaving == true)
		{
			return;
		}

		// 최초 부활을 했거나, 부활 진행 중이면 보여주지 않도록..
		if (YMUserDataManager.GetInstance().IsResurrect == true)
		{
			return;
		}

		// 팝업이 이미 활성화 된 상태면, 무시.
		YMUIPopup ActivePopup = YMUIPopupManager.GetInstance().GetTopPopup();
		if (ActivePopup != null) {
			return;
		}

		YMUIGameOverPopupInfo PopupInfo = new YMUIGameOverPopupInfo();
		YMUIPopupManager.GetInstance().Popup(PopupInfo);

	}

	// 아이템 얻음.
	public void ReceiveItem(YMPacket.YMGSReceiveItem GSReceiveItem)
	{
		if (LastUseReceiveItemCount >= MaxReceiveItemCount) {
			LastUseReceiveItemCount		 = 0;
		}
	}

	void ExitMessageBox(GameObject obj) {
		ExitButtonDown(null);
	}

	void ExitButtonDown(tk2dButton source) {

		YMSceneManager.GetInstance().ChangeScene(Shared.YMScenes.YMS_EXIT);
	}

	/**
	 * 유저 정보 클릭.
	 */ 
	public void UserInfoClick() {
		YMUIUserInfoPopupInfo UserInfo = new YMUIUserInfoPopupInfo();
		YMUIPopupManager.GetInstance().Popup(UserInfo);
	}


	/**
	 * 스태미너 클릭.
	 */ 
	public void StaminaClick() {
		// 이미 누른 상태는 무시.
		if (YMPauseManager.GetInstance().GetIsPause() == false) {
			 
			YMPauseManager.GetInstance().VisiblePauseObject(true);

			if (YMSaveManager.GetInstance() != null) {
				// 캐시샵 열기전에 네트워크 세이브.
				YMSaveManager.GetInstance().SaveNetworkMap(SaveAckStamina);
			}
		}
	}

	void SaveAckStamina(bool IsSuccess)
	{
		if (IsSuccess == true)
		{
			// 팝업 보여줌.
			/* 여기서는 팝업 닫을때 false인 상태임 필요 없지만 혹시 모르니 넣음.
			 * 팝업 닫을때 false로 처리해줌.
			 * popup_on()에서는 처리 액션 전이라 처리 못함.
			 */ 
			YMPauseManager.GetInstance().VisiblePauseObject(true);

			YMUICashShopPopupInfo Info = new YMUICashShopPopupInfo();
			Info.SelectTab			 = YMCashShopTab.STAMINA;
			YMUIPopupManager.GetInstance().Popup(Info);
		}
	}

	/**
	 * 게임머니 클릭.
	 */ 
	public void GameMoneyClick() {
		// 이미 누른 상태는 무시.
		if (YMPauseManager.GetInstance().GetIsPause() == false) {
			 
			YMPauseManager.GetInstance().VisiblePauseObject(true);

			if (YMSaveManager.GetInstance() != null) { 
				// 캐시샵 열기전에 네트워크 세이브.
				YMSaveManager.GetInstance().SaveNetworkMap(SaveAckGameMoney);
			}
		}
	}

	void SaveAckGameMoney(bool IsSuccess)
	{
		if (IsSuccess == true)
		{
			// 팝업 보여줌.
			/* 여기서는 팝업 닫을때 false인 상태임 필요 없지만 혹시 모르니 넣음.
			 * 팝업 닫을때 false로 처리해줌.
			 * popup_on()에서는 처리 액션 전이라 처리 못함.
			 */ 
			YMPauseManager.GetInstance().VisiblePauseObject(true);

			YMUICashShopPopupInfo Info = new YMUICashShopPopupInfo();
			Info.SelectTab			 = YMCashShopTab.COIN;
			YMUIPopupManager.GetInstance().Popup(Info);
		}
	}

	public void StartGame() {
	}

	/**
	 * 도움말 버튼 클릭.
	 */ 
	public void HelpButtonClick() {
		// 이미 누른 상태는 무시.
		if (YMPauseManager.GetInstance().GetIsPause() == false) {
			 
			YMPauseManager.GetInstance().VisiblePauseObject(true);

			if (YMSaveManager.GetInstance() != null) { 
				// 도움말 열기전에 네트워크 세이브.
				YMSaveManager.GetInstance().SaveNetworkMap(SaveAckHelp);
			}
		}
	}

	void SaveAckHelp(bool IsSuccess)
	{
		if (IsSuccess == true)
		{
			// 팝업 보여줌.
			/* 여기서는 팝업 닫을때 false인 상태임 필요 없지만 혹시 모르니 넣음.
			 * 팝업 닫을때 false로 처리해줌.
			 * popup_on()에서는 처리 액션 전이라 처리 못함.
			 */ 
			YMPauseManager.GetInstance().VisiblePauseObject(true);

			YMUIQuestionsPopupInfo Info = new YMUIQuestionsPopupInfo();
			YMUIPopupManager.GetInstance().Popup(Info);
		}
	}

	// 스코어 눌림.
	public void OnScorePress() {
		if (YMUserDataManager.GetInstance().UserInfo == null)
		{
			return;
		}

		// 본인 인지.
		YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		if (LocalPlayer == null)
		{
			return;
		}

		Shared.YMPlayerInfo PlayerInfo			 = LocalPlayer.GetPlayerInfo();

		if (PlayerInfo == null)
		{
			return;
		}

		// Widened to Int64 before adding so large scores do not overflow the sum.
		Int64 Score									 = (Int64)YMUserDataManager.GetInstance().UserInfo.Score + (Int64)PlayerInfo.AddScore;
		Int64 WeekScore								 = (Int64)YMUserDataManager.GetInstance().UserInfo.WeekScore + (Int64)PlayerInfo.AddScore;
		YMUITooltip.ShowEx(string.Format("{0}: {1}\n{2}: {3}", YMDataManager.GetInstance().GetString(9500, "전체 스코어"),
			 Score.ToString("#,##0"),
			 YMDataManager.GetInstance().GetString(9501, "주간 스코어"),
			  WeekScore.ToString("#,##0")), 0, 162);
	}

	public void OnScoreRelease() {
		UITooltip.Hide();
	}
}
