/*
 * Answers a developer-payload request. Serialize writes the result byte, then the item ID as an
 * int, then the payload string.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleDeveloperPayloadAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                   // 결과
        public int m_ItemID;                                                    // 결제하는 아이템 ID
        public string m_DeveloperPayload;                                       // 개발자 페이로드

        public YMMMPacketGoogleDeveloperPayloadAck()
            : base((int)PacketType.YMMM_PKT_GOOGLE_DEVELOPER_PAYLOAD_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt(ref m_ItemID);

            // The payload uses WriteStringArray rather than WriteWStringArray, with size 128.
            WriteStringArray(ref m_DeveloperPayload, 128);
        }

        /// <summary>
        /// NONE is 0, so SUCCESS is 1, ERROR_ITEM_ID is 2 and ERROR_DEVELOPER_PAYLOAD is 3.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                        = 0,                            // 없음
            SUCCESS,                                                    // 성공
            ERROR_ITEM_ID,                                              // 유효하지 않은 아이템
            ERROR_DEVELOPER_PAYLOAD,                                    // 페이로드 연동 실패
        }
    }
}
