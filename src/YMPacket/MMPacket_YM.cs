/*
 * Defines request and acknowledgement packets for buddy add and delete, server settings, tutorial
 * completion and boss box purchase. Each class hands its packet type id to the YMPacketBase
 * constructor. Each Serialize override passes its fields by ref to the base Write helpers, and the
 * order of those calls is the order the fields take in the packet.
 */
namespace YMPacket
{
	// 친구 (buddy)

	// 친구 추가
	public class YMMMPacketBuddyAddReq : YMPacketBase
	{
		public byte   m_BuddyType;
		public YMUSN m_USN;

		public YMMMPacketBuddyAddReq() : base((int)YMMMPacketType.YMMMPT_CS_USER_BUDDY_ADD_REQ) { }
		public override void Serialize()
		{
			WriteByte(ref m_BuddyType);
			WriteUserType(ref m_USN);
		}
	}

	public class YMMMPacketBuddyAddAck : YMPacketBase
	{
		/// <summary>
		/// Values count up from NONE = 0, so SUCCESS is 1 and ERROR_DB is 4. Inserting a member
		/// shifts every later code.
		/// </summary>
		public enum YMMMPacketResultType : byte
		{
			NONE = 0,
			SUCCESS,	
			ERROR_MAX_USER,		// 친구 등록 최대값 초과
			ERORR_USN,			// 잘못된 USN
			ERROR_DB,			// db
		}

		public YMMMPacketResultType m_Result;

		public YMPacketUserBuddyInfo m_PacketUserBuddyInfo;

		public YMMMPacketBuddyAddAck() : base((int)YMMMPacketType.YMMMPT_SC_USER_BUDDY_ADD_ACK) { }
		public override void Serialize()
		{
			// The result byte comes before the buddy info, so the receiving side must read them in
			// this order.
			WriteByte(ref m_Result);
			WriteUserType(ref m_PacketUserBuddyInfo);
		}
	}

	// 친구 삭제
	public class YMMMPacketBuddyDeleteReq : YMPacketBase
	{
		/// <summary>
		/// The USNs here are plain longs written as a 64-bit list, unlike the YMUSN user type used
		/// when adding a buddy.
		/// </summary>
		public System.Collections.Generic.List<long> m_USNs;

		public YMMMPacketBuddyDeleteReq() : base((int)YMMMPacketType.YMMMPT_CS_USER_BUDDY_DELETE_REQ) { }
		public override void Serialize()
		{
			WriteInt64List(ref m_USNs);
		}
	}

	public class YMMMPacketBuddyDeleteAck : YMPacketBase
	{
		/// <summary>
		/// This enum is separate from the add enum, so ERROR_DB is 3 here rather than 4.
		/// </summary>
		public enum YMMMPacketResultType : byte
		{
			NONE = 0,
			SUCCESS,	
			ERROR_DELETE_BUDDY,	//친구삭제 실패
			ERROR_DB,			// db
		}

		public YMMMPacketResultType m_Result;

		public System.Collections.Generic.List<long> m_USNs;

		public YMMMPacketBuddyDeleteAck() : base((int)YMMMPacketType.YMMMPT_SC_USER_BUDDY_DELETE_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteInt64List(ref m_USNs);
		}
	}

	// ------------------------------------------
	// Server Setting
	// ------------------------------------------
	public class YMMMPacketServerSettingReq : YMPacketBase
	{
		/// <summary>
		/// It has no fields and no Serialize override, so only the type id passed to the base
		/// constructor identifies it.
		/// </summary>
		public YMMMPacketServerSettingReq() : base((int)YMMMPacketType.YMMMPT_CS_SERVER_SETTING_REQ) { }
	}

	public class YMMMPacketServerSettingAck : YMPacketBase
	{
		public enum YMMMPacketResultType : byte
		{
			NONE = 0,
			SUCCESS,
		}

		public YMMMPacketResultType m_Result;
		public bool m_ShowBuffMenu;
		public bool m_ShowBuffStamina;
		public bool m_IsUseGoogleAds;
		public bool m_IsUseCoupon;

		public YMMMPacketServerSettingAck() : base((int)YMMMPacketType.YMMMPT_SC_SERVER_SETTING_ACK) { }
		public override void Serialize()
		{
			// The four flags follow the result in declaration order, so any reader must take them
			// in this same order.
			WriteByte(ref m_Result);
			WriteBool(ref m_ShowBuffMenu);
			WriteBool(ref m_ShowBuffStamina);
			WriteBool(ref m_IsUseGoogleAds);
			WriteBool(ref m_IsUseCoupon);
		}
	}

	// 튜토리얼 종료
	public class YMMMPacketClearTutorial : YMPacketBase
	{
        /// <summary>
        /// Like the server setting request, it has no fields and is identified only by its type id.
        /// </summary>
        public YMMMPacketClearTutorial() : base((int)YMMMPacketType.YMMMPT_CS_CLEAR_TUTORIAL) { }
	}


    public class YMMMPacketBuyBossBoxReq : YMPacketBase
    {
        public int m_ItemID;
        public int m_ItemCount;

        public YMMMPacketBuyBossBoxReq()
            : base((int)YMMMPacketType.YMMMPT_CS_BUY_BOSS_BOX_REQ)
        {
        }

        public override void Serialize()
        {
            WriteInt	(ref m_ItemID);
            WriteInt	(ref m_ItemCount);
        }
    }
}
