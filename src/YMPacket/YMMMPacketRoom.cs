using System.Collections.Generic;

namespace YMPacket
{
	// 방 (room)

	public class YMMMPacketCreateRoomResult : YMPacketBase
	{
		public enum YMMMPacketResultType : byte
		{
			SUCCESS = 0,
			ERROR_IN_ROOM,			// 이미 방에 있음
		}

		public YMMMPacketResultType m_Result;
		public int        m_MapIndex;
		public int        m_RoomIndex;
		public int        m_MaxUser;
		public int        m_LevelLimit;
		public YMRoomType m_RoomType;
		public bool       m_IsSecretRoom;

		public YMMMPacketCreateRoomResult() : base((int)YMMMPacketType.YMMMPT_SC_CREATE_ROOM_RESULT) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteInt(ref m_MapIndex);
			WriteInt(ref m_RoomIndex);
			WriteInt(ref m_MaxUser);
			WriteInt(ref m_LevelLimit);
			WriteByte(ref m_RoomType);
			WriteBool(ref m_IsSecretRoom);
		}
	}

	public class YMMMPacketInsertRoomResult : YMPacketBase
	{
		public enum YMMMPacketResultType : byte
		{
			SUCCESS = 0,
			ERROR_INVALID_ROOM,		// 방이 없음
			ERROR_ROOM_INFO,		// 방정보 오류
			ERROR_USER_LIMIT,		// 빈 슬롯 없음
			ERROR_ROOM_PASSWORD,	// 비밀번호 불일치
			ERROR_PLAYING_GAME,		// 이미 플레이중
			ERROR_INSERT,			// 입장 불가
		}

		public YMMMPacketResultType m_Result;
		public int        m_MapIndex;
		public int        m_RoomIndex;
		public int        m_MaxUser;
		public int        m_LevelLimit;
		public YMRoomType m_RoomType;
		public bool       m_IsSecretRoom;
		public List<YMPacketRoomUserInfo> m_RoomUserInfo;

		public YMMMPacketInsertRoomResult() : base((int)YMMMPacketType.YMMMPT_SC_INSERT_ROOM_RESULT) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteInt(ref m_MapIndex);
			WriteInt(ref m_RoomIndex);
			WriteInt(ref m_MaxUser);
			WriteInt(ref m_LevelLimit);
			WriteByte(ref m_RoomType);
			WriteBool(ref m_IsSecretRoom);
			// Every member already in the room, each with its own slot index.
			WriteList(ref m_RoomUserInfo);
		}
	}

	public class YMMMPacketInsertUserRoom : YMPacketBase
	{
		public YMPacketRoomUserInfo m_RoomUserInfo;

		public YMMMPacketInsertUserRoom() : base((int)YMMMPacketType.YMMMPT_SC_INSERT_USER_ROOM) { }
		public override void Serialize()
		{
			WriteUserType(ref m_RoomUserInfo);
		}
	}

	public class YMMMPacketUpdateUserRoom : YMPacketBase
	{
		public YMPacketRoomUserInfo m_RoomUserInfo;

		public YMMMPacketUpdateUserRoom() : base((int)YMMMPacketType.YMMMPT_SC_UPDATE_USER_ROOM) { }
		public override void Serialize()
		{
			WriteUserType(ref m_RoomUserInfo);
		}
	}

	public class YMMMPacketUpdateUserReadyRoom : YMPacketBase
	{
		public YMUSN m_USN;
		public bool  m_IsReady;

		public YMMMPacketUpdateUserReadyRoom() : base((int)YMMMPacketType.YMMMPT_SC_UPDATE_USER_READY_ROOM) { }
		public override void Serialize()
		{
			WriteUserType(ref m_USN);
			WriteBool(ref m_IsReady);
		}
	}

	/// <summary>
	/// No payload; the server answers with YMMMPacketExitUserRoom.
	/// </summary>
	public class YMMMPacketExitRoom : YMPacketBase
	{
		public YMMMPacketExitRoom() : base((int)YMMMPacketType.YMMMPT_CS_EXIT_ROOM) { }
	}

	/// <summary>
	/// A member left the room; the room master USN is the master after the exit.
	/// </summary>
	public class YMMMPacketExitUserRoom : YMPacketBase
	{
		public YMUSN m_USN;
		public YMUSN m_RoomMasterUSN;

		public YMMMPacketExitUserRoom() : base((int)YMMMPacketType.YMMMPT_SC_EXIT_USER_ROOM) { }
		public override void Serialize()
		{
			WriteUserType(ref m_USN);
			WriteUserType(ref m_RoomMasterUSN);
		}
	}
}
