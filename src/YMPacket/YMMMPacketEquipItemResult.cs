using YMEnum;

namespace YMPacket
{
    /// <summary>
    /// Equip reply. It names the item put on and the item taken out of the same slot, plus the bag
    /// index the taken-out item now has.
    /// </summary>
    public class YMMMPacketEquipItemResult : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public long m_CharacterSN;                                          // 착용하려는 캐릭터의 SN
        public YMPacketUserStat m_UserStat;                                 // 유저 스탯
        public long m_EquipItemUniqueID;                                    // 착용하려는 아이템의 고유키
        public long m_UnEquipItemUniqueID;                                  // 캐릭터의 해당슬롯 아이템 고유키
        public short m_UnEquipItemBagIndex;                                 // 교체된 아이템 가방위치
        public byte m_EffectItemSlotIndex;                                  // 캐릭터의 변경되는 슬롯

        public YMMMPacketEquipItemResult()
            : base((int)PacketType.YMMM_PKT_EQUIP_ITEM_RESULT)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt64(ref m_CharacterSN);

            WriteUserType(ref m_UserStat);

            WriteInt64(ref m_EquipItemUniqueID);

            WriteInt64(ref m_UnEquipItemUniqueID);

            WriteShort(ref m_UnEquipItemBagIndex);

            // The changed slot index is a single byte and is written last.
            WriteByte(ref m_EffectItemSlotIndex);
        }

        /// <summary>
        /// SUCCESS is 0, so a result left at its default value reads as success. New codes go after
        /// ERROR_SAME_ITEM_ID to keep existing values.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS                 = 0,            // 성공
            ERROR_LEVEL_LIMIT,                      // 레벨이 모자람
            ERROR_NOT_IN_THE_ROOM,                  // 방에 들어와있지 않은 경우
            ERROR_USING_ITEM,                       // 아이템이 유저가 쓰고 있지 않아요 (내 소유가 아님)
            ERROR_SELECT_CHARACTER,                 // 캐릭터를 선택해 주세요
            ERROR_NOT_HAVE_ITEM,                    // 아이템 정보를 유저가 가지고 있지 않아요 (내 소유가 아님)
            ERROR_INVALED_ITEM_ID,                  // 잘못된 아이템ID
            ERROR_INVALED_ITEM,                     // 잘못된 아이템
            ERROR_NOT_EMPTY_SLOT,                   // 슬롯이 비지 않았어요
            ERROR_SAME_ITEM_ID,                     // 같은 스킬을 착용할 수 없어요
        }
    }
}
