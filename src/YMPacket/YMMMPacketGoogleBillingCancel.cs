/*
 * Billing cancel notice with no fields and no Serialize override here.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleBillingCancel : YMPacketBase
    {
        public YMMMPacketGoogleBillingCancel()
            : base((int)PacketType.YMMM_PKT_GOOGLE_BILLING_CANCEL)
        {
        }
    }
}
