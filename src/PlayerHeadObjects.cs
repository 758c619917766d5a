/*
 * Attaches the local player's room-slot head sprite to that player's animated sprite. Each frame
 * it looks up the current user's slot, shows that slot's head and, once the player's sprite
 * exists, reparents the head there at HeadOffset.
 */
using UnityEngine;
public class PlayerHeadObjects : MonoBehaviour 
{
	public Vector3 HeadOffset;
	public tk2dSprite[] PlayerHeads = new tk2dSprite[4];
	
	void Update () 
	{
		if( YMRoomManager.GetInstance().GetRoomType() == YMPacket.YMRoomType.YMRT_NONE )
		{
			gameObject.SetActive( false );
			return;
		}

		YMPacket.YMUSN CurrentUSN = (YMPacket.YMUSN)YMUserDataManager.GetInstance().USN;
	
		YMPacket.YMPacketRoomUserInfo RoomUserInfo = YMRoomManager.GetInstance().GetRoomUserInfo( (long)CurrentUSN );
		if( RoomUserInfo == null )
			return;

		int Index = RoomUserInfo.SlotIndex;

		PlayerHeads[Index].gameObject.SetActive( true );

		YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();

		tk2dSpriteAnimator TargetSprite = Player.GetSprite();
		if( TargetSprite == null )
			return;

		// Parenting to the animated sprite makes the head follow it, and HeadOffset is applied as
		// a local offset from that sprite.
		PlayerHeads[Index].transform.parent  		= TargetSprite.gameObject.transform;
		PlayerHeads[Index].transform.localPosition	= HeadOffset;

		// Deactivating stops Update, so the attach runs once per activation of this object.
		gameObject.SetActive( false );
	}
}
