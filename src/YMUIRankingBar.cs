/*
 * Places a marker for each room player on a vertical bar according to depth. Start registers the
 * occupied slots among the first four room entries. The first Update that finds a game scene reads
 * the map end position to set _MaxDepth and its label. Each frame, the local player's depth comes
 * from the local player object and the other players' depths from the scene. Dead other players
 * are switched to their die marker.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;
using YMPacket;

public class YMUIRankingBar : MonoBehaviour
{
	public int BarSize;

	[System.Serializable]
	public class PlayerSprite
	{
		public GameObject PlayerObjects;
		public GameObject PlayerDieObjects;
	}

	public PlayerSprite[] PlayerSprites;
	public List<YMRankingUserInfo> _Users = new List<YMRankingUserInfo>();

	public UILabel MaxDepthLabel;

	int	_MaxDepth = 0;
	bool _IsFirstUpdate = true;

	void Start()
	{
		for (int i = 0; i < 4; i++)
		{
			YMPacketRoomUserInfo UserInfo = YMRoomManager.GetInstance().GetRoomUserInfo(i);

			if (null == UserInfo)
				continue;

			if ((long)UserInfo.USN <= 0)
				continue;

			PlayerSprites[i].PlayerObjects.gameObject.SetActive(true);

			YMRankingUserInfo TempUser;
			TempUser.USN = UserInfo.USN;
			TempUser.SlotIndex = UserInfo.SlotIndex;
			_Users.Add(TempUser);
		}
	}

    void Update()
    {
		YMGameScene ThisScene = YMSceneManager.GetInstance().GetCurrentScene() as YMGameScene;
        if (null == ThisScene)
            return;

		if( _IsFirstUpdate )
		{
			_IsFirstUpdate = false;
			YMPoint EndPosition = YMMapManager.GetInstance().GetEndPosition();
			// _MaxDepth is the depth that maps to the bar's full length.
			_MaxDepth = EndPosition.y - 9;

			MaxDepthLabel.text = _MaxDepth.ToString();
		}

		for( int i=0; i<_Users.Count; ++i)
		{
			GameObject TargetObject = null;
			// SlotIndex picks the sprite pair, so each marker follows its room slot rather than
			// its position in the list.
			int slotIndex = _Users[i].SlotIndex;
			int depth = 0;

            if (_Users[i].USN == (YMUSN)YMUserDataManager.GetInstance().USN)
            {
                YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
				// A dead local player is skipped, so its marker stays where it last was.
				if( localPlayer.IsDie() )
				{
					continue;
				}
                depth = localPlayer.GetDepth();
				TargetObject = PlayerSprites[slotIndex].PlayerObjects.gameObject;
            }
			else
			{
				YMOtherPlayerInfo OtherPlayerInfo = ThisScene.GetOtherPlayerInfo( _Users[i].USN );
				if( null == OtherPlayerInfo )
				{
					continue;
				}

				if( OtherPlayerInfo.IsDie )
				{
					PlayerSprites[slotIndex].PlayerObjects.gameObject.SetActive(false);
					PlayerSprites[slotIndex].PlayerDieObjects.gameObject.SetActive(true);
					TargetObject = PlayerSprites[slotIndex].PlayerDieObjects.gameObject;
				}
				else
				{
					PlayerSprites[slotIndex].PlayerObjects.gameObject.SetActive(true);
					PlayerSprites[slotIndex].PlayerDieObjects.gameObject.SetActive(false);
					TargetObject = PlayerSprites[slotIndex].PlayerObjects.gameObject;
				}

				depth = OtherPlayerInfo.Depth;
			}

			
			// A depth of zero or less leaves the marker unmoved.
			if (0 >= depth)
				continue;

            // Integer scaling: depth 40, BarSize 300 and _MaxDepth 120 give 100, placing the
            // marker 100 units down.
            int tempPosition = (depth * BarSize) / _MaxDepth;

            Vector3 FinalPosition;
            FinalPosition.x = 0;
            FinalPosition.y = -tempPosition;
            FinalPosition.z = 0;

			if( null != TargetObject )
				TargetObject.transform.localPosition = FinalPosition;
		}
	}
}
