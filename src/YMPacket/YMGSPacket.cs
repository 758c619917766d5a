namespace YMPacket
{
	// 게임 서버 (game server)

	public class YMGSPacketLoginResult : YMPacketBase
	{
		public enum YMGSPacketResultType : byte
		{
			SUCCESS = 0,
		}

		public YMGSPacketResultType m_Result;

		public YMGSPacketLoginResult() : base((int)YMGSPacketType.YMGSPT_SC_LOGIN_RESULT) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
		}
	}

	public class YMGSPacketPosResult : YMPacketBase
	{
		public YMUSN m_USN;
		public int   m_PosX;
		public int   m_PosY;

		public YMGSPacketPosResult() : base((int)YMGSPacketType.YMGSPT_SC_POS_RESULT) { }
		public override void Serialize()
		{
			WriteUserType(ref m_USN);
			WriteInt(ref m_PosX);
			WriteInt(ref m_PosY);
		}
	}

	public class YMGSUseEffectItemAck : YMPacketBase
	{
		public YMGSUseEffectItemAck() : base((int)YMGSPacketType.YMGSPT_SC_USE_EFFECT_ITEM_ACK) { }
	}

	public class YMGSGameResult : YMPacketBase
	{
		public YMGSGameResult() : base((int)YMGSPacketType.YMGSPT_SC_GAME_RESULT) { }
	}

	public class YMGSRemoveGameRoom : YMPacketBase
	{
		public YMGSRemoveGameRoom() : base((int)YMGSPacketType.YMGSPT_SC_REMOVE_GAME_ROOM) { }
	}

	public class YMGSPacketExitGameUserDisconnect : YMPacketBase
	{
		public YMUSN m_USN;

		public YMGSPacketExitGameUserDisconnect() : base((int)YMGSPacketType.YMGSPT_SC_EXIT_GAME_USER_DISCONNECT) { }
		public override void Serialize()
		{
			WriteUserType(ref m_USN);
		}
	}

	public class YMGSPacketSellAllResultItemsAck : YMPacketBase
	{
		public YMGSPacketSellAllResultItemsAck() : base((int)YMGSPacketType.YMGSPT_SC_SELL_ALL_RESULT_ITEMS_ACK) { }
	}

	// 테스트용
	public class YMGSTestUserInfo : YMPacketBase
	{
		public float m_O2;
		public int   m_Exp;
		public int   m_Score;

		public YMGSTestUserInfo() : base((int)YMGSPacketType.YMGSPT_SC_TEST_USER_INFO) { }
		public override void Serialize()
		{
			WriteFloat(ref m_O2);
			WriteInt(ref m_Exp);
			WriteInt(ref m_Score);
		}
	}

	public class YMGSStartGame : YMPacketBase
	{
		public short m_Count;

		public YMGSStartGame() : base((int)YMGSPacketType.YMGSPT_SC_START_GAME) { }
		public override void Serialize()
		{
			WriteShort(ref m_Count);
		}
	}

	public class YMGSUpdateUserInfo : YMPacketBase
	{
		public float m_O2;

		public YMGSUpdateUserInfo() : base((int)YMGSPacketType.YMGSPT_SC_UPDATE_USER_INFO) { }
		public override void Serialize()
		{
			WriteFloat(ref m_O2);
		}
	}

	public class YMGSFirstGameClear : YMPacketBase
	{
		public YMGSFirstGameClear() : base((int)YMGSPacketType.YMGSPT_SC_FIRST_GAME_CLEAR) { }
	}

	/// <summary>
	/// m_Size of the 50 item slots are in use.
	/// </summary>
	public class YMGSReceiveItem : YMPacketBase
	{
		public int   m_Size;
		public int[] m_ItemID;

		public YMGSReceiveItem() : base((int)YMGSPacketType.YMGSPT_SC_RECEIVE_ITEM) { }
		public override void Serialize()
		{
			WriteInt(ref m_Size);
			WriteIntArray(ref m_ItemID, 50);
		}
	}

	public class YMGSReceiveMultiItem : YMPacketBase
	{
		public int m_ItemID;

		public YMGSReceiveMultiItem() : base((int)YMGSPacketType.YMGSPT_SC_RECEIVE_MULTI_ITEM) { }
		public override void Serialize()
		{
			WriteInt(ref m_ItemID);
		}
	}

	public class YMGSUserDie : YMPacketBase
	{
		public YMUSN m_USN;

		public YMGSUserDie() : base((int)YMGSPacketType.YMGSPT_SC_USER_DIE) { }
		public override void Serialize()
		{
			WriteUserType(ref m_USN);
		}
	}

	public class YMGSForceGameEnd : YMPacketBase
	{
		public YMGSForceGameEnd() : base((int)YMGSPacketType.YMGSPT_SC_FORCE_GAME_END) { }
	}
}
