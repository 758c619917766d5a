/*
 * Account deletion request with no fields and no Serialize override of its own.
 */
namespace YMPacket
{
    public class YMMMPacketDeleteAccountReq : YMPacketBase
    {
        public YMMMPacketDeleteAccountReq()
            : base((int)PacketType.YMMM_PKT_DELETE_ACCOUNT_REQ)
        {
        }
    }
}
