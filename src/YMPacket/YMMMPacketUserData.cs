using System.Collections.Generic;

namespace YMPacket
{
	// 접속 (relocation to the MM server)

	public class YMMMPacketRelocationServerReq : YMPacketBase
	{
		public int    m_OSType;
		public int    m_PlatformType;
		public YMUSN  m_USN;
		public short  m_PublicKeySize;
		public byte[] m_PublicKey;
		public string m_Tocken;
		public int    m_MagerVersion;
		public int    m_MinorVersion;
		public bool   m_IsReconnect;

		public YMMMPacketRelocationServerReq() : base((int)YMMMPacketType.YMMMPT_CS_RELOCATION_SERVER_REQ) { }
		public override void Serialize()
		{
			WriteInt(ref m_OSType);
			WriteInt(ref m_PlatformType);
			WriteUserType(ref m_USN);
			// Key and token as the login server's select-server ack gave them.
			WriteShort(ref m_PublicKeySize);
			WriteByteArray(ref m_PublicKey, 120);
			WriteStringArray(ref m_Tocken, 200);
			WriteInt(ref m_MagerVersion);
			WriteInt(ref m_MinorVersion);
			WriteBool(ref m_IsReconnect);
		}
	}

	public class YMMMPacketRelocationServerAck : YMPacketBase
	{
		/// <summary>
		/// NONE (0) accepts the connection; the client treats any other value as an error.
		/// </summary>
		public enum YMLSPacketResultType : byte
		{
			NONE = 0,
			ERROR_INVALED_TOCKEN,
			ERROR_TOCKEN_EXPIRATION,
			ERROR_SETTING_USER,
			ERROR_CONNECT_LIMIT,
			ERROR_VERSION,
		}

		public YMLSPacketResultType m_Result;

		public YMMMPacketRelocationServerAck() : base((int)YMMMPacketType.YMMMPT_SC_RELOCATION_SERVER_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
		}
	}

	// 유저 데이터 (user data sent after login, one ack per schedule step)

	public class YMMMPacketServerTime : YMPacketBase
	{
		public int  m_Year;
		public int  m_Month;
		public int  m_Day;
		public int  m_Hour;
		public int  m_Minute;
		public int  m_Second;
		public long m_ServerTime;

		public YMMMPacketServerTime() : base((int)YMMMPacketType.YMMMPT_SC_SERVER_TIME_ACK) { }
		public override void Serialize()
		{
			WriteInt(ref m_Year);
			WriteInt(ref m_Month);
			WriteInt(ref m_Day);
			WriteInt(ref m_Hour);
			WriteInt(ref m_Minute);
			WriteInt(ref m_Second);
			WriteInt64(ref m_ServerTime);
		}
	}

	public class YMMMPacketUserInfo : YMPacketBase
	{
		public enum YMMMPacketResultType : byte
		{
			SUCCESS = 0,
		}

		public YMMMPacketResultType m_Result;
		public YMUSN  m_USN;
		public short  m_Level;
		public string m_NickName;
		public int    m_EXP;
		public long   m_Score;
		public long   m_WeekScore;
		public short  m_HighDepth;
		public int    m_Cash;
		public int    m_Money;
		public int    m_Strong;
		public int    m_Speed;
		public int    m_Defense;
		public int    m_O2;
		public int    m_Weight;
		public int    m_Luck;
		public int    m_Critical;
		public long   m_SelectCharacterSN;
		public int    m_SelectAchivementID;
		public byte   m_BagLevel;
		public int    m_MaxBagSize;
		public int    m_PlayTime;
		public long   m_EquipItem0;
		public long   m_EquipItem1;
		public long   m_EquipItem2;
		public long   m_EquipItem3;
		public long   m_EquipItem4;
		public long   m_EquipItem5;
		public short  m_EquipEffect0;
		public short  m_EquipEffect1;
		public bool   m_IsClearTutorial;
		public int    m_WinCount;
		public int    m_LoseCount;
		public bool   m_IsMaster;
		public byte   m_BankLevel;
		public int    m_MaxBankSize;
		public byte   MonsterSlotSize;
		public short  MonsterClickCount;

		public YMMMPacketUserInfo() : base((int)YMMMPacketType.YMMMPT_SC_USER_INFO_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteUserType(ref m_USN);
			WriteShort(ref m_Level);
			WriteWStringArray(ref m_NickName, 9);
			WriteInt(ref m_EXP);
			WriteInt64(ref m_Score);
			WriteInt64(ref m_WeekScore);
			WriteShort(ref m_HighDepth);
			WriteInt(ref m_Cash);
			WriteInt(ref m_Money);
			WriteInt(ref m_Strong);
			WriteInt(ref m_Speed);
			WriteInt(ref m_Defense);
			WriteInt(ref m_O2);
			WriteInt(ref m_Weight);
			WriteInt(ref m_Luck);
			WriteInt(ref m_Critical);
			WriteInt64(ref m_SelectCharacterSN);
			WriteInt(ref m_SelectAchivementID);
			WriteByte(ref m_BagLevel);
			WriteInt(ref m_MaxBagSize);
			WriteInt(ref m_PlayTime);
			// Equipped item unique IDs, slot 0 to 5 (YMUserEquipType), then the two effects.
			WriteInt64(ref m_EquipItem0);
			WriteInt64(ref m_EquipItem1);
			WriteInt64(ref m_EquipItem2);
			WriteInt64(ref m_EquipItem3);
			WriteInt64(ref m_EquipItem4);
			WriteInt64(ref m_EquipItem5);
			WriteShort(ref m_EquipEffect0);
			WriteShort(ref m_EquipEffect1);
			WriteBool(ref m_IsClearTutorial);
			WriteInt(ref m_WinCount);
			WriteInt(ref m_LoseCount);
			WriteBool(ref m_IsMaster);
			WriteByte(ref m_BankLevel);
			WriteInt(ref m_MaxBankSize);
			WriteByte(ref MonsterSlotSize);
			WriteShort(ref MonsterClickCount);
		}
	}

	public class YMMMPacketUserCharacterList : YMPacketBase
	{
		public enum YMMMPacketResultType : byte
		{
			SUCCESS = 0,
		}

		public YMMMPacketResultType m_Result;
		public List<YMPacketCharacterInfo> m_CharacterInfos;

		public YMMMPacketUserCharacterList() : base((int)YMMMPacketType.YMMMPT_SC_USER_CHARACTER_LIST_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteList(ref m_CharacterInfos);
		}
	}

	public class YMMMPacketUserItemList : YMPacketBase
	{
		public enum YMMMPacketResultType : byte
		{
			SUCCESS = 0,
		}

		public YMMMPacketResultType m_Result;
		public List<YMPacketUserItemInfo> m_ItemInfos;

		public YMMMPacketUserItemList() : base((int)YMMMPacketType.YMMMPT_SC_USER_ITEM_LIST_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteList(ref m_ItemInfos);
		}
	}

	public class YMMMPacketUserMailList : YMPacketBase
	{
		public List<YMPacketMailInfo> m_MailInfos;

		public YMMMPacketUserMailList() : base((int)YMMMPacketType.YMMMPT_SC_USER_MAIL_LIST_ACK) { }
		public override void Serialize()
		{
			WriteList(ref m_MailInfos);
		}
	}

	public class YMMMPacketUserMessageList : YMPacketBase
	{
		public List<YMPacketUserMessage> m_UserMessages;

		public YMMMPacketUserMessageList() : base((int)YMMMPacketType.YMMMPT_SC_USRE_MESSAGE_LIST_ACK) { }
		public override void Serialize()
		{
			WriteList(ref m_UserMessages);
		}
	}

	public class YMMMPacketUserMapInfoList : YMPacketBase
	{
		public List<YMPacketUserMapInfo> m_UserMapInfos;

		public YMMMPacketUserMapInfoList() : base((int)YMMMPacketType.YMMMPT_SC_USER_MAP_LIST_ACK) { }
		public override void Serialize()
		{
			WriteList(ref m_UserMapInfos);
		}
	}
}
