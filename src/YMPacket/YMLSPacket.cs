using System.Collections.Generic;

namespace YMPacket
{
	// 로그인 서버 (login server)

	// 로그인
	public class YMLSPacketLoginReq : YMPacketBase
	{
		public string m_ID;
		public string m_PW;
		public int    m_Version;
		public int    m_MagerVersion;
		public int    m_MinorVersion;
		public string m_ApkHash;
		public byte   m_LoginType;
		public string m_DeviceUniqueID;

		public YMLSPacketLoginReq() : base((int)YMLSPacketType.YMLSPT_CS_LOGIN_REQ) { }
		public override void Serialize()
		{
			WriteStringArray(ref m_ID, 128);
			WriteStringArray(ref m_PW, 15);
			WriteInt(ref m_Version);
			WriteInt(ref m_MagerVersion);
			WriteInt(ref m_MinorVersion);
			WriteStringArray(ref m_ApkHash, 64);
			WriteByte(ref m_LoginType);
			WriteStringArray(ref m_DeviceUniqueID, 64);
		}
	}

	public class YMLSPacketLoginAck : YMPacketBase
	{
		/// <summary>
		/// Constant, so the login connect can switch on it in a case label.
		/// </summary>
		public const int PACKET_TYPE = (int)YMLSPacketType.YMLSPT_SC_LOGIN_ACK;

		/// <summary>
		/// NONE is the successful login.
		/// </summary>
		public enum YMLSPacketLoginResultType : byte
		{
			NONE = 0,
			ERROR_ID,
			ERROR_PW,
			ERROR_DB,
			ERROR_LS_VERSION,
			ERROR_MM_SERVER,
			ERROR_NONE_USER_ACCOUNT,	// 계정 없음
			ERROR_USER_DELETING,		// 탈퇴 대기중
			ERROR_USER_INFO,
			ERROR_REQUEST_HTTP,
			ERROR_TOKEN,
			ERROR_TOKEN_SERVER,
			ERROR_MAINTAINANCE,			// 점검중
		}

		public YMLSPacketLoginResultType m_Result;
		public YMUSN  m_USN;
		public string m_Message;
		public string m_Url;
		public string m_UrlButtonMessage;

		public YMLSPacketLoginAck() : base(PACKET_TYPE) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteUserType(ref m_USN);
			// The maintenance notice: message, then the page to open and its button text.
			WriteWStringArray(ref m_Message, 128);
			WriteStringArray(ref m_Url, 256);
			WriteWStringArray(ref m_UrlButtonMessage, 64);
		}
	}

	// 계정 생성
	public class YMLSPacketCreateAccountReq : YMPacketBase
	{
		public string m_NickName;

		public YMLSPacketCreateAccountReq() : base((int)YMLSPacketType.YMLSPT_CS_CREATE_ACCOUNT_REQ) { }
		public override void Serialize()
		{
			WriteWStringArray(ref m_NickName, 9);
		}
	}

	public class YMLSPacketCreateAccountAck : YMPacketBase
	{
		public enum YMLSPacketResultType : byte
		{
			NONE = 0,
			ERROR_ID,
			ERROR_NICK_NAME,
			ERROR_SAME_NICK_NAME,
			ERROR_MM_SERVER,
			ERROR_DB,
		}

		public YMLSPacketResultType m_Result;

		public YMLSPacketCreateAccountAck() : base((int)YMLSPacketType.YMLSPT_SC_CREATE_ACCOUNT_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
		}
	}

	public class YMLSPacketKakaoCreateAccountReq : YMPacketBase
	{
		public string m_NickName;

		public YMLSPacketKakaoCreateAccountReq() : base((int)YMLSPacketType.YMLSPT_CS_KAKAO_CREATE_ACCOUNT_REQ) { }
		public override void Serialize()
		{
			WriteWStringArray(ref m_NickName, 9);
		}
	}

	// 탈퇴 취소
	public class YMLSPacketCancelDeleteAccountReq : YMPacketBase
	{
		public YMLSPacketCancelDeleteAccountReq() : base((int)YMLSPacketType.YMLSPT_CS_CANCEL_DELETE_ACCOUNT_REQ) { }
	}

	// 서버 목록
	public class YMLSPacketServerListReq : YMPacketBase
	{
		public YMLSPacketServerListReq() : base((int)YMLSPacketType.YMLSPT_CS_SERVER_LIST_REQ) { }
	}

	public class YMLSPacketServerListAck : YMPacketBase
	{
		public enum YMLSPacketResultType : byte
		{
			NONE = 0,
			SUCCESS,
		}

		public YMLSPacketResultType m_Result;
		public List<YMPacketServerListInfo> m_PacketServerListInfos;

		public YMLSPacketServerListAck() : base((int)YMLSPacketType.YMLSPT_SC_SERVER_LIST_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteList(ref m_PacketServerListInfos);
		}
	}

	// 서버 선택
	public class YMLSPacketSelectServerReq : YMPacketBase
	{
		public int m_SelectServerIndex;

		public YMLSPacketSelectServerReq() : base((int)YMLSPacketType.YMLSPT_CS_SELECT_SERVER_REQ) { }
		public override void Serialize()
		{
			WriteInt(ref m_SelectServerIndex);
		}
	}

	public class YMLSPacketSelectServerAck : YMPacketBase
	{
		public enum YMLSPacketResultType : byte
		{
			SUCCESS = 0,
			ERROR_INVALED_SERVER,
			ERROR_FULL_SERVER,
			ERROR_MIN_LEVEL_LIMIT,
			ERROR_MAX_LEVEL_LIMIT,
			ERROR_DB,
		}

		public YMLSPacketResultType m_Result;
		public int    m_SelectServerIndex;
		public short  m_PublicKeySize;
		public byte[] m_PublicKey;
		public string m_Tocken;

		public YMLSPacketSelectServerAck() : base((int)YMLSPacketType.YMLSPT_SC_SELECT_SERVER_ACK) { }
		public override void Serialize()
		{
			WriteByte(ref m_Result);
			WriteInt(ref m_SelectServerIndex);
			// The key and token are handed on unchanged to the MM server in the relocation request.
			WriteShort(ref m_PublicKeySize);
			WriteByteArray(ref m_PublicKey, 120);
			WriteStringArray(ref m_Tocken, 200);
		}
	}
}
