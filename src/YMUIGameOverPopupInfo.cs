using Shared;

/// <summary>
/// Opens the game-over popup after the player's death (once the map is saved).
/// </summary>
public class YMUIGameOverPopupInfo : YMUIPopupInfo
{
	public YMUIGameOverPopupInfo()
		: base(YMPopupType.YMPT_GAME_OVER, YMUIPopupLayer.DEFAULT)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupGameOverPrefab;
	}
}
