/*
 * Test buttons for map data. They save or delete the current map's file for this user, or toggle
 * the room map index between 100 and 110 and reload through the loading scene.
 */
using UnityEngine;

public class YMUITestObject : MonoBehaviour 
{
	public void SaveMapClick()
	{
		int CurrentMapIndex = YMMapManager.GetInstance().CurrentMapIndex;

		string SaveFilePath = YMSaveManager.GetInstance().GetSaveFilePath( YMUserDataManager.GetInstance().USN, CurrentMapIndex );
		YMSaveManager.GetInstance().SaveMapData( SaveFilePath );
	}

	public void DeleteMapClick()
	{
		// The index is set to 100 before the dialog opens, so it stays changed even if the user
		// declines.
		YMRoomManager.GetInstance().SetMapIndex( 100 );

		YMUIPopupManager.GetInstance().MessageBoxYesOrNo( YMDataManager.GetInstance().GetString( 34, "알림", YMLanguageType.Language ), YMDataManager.GetInstance().GetString( 161, "맵을 초기화 하시겠습니까?\n 맵 초기화 시 게임이 종료되며 재 접속 시 모든 타일이 생성됩니다.", YMLanguageType.Language ), DeleteMap, null, true );
	}

	void DeleteMap( GameObject objTemp )
	{
		int CurrentMapIndex = YMMapManager.GetInstance().CurrentMapIndex;
		// The path is rebuilt from the current map index when the user confirms, not captured when
		// the button was clicked.
		string SaveFilePath = YMSaveManager.GetInstance().GetSaveFilePath( YMUserDataManager.GetInstance().USN, CurrentMapIndex );

		YMSaveManager.GetInstance().DeleteMapData( SaveFilePath );
		
		YMSceneManager.GetInstance().ChangeScene( Shared.YMScenes.YMS_LOADING );
	}

	public void ChageMapClick()
	{
		int MapIndex = YMRoomManager.GetInstance().GetMapIndex();
		if( 100 == MapIndex )
		{
			YMRoomManager.GetInstance().SetMapIndex( 110 );
		}
		else
		{
			YMRoomManager.GetInstance().SetMapIndex( 100 );
		}

		YMSceneManager.GetInstance().ChangeScene( Shared.YMScenes.YMS_LOADING );
	}
}
