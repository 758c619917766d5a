using YMEnum;

namespace YMPacket
{
    /// <summary>
    /// Unequip reply: character serial, updated stat, removed item key and the bag index it went
    /// to.
    /// </summary>
    public class YMMMPacketUnEquipItemResult : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public long m_CharacterSN;                                          // 해제하려는 캐릭터의 SN
        public YMPacketUserStat m_UserStat;                                 // 유저 스탯
        public long m_UnEquipItemUniqueID;                                  // 해제하려는 아이템의 고유키
        public short m_UnEquipItemBagIndex;                                 // 해제된 아이템 가방위치

        public YMMMPacketUnEquipItemResult()
            : base((int)PacketType.YMMM_PKT_UNEQUIP_ITEM_RESULT)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt64(ref m_CharacterSN);

            WriteUserType(ref m_UserStat);

            WriteInt64(ref m_UnEquipItemUniqueID);

            WriteShort(ref m_UnEquipItemBagIndex);
        }

        /// <summary>
        /// SUCCESS is 0, so a result left at its default reads as success. ERROR_FULL_BAG is the
        /// case where the item has no bag place to go to.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS                 = 0,            // 성공
            ERROR_NOT_IN_THE_ROOM,                  // 방에 들어와있지 않은 경우
            ERROR_SELECT_CHARACTER,                 // 캐릭터를 선택해 주세요
            ERROR_NOT_HAVE_ITEM,                    // 아이템 정보를 유저가 가지고 있지 않아요 (내 소유가 아님)
            ERROR_INVALED_ITEM_ID,                  // 아이템 ID 가 잘못되었어요
            ERROR_NONE_EQUIP,                       // 착용중인 아이템이 없어요
            ERROR_FULL_BAG,                         // 가방이 가득 찼어요
        }
    }
}
