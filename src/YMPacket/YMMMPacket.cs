/*
 * Defines the message types this program puts on the wire, one class per message. Each class
 * derives from YMPacketBase and passes its own PacketType value to the base constructor. Messages
 * with a body override Serialize and call the base Write helpers one field at a time, so the order
 * of those calls is the message layout. Result codes are byte-backed enums nested inside each
 * reply class under the same name, YMMMPacketResultType, but each class numbers its values on its
 * own: SUCCESS is 1 in YMMMPacketSaveMapAck and 0 in YMMMPacketUserEquipItemAck. Classes that do
 * not override Serialize are identified by their PacketType value alone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace YMPacket
{
    /// <summary>
    /// Body is a single list of quest entries and nothing else, so its layout is whatever WriteList
    /// produces for YMPacketUpdaqteUserQuestInfo.
    /// </summary>
    public class YMMMPacketReceivedQuestUpdate : YMPacketBase
    {
        public List<YMPacketUpdaqteUserQuestInfo> m_UpdateUserQuestInfos;
        public YMMMPacketReceivedQuestUpdate() : base((int)PacketType.YMMM_RECEIVED_QUEST_UPDATE) { }

        public override void Serialize()
        {
            WriteList<YMPacketUpdaqteUserQuestInfo>(ref m_UpdateUserQuestInfos);
        }
    }

    /// <summary>
    /// Both fields are bool and are written back to back, so swapping the two WriteBool calls would
    /// swap their meaning on the wire with no compile error.
    /// </summary>
    public class YMMMLoadUserDataCompletion : YMPacketBase
    {
        public bool m_IsReconnect;
        public bool m_IsRoom;
        public YMMMLoadUserDataCompletion() : base((int)PacketType.YMMM_LOAD_USER_DATA_COMPLETION) { }

        public override void Serialize()
        {
            WriteBool(ref m_IsReconnect);
            WriteBool(ref m_IsRoom);
        }
    }

    /// <summary>
    /// This class and the others like it below add no fields and do not override Serialize, so the
    /// base class decides what goes out with the PacketType given here.
    /// </summary>
    public class YMMMPacketServerTimeReq : YMPacketBase
    {
        public YMMMPacketServerTimeReq() : base((int)PacketType.YMMM_SERVERTIME_REQ) { }
    }

    public class YMMMPacketUserInfoReq : YMPacketBase
    {
        public YMMMPacketUserInfoReq() : base((int)PacketType.YMMM_USER_INFO_REQ) { }
    }

    public class YMMMPacketCharacterListReq : YMPacketBase
    {
        public YMMMPacketCharacterListReq() : base((int)PacketType.YMMM_CHARACTER_LIST_REQ) { }
    }

    public class YMMMPacketItemListReq : YMPacketBase
    {
        public YMMMPacketItemListReq() : base((int)PacketType.YMMM_ITEM_LIST_REQ) { }
    }

    public class YMMMPacketMailListReq : YMPacketBase
    {
        public YMMMPacketMailListReq() : base((int)PacketType.YMMM_MAIL_LIST_REQ) { }
    }

    public class YMMMPacketUserMessageListReq : YMPacketBase
    {
        public YMMMPacketUserMessageListReq() : base((int)PacketType.YMMM_USER_MESSAGE_LIST_REQ) { }
    }

    public class YMMMPacketUserMapListReq : YMPacketBase
    {
        public YMMMPacketUserMapListReq() : base((int)PacketType.YMMM_USER_MAP_LIST_REQ) { }
    }

    public class YMMMPacketUserReceivedQuestListReq : YMPacketBase
    {
        public YMMMPacketUserReceivedQuestListReq() : base((int)PacketType.YMMM_USER_RECEIVED_QUEST_LIST_REQ) { }
    }

    public class YMMMPacketKakaoInviteReq : YMPacketBase
    {
        public YMMMPacketKakaoInviteReq() : base((int)PacketType.YMMM_KAKAO_INVITE_REQ) { }
    }

    public class YMMMPacketUnusedItemReq : YMPacketBase
    {
        public YMMMPacketUnusedItemReq() : base((int)PacketType.YMMM_UNUSED_ITEM_REQ) { }
    }

    /// <summary>
    /// Body is one result byte. If m_Result is never assigned it holds the enum default, NONE (0).
    /// </summary>
    public class YMMMPacketForceDisconnect : YMPacketBase
    {
        /// <summary>
        /// Byte is the underlying type so WriteByte&lt;T&gt; can write the value as a single byte.
        /// NONE is 0 and USER_CONNECTED is 1.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,
            USER_CONNECTED
        }

        public YMMMPacketResultType m_Result;
        public YMMMPacketForceDisconnect() : base((int)PacketType.YMMM_FORCE_DISCONNECT) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
        }
    }

    /// <summary>
    /// Has the largest body of any request here: six numbers, a flag, a fixed-size string and three
    /// lists. Its reply, YMMMPacketSaveMapAck, uses the same index field and the same string size.
    /// </summary>
    public class YMMMPacketSaveMapReq : YMPacketBase
    {
        public int m_SaveIndex;
        public int m_AddPlayTime;
        public int m_HighDepth;
        public long m_AddScore;
        public long m_CharacterSN;
        public int m_AddCharacterEXP;
        public bool m_IsDie;
        public string m_FileHash;
        public List<YMPacketUseItemInfo> m_UseItemInfos;
        public List<YMPacketMineralInfo> m_MineralInfos;
        public List<YMPacketCounterInfo> m_CounterInfos;
        public YMMMPacketSaveMapReq() : base((int)PacketType.YMMM_SAVEMAP_REQ) { }

        /// <summary>
        /// The widths in order are int, int, int, long, long, int, then bool. If one field changes
        /// width, for example m_AddScore going from long to int, every field written after it
        /// moves.
        /// </summary>
        public override void Serialize()
        {
            WriteInt(ref m_SaveIndex);
            WriteInt(ref m_AddPlayTime);
            WriteInt(ref m_HighDepth);
            WriteInt64(ref m_AddScore);
            WriteInt64(ref m_CharacterSN);
            WriteInt(ref m_AddCharacterEXP);
            WriteBool(ref m_IsDie);
            // Written with the narrow WriteStringArray, not the WriteWStringArray used for
            // nicknames and messages further down. The size argument is 64, the same value the ack
            // passes for its own m_FileHash.
            WriteStringArray(ref m_FileHash, 64);
            // The three lists are written one after another in this fixed order, with the element
            // type of each given explicitly.
            WriteList<YMPacketUseItemInfo>(ref m_UseItemInfos);
            WriteList<YMPacketMineralInfo>(ref m_MineralInfos);
            WriteList<YMPacketCounterInfo>(ref m_CounterInfos);
        }
    }
    
    public class YMMMPacketSaveMapAck : YMPacketBase
    {
        /// <summary>
        /// Values run from NONE = 0 to ERROR_LOCATION = 5. The success codes are 1 and 3, so a test
        /// that compares only against SUCCESS treats SUCCESS_RELOAD_ITEMS (3) as a non-match.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,                   //실패
            SUCCESS,                //성공
            ERROR_DB,               //DB 에러
            SUCCESS_RELOAD_ITEMS,   //성공(아이템 리로드 필요)
            ERROR_TIME,             //시간 체크 에러
            ERROR_LOCATION          //장소 체크 에러
        }

        public YMMMPacketResultType m_Result;
        public int m_SaveIndex;
        public int m_Cash;
        public int m_Money;
        public int m_PlayTime;
        public int m_HighDepth;
        public long m_Score;
        public long m_WeekScore;
        public long m_CharacterSN;
        public int m_CharacterEXP;
        public string m_FileHash;
        public List<YMPacketMineralInfo> m_UpdateInfos;
        public List<YMPacketMonsterInfo> m_UpdateMonsterInfos;

        public YMMMPacketSaveMapAck() : base((int)PacketType.YMMM_SAVEMAP_ACK) { }

        /// <summary>
        /// The result byte comes first, then eight numbers, the 64-size string and two lists.
        /// m_SaveIndex comes straight after the result, so a reply can be matched to the request
        /// that carried the same index.
        /// </summary>
        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt(ref m_SaveIndex);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteInt(ref m_PlayTime);
            WriteInt(ref m_HighDepth);
            WriteInt64(ref m_Score);
            WriteInt64(ref m_WeekScore);
            WriteInt64(ref m_CharacterSN);
            WriteInt(ref m_CharacterEXP);
            WriteStringArray(ref m_FileHash, 64);
            WriteList<YMPacketMineralInfo>(ref m_UpdateInfos);
            WriteList<YMPacketMonsterInfo>(ref m_UpdateMonsterInfos);
        }
    }

    public class YMMMPacketUserCounterListReq : YMPacketBase
    {
        public YMMMPacketUserCounterListReq() : base((int)PacketType.YMMM_USER_COUNTER_LIST_REQ) { }
    }

    /// <summary>
    /// Result byte, then a list of YMPacketCounterInfo. This is the same element type the save
    /// request sends in m_CounterInfos.
    /// </summary>
    public class YMMMPacketUserCounterListAck : YMPacketBase
    {
        /// <summary>
        /// NONE 0, SUCCESS 1, ERROR_USER_COUNTER 2. These values belong to this class only.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,                   //실패
            SUCCESS,                //성공
            ERROR_USER_COUNTER,     //전체 카운터 정보
        }

        public YMMMPacketResultType m_Result;
        public List<YMPacketCounterInfo> m_CounterInfos;

        public YMMMPacketUserCounterListAck() : base((int)PacketType.YMMM_USER_COUNTER_LIST_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteList<YMPacketCounterInfo>(ref m_CounterInfos);
        }
    }

    public class YMMMPacketUserBankListReq : YMPacketBase
    {
        public YMMMPacketUserBankListReq() : base((int)PacketType.YMMM_USER_BUNK_LIST_REQ) { }
    }

    /// <summary>
    /// Result byte followed by a list of YMPacketBankItemInfo. The same two-step shape is used by
    /// the other list replies below.
    /// </summary>
    public class YMMMPacketUserBankListAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,                   //실패
            SUCCESS,                //성공
            ERROR_USER_BANK,        //유저 창고 전체
        }

        public YMMMPacketResultType m_Result;
        public List<YMPacketBankItemInfo> m_BankItemInfos;

        public YMMMPacketUserBankListAck() : base((int)PacketType.YMMM_USER_BUNK_LIST_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteList<YMPacketBankItemInfo>(ref m_BankItemInfos);
        }
    }

    /// <summary>
    /// Body is only the update list. The reply sends back a list of the same element type,
    /// YMPacketBankUpdateInfo, after its result byte.
    /// </summary>
    public class YMMMPacketUserBankUpdateReq : YMPacketBase
    {
        public List<YMPacketBankUpdateInfo> m_BankUpdateInfos;
        public YMMMPacketUserBankUpdateReq() : base((int)PacketType.YMMM_USER_BUNK_UPDATE_REQ) { }

        public override void Serialize()
        {
            WriteList<YMPacketBankUpdateInfo>(ref m_BankUpdateInfos);
        }
    }

    public class YMMMPacketUserBankUpdateAck : YMPacketBase
    {
        /// <summary>
        /// NONE is 0 and the three success codes are 2, 3 and 4. ERROR_BANK_SIZE is 1 and ERROR_DB
        /// is 5, so successes and errors do not fall into separate value ranges. A range check such
        /// as "greater than NONE" would count ERROR_BANK_SIZE as a success.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,              //실패
            ERROR_BANK_SIZE,   //창고 공간 부족
            SUCCESS_ALL,       //모두 성공
            SUCCESS_IN_BANK,   //창고 넣기 성공
            SUCCESS_OUT_BANK,  //창고 빼기 성공
            ERROR_DB           //DB 에러
        }

        public YMMMPacketResultType m_Result;
        public List<YMPacketBankUpdateInfo> m_BankUpdateInfos;
        public YMMMPacketUserBankUpdateAck() : base((int)PacketType.YMMM_USER_BUNK_UPDATE_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteList<YMPacketBankUpdateInfo>(ref m_BankUpdateInfos);
        }
    }

    /// <summary>
    /// Identifies a combination with one int id and two 64-bit item unique ids, written in that
    /// order.
    /// </summary>
    public class YMMMPacketComposeReq : YMPacketBase
    {
        public int m_ComposeID;
        public long m_TargetItemUniqueID;
        public long m_MaterialItemUniqueID;
        public YMMMPacketComposeReq() : base((int)PacketType.YMMM_COMPOSE_REQ) { }

        public override void Serialize()
        {
            WriteInt(ref m_ComposeID);
            WriteInt64(ref m_TargetItemUniqueID);
            WriteInt64(ref m_MaterialItemUniqueID);
        }
    }

    public class YMMMPacketComposeAck : YMPacketBase
    {
        /// <summary>
        /// ERROR_CASH is 2 and ERROR_DB is 7. The same names have different numbers in
        /// YMMMPacketComposeExpAck, which inserts an extra value.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_CASH,         //캐시 부족
            ERROR_MONEY,        //머니 부족
            ERROR_FULL_BAG,     //꽉 찼음
            ERROR_ITEM_COUNT,   //펫 엔딩 뭡니까 캐릭터중복
            ERROR_COMPOSE,      //일치하는 조합 없음
            ERROR_DB            //DB 에러
        }

        public YMMMPacketResultType m_Result;
        public long m_ComposeItemUniqueID;
        public long m_MaterialItemUniqueID;
        public bool m_IsCharacter;
        public int m_ComposeItemID;
        public int m_ComposeItemCount;
        /// <summary>
        /// Declared as a byte, so it goes through the non-generic WriteByte and can hold only 0 to
        /// 255.
        /// </summary>
        public byte m_ComposeEnchantCount;
        public int m_ComposeAddEnchantPercent;
        public int m_Cash;
        public int m_Money;
        /// <summary>
        /// m_ItemUniqueIDs and m_ItemCount are separate lists, written back to back. Nothing in
        /// this class ties their lengths together.
        /// </summary>
        public List<long> m_ItemUniqueIDs;
        public List<int> m_ItemCount;
        public int m_ComposeItemEXP;
        public YMPacketUserStat m_UserStat;

        public YMMMPacketComposeAck() : base((int)PacketType.YMMM_COMPOSE_ACK) { }

        /// <summary>
        /// Order: result byte, two longs, a bool, two ints, one raw byte, three ints, a long list,
        /// an int list, one int, then the user-stat structure. Inserting a field anywhere in this
        /// sequence moves everything after it.
        /// </summary>
        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt64(ref m_ComposeItemUniqueID);
            WriteInt64(ref m_MaterialItemUniqueID);
            WriteBool(ref m_IsCharacter);
            WriteInt(ref m_ComposeItemID);
            WriteInt(ref m_ComposeItemCount);
            WriteByte(ref m_ComposeEnchantCount);
            WriteInt(ref m_ComposeAddEnchantPercent);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteInt64List(ref m_ItemUniqueIDs);
            WriteIntList(ref m_ItemCount);
            WriteInt(ref m_ComposeItemEXP);
            // m_UserStat is written last as one nested structure through WriteUserType, not field
            // by field here.
            WriteUserType<YMPacketUserStat>(ref m_UserStat);
        }
    }
    
    /// <summary>
    /// Sends the target id, a bool that tells the two kinds of target apart, and materials as two
    /// parallel lists (ids and counts), then m_UseExp. The reply echoes m_TargetItemUniqueID,
    /// m_IsCharacter and m_UseExp.
    /// </summary>
    public class YMMMPacketComposeExpReq : YMPacketBase
    {
        public long m_TargetItemUniqueID;
        public bool m_IsCharacter;
        public List<long> m_MaterialItemUniqueIDs;
        public List<int> m_MaterialItemCount;
        public int m_UseExp;

        public YMMMPacketComposeExpReq() : base((int)PacketType.YMMM_COMPOSE_EXP_REQ) { }

        public override void Serialize()
        {
            WriteInt64(ref m_TargetItemUniqueID);
            WriteBool(ref m_IsCharacter);
            // Ids and counts travel as separate lists, so their pairing depends on both being
            // filled in the same order.
            WriteInt64List(ref m_MaterialItemUniqueIDs);
            WriteIntList(ref m_MaterialItemCount);
            WriteInt(ref m_UseExp);
        }
    }

    public class YMMMPacketComposeExpAck : YMPacketBase
    {
        /// <summary>
        /// ERROR_NOT_HAVE_ITEM takes slot 2, which pushes each later name one higher than in
        /// YMMMPacketComposeAck. ERROR_CASH is 3 here but 2 there, and ERROR_DB is 8 here but 7
        /// there. ERROR_EXP, at 9, has no counterpart in that enum.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_NOT_HAVE_ITEM,//아이템이 없음
            ERROR_CASH,         //캐시 부족
            ERROR_MONEY,        //머니 부족
            ERROR_FULL_BAG,     //꽉 찼음
            ERROR_ITEM_COUNT,   //펫 엔딩 뭡니까 캐릭터중복
            ERROR_COMPOSE,      //일치하는 조합 없음
            ERROR_DB,           //DB 에러
            ERROR_EXP           //너무 많은 exp가 왔음
        }

        public YMMMPacketResultType m_Result;
        public long m_TargetItemUniqueID;
        public bool m_IsCharacter;
        public int m_ItemExp;
        public int m_Cash;
        public int m_Money;
        public List<long> m_ItemUniqueIDs;
        public List<int> m_ItemCount;
        public YMPacketUserStat m_UserStat;
        public int m_UseExp;

        public YMMMPacketComposeExpAck() : base((int)PacketType.YMMM_COMPOSE_EXP_ACK) { }

        /// <summary>
        /// m_UseExp is written after the user-stat structure, at the very end. Any field added
        /// before it moves it, even though it is declared last.
        /// </summary>
        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt64(ref m_TargetItemUniqueID);
            WriteBool(ref m_IsCharacter);
            WriteInt(ref m_ItemExp);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteInt64List(ref m_ItemUniqueIDs);
            WriteIntList(ref m_ItemCount);
            WriteUserType<YMPacketUserStat>(ref m_UserStat);
            WriteInt(ref m_UseExp);
        }
    }

    /// <summary>
    /// Body is the unique id of the item to equip. The reply echoes the id and adds a result and
    /// the user stats.
    /// </summary>
    public class YMMMPacketUserEquipItemReq : YMPacketBase
    {
        public long m_EquipItemUniqueID;
        public YMMMPacketUserEquipItemReq() : base((int)PacketType.YMMM_USER_EQUIP_ITEM_REQ) { }

        public override void Serialize()
        {
            WriteInt64(ref m_EquipItemUniqueID);
        }
    }

    public class YMMMPacketUserEquipItemAck : YMPacketBase
    {
        /// <summary>
        /// SUCCESS is 0 here, so a reply whose m_Result is never assigned reads as SUCCESS, not as
        /// a failure. ERROR_DB, the last value, is 7.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS,            //성공
            ERROR_LEVEL_LIMIT,  //장착 레벨 제한
            ERROR_NOT_IN_THE_ROOM, //방에 있지않음
            ERROR_USING_ITEM,   //이미 착용중임
            ERROR_NOT_HAVE_ITEM,   //착용한 아이템이 없음
            ERROR_INVALED_ITEM_ID,  //장착 불가능 아이템ID
            ERROR_INVALED_ITEM, //장착 불가능 아이템
            ERROR_DB
        }

        public YMMMPacketResultType m_Result;
        public long m_EquipItemUniqueID;
        public YMPacketUserStat m_UserStat;
        public YMMMPacketUserEquipItemAck() : base((int)PacketType.YMMM_USER_EQUIP_ITEM_ACK) { }

        /// <summary>
        /// Result byte, the echoed 64-bit item id, then the user-stat structure.
        /// </summary>
        public override void Serialize() 
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt64(ref m_EquipItemUniqueID);
            WriteUserType<YMPacketUserStat>(ref m_UserStat);
        }
    }

    /// <summary>
    /// Mirror of the equip request: one 64-bit unique id.
    /// </summary>
    public class YMMMPacketUserUnEquipItemReq : YMPacketBase
    {
        public long m_UnEquipItemUniqueID;
        public YMMMPacketUserUnEquipItemReq() : base((int)PacketType.YMMM_USER_UNEQUIP_ITEM_REQ) { }

        public override void Serialize()
        {
            WriteInt64(ref m_UnEquipItemUniqueID);
        }
    }

    public class YMMMPacketUserUnEquipItemAck : YMPacketBase
    {
        /// <summary>
        /// Only two values. SUCCESS is 0 and ERROR_UNEQUIP is 1, so the default value again means
        /// success.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS,        //성공
            ERROR_UNEQUIP   //해제 불가능
        }

        public YMMMPacketResultType m_Result;
        public long m_UnEquipItemUniqueID;
        public YMPacketUserStat m_UserStat;
        public YMMMPacketUserUnEquipItemAck() : base((int)PacketType.YMMM_USER_UNEQUIP_ITEM_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt64(ref m_UnEquipItemUniqueID);
            WriteUserType<YMPacketUserStat>(ref m_UserStat);
        }
    }

    /// <summary>
    /// A list of item unique ids plus a single int that applies to the whole request, not to each
    /// item.
    /// </summary>
    public class YMMMPacketUserUseItemReq : YMPacketBase
    {
        public List<long> m_UseItemUniqueIDs;
        public int m_Param;
        public YMMMPacketUserUseItemReq() : base((int)PacketType.YMMM_USER_USE_ITEM_REQ) { }

        public override void Serialize()
        {
            WriteInt64List(ref m_UseItemUniqueIDs);
            WriteInt(ref m_Param);
        }
    }

    public class YMMMPacketUserUseItemAck : YMPacketBase
    {
        /// <summary>
        /// SUCCESS is 0 and ERROR_DB is 2. Cash and money come after the used-item list, so the
        /// list length decides where they start.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS,            //성공
            ERROR_UNUSED,       //사용불가
            ERROR_DB,
        }

        public YMMMPacketResultType m_Result;
        public List<YMPacketUsedItemInfo> m_UsedItemInfos;
        public int m_Cash;
        public int m_Money;
        public YMMMPacketUserUseItemAck() : base((int)PacketType.YMMM_USER_USE_ITEM_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteList<YMPacketUsedItemInfo>(ref m_UsedItemInfos);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
        }
    }

    /// <summary>
    /// Body is a single bool.
    /// </summary>
    public class YMMMPacketExitClient : YMPacketBase
    {
        public bool m_IsExit;
        public YMMMPacketExitClient() : base((int)PacketType.YMMM_EXIT) { }

        public override void Serialize()
        {
            WriteBool(ref m_IsExit);
        }
    }

    /// <summary>
    /// Body is only the quest id. The reply echoes it along with currency, item and level fields.
    /// </summary>
    public class YMMMPacketQuestGetItemReq : YMPacketBase
    {
        public int m_QuestID;
        public YMMMPacketQuestGetItemReq() : base((int)PacketType.YMMM_QUEST_GET_ITEM_REQ) { }

        public override void Serialize()
        {
            WriteInt(ref m_QuestID);
        }
    }

    public class YMMMPacketQuestGetItemAck : YMPacketBase
    {
        /// <summary>
        /// NONE 0, SUCCESS 1, ERROR_QUEST_COMPLETE 2, ERROR_QUEST_ITEM 3, ERROR_DB 4.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,                   //실패
            SUCCESS,                //성공
            ERROR_QUEST_COMPLETE,   //완료 되지 않은 퀘스트
            ERROR_QUEST_ITEM,       //보상이 없는 퀘스트
            ERROR_DB,
        }
        public YMMMPacketResultType m_Result;
        public int m_QuestID;
        public int m_Cash;
        public int m_Money;
        public long m_UniqueID;
        public int m_ItemID;
        public int m_ItemCount;
        /// <summary>
        /// m_UserLevel is a short and is written with WriteShort. It is the only two-byte field in
        /// this reply, so widening it to int would also mean changing the write call and would
        /// shift m_UserExp.
        /// </summary>
        public short m_UserLevel;
        public int m_UserExp;

        public YMMMPacketQuestGetItemAck() : base((int)PacketType.YMMM_QUEST_GET_ITEM_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt(ref m_QuestID);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteInt64(ref m_UniqueID);
            WriteInt(ref m_ItemID);
            WriteInt(ref m_ItemCount);
            WriteShort(ref m_UserLevel);
            WriteInt(ref m_UserExp);
        }
    }

    /// <summary>
    /// m_BuffType is a plain byte, not an enum. Its values are not defined here, and the reply
    /// echoes the same byte.
    /// </summary>
    public class YMMMPacketGetBuffReq : YMPacketBase
    {
        public byte m_BuffType;
        public YMMMPacketGetBuffReq() : base((int)PacketType.YMMM_GET_BUFF_REQ) { }

        public override void Serialize()
        {
            WriteByte(ref m_BuffType);
        }
    }

    public class YMMMPacketGetBuffAck : YMPacketBase
    {
        /// <summary>
        /// SUCCESS is 0 and ERROR_BUFF_MAX_COUNT is 1.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS,        //성공
            ERROR_BUFF_MAX_COUNT, //최대값 도달
        }
        public byte m_BuffType;
        public long m_ItemUniqueID;
        public int m_ItemCount;
        public YMMMPacketResultType m_Result;
        public YMMMPacketGetBuffAck() : base((int)PacketType.YMMM_GET_BUFF_ACK) { }

        /// <summary>
        /// Unlike the other replies, this one writes m_Result last, after the buff type, item id
        /// and count. Serialize follows the declaration order exactly.
        /// </summary>
        public override void Serialize()
        {
            WriteByte(ref m_BuffType);
            WriteInt64(ref m_ItemUniqueID);
            WriteInt(ref m_ItemCount);
            WriteByte<YMMMPacketResultType>(ref m_Result);
        }
    }

    /// <summary>
    /// m_RankType is a plain byte chosen by the caller, and the reply echoes it right after its
    /// result byte.
    /// </summary>
    public class YMMMPacketRankListReq : YMPacketBase
    {
        public byte m_RankType;
        public YMMMPacketRankListReq() : base((int)PacketType.YMMM_RANK_LIST_REQ) { }

        public override void Serialize()
        {
            WriteByte(ref m_RankType);
        }
    }

    /// <summary>
    /// Result byte, echoed rank type, the caller's score as a long, rank as an int, two 64-bit time
    /// values, then the ranked list. The two time fields are written as raw longs, with no unit
    /// defined here.
    /// </summary>
    public class YMMMPacketRankListAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,
            SUCCESS,
            ERROR_REFRESH_TIME, // 실시간 랭크시 돌리는 중 요청이 들어왔음
            ERROR_DB
        }
        public YMMMPacketResultType m_Result;
        public byte m_RankType;
        public long m_Score;
        public int m_UserRank;
        public long m_TopRankDataTime;
        public long m_ResetTime;
        public List<YMPacketRankInfo> m_RankInfos;
        public YMMMPacketRankListAck() : base((int)PacketType.YMMM_RANK_LIST_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteByte(ref m_RankType);
            WriteInt64(ref m_Score);
            WriteInt(ref m_UserRank);
            WriteInt64(ref m_TopRankDataTime);
            WriteInt64(ref m_ResetTime);
            WriteList<YMPacketRankInfo>(ref m_RankInfos);
        }
    }

    /// <summary>
    /// The target is a YMUSN structure written through WriteUserType, not a plain number.
    /// </summary>
    public class YMMMPacketRankDetailInfoReq : YMPacketBase
    {
        public YMUSN m_USN;
        public YMMMPacketRankDetailInfoReq() : base((int)PacketType.YMMM_RANK_DETAIL_REQ) { }

        public override void Serialize()
        {
            WriteUserType<YMUSN>(ref m_USN);
        }
    }

    /// <summary>
    /// Result byte followed by one YMPacketRankDetail structure, written whole through
    /// WriteUserType.
    /// </summary>
    public class YMMMPacketRankDetailInfoAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,                   //실패
            SUCCESS,                //성공
            ERROR_DB                //DB 에러
        }

        public YMMMPacketResultType m_Result;
        public YMPacketRankDetail m_RankDetailInfo;
        public YMMMPacketRankDetailInfoAck() : base((int)PacketType.YMMM_RANK_DETAIL_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteUserType<YMPacketRankDetail>(ref m_RankDetailInfo);
        }
    }

    /// <summary>
    /// Despite the plural name, m_UseItemUniqueIDs is a single 64-bit value written with
    /// WriteInt64. It is followed by two floats and a list of click entries.
    /// </summary>
    public class YMMMPacketUseMonsterGoldItemReq : YMPacketBase
    {
        public long m_UseItemUniqueIDs;
        public float m_NewCoin;
        public float m_TimePerSec;
        public List<YMPacketClickMonsterInfo> m_ClickInfos;
        public YMMMPacketUseMonsterGoldItemReq() : base((int)PacketType.YMMM_USE_MONSTER_GOLD_ITEM_REQ) { }

        public override void Serialize()
        {
            WriteInt64(ref m_UseItemUniqueIDs);
            // WriteFloat is used only in this request. These are the only float fields among these
            // messages.
            WriteFloat(ref m_NewCoin);
            WriteFloat(ref m_TimePerSec);
            WriteList<YMPacketClickMonsterInfo>(ref m_ClickInfos);
        }
    }

    public class YMMMPacketUseMonsterGoldItemAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            SUCCESS,            //성공
            ERROR_UNUSED,       //사용불가
            ERROR_DB
        }

        /// <summary>
        /// SUCCESS is 0 here, so an unset result means success. m_MonsterClickCount is a short and
        /// is written last with WriteShort.
        /// </summary>
        public YMMMPacketResultType m_Result;
        public long m_UseItemUniqueID;
        public long m_RechargeStartTime;
        public int m_UseItemCount;
        public int m_Cash;
        public int m_Money;
        public short m_MonsterClickCount;
        public YMMMPacketUseMonsterGoldItemAck() : base((int)PacketType.YMMM_USE_MONSTER_GOLD_ITEM_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt64(ref m_UseItemUniqueID);
            WriteInt64(ref m_RechargeStartTime);
            WriteInt(ref m_UseItemCount);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteShort(ref m_MonsterClickCount);
        }
    }

    /// <summary>
    /// A bool followed by an int item id.
    /// </summary>
    public class YMMMResurrectionReq : YMPacketBase
    {
        public bool m_IsPenalty;
        public int m_BuyItemID;
        public YMMMResurrectionReq() : base((int)PacketType.YMMM_RESURRECTION_REQ) { }

        public override void Serialize()
        {
            WriteBool(ref m_IsPenalty);
            WriteInt(ref m_BuyItemID);
        }
    }

    public class YMMMResurrectionAck : YMPacketBase
    {
        /// <summary>
        /// NONE 0, SUCCESS 1, ERROR_ITEM 2, ERROR_DB 3.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_ITEM,         //장비,캐릭,팻 제거 불가능 아이템
            ERROR_DB
        }
        public YMMMPacketResultType m_Result;
        public long m_Score;
        public int m_Cash;
        public int m_Money;
        public long m_WeekScore;
        public YMMMResurrectionAck() : base((int)PacketType.YMMM_RESURRECTION_ACK) { }

        /// <summary>
        /// The two 64-bit score fields are not adjacent. m_Score comes right after the result and
        /// m_WeekScore comes last, after the two ints.
        /// </summary>
        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt64(ref m_Score);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteInt64(ref m_WeekScore);
        }
    }

    /// <summary>
    /// Body is only a quest id. The reply returns m_SelectAchivementID and the user stats, not the
    /// quest id.
    /// </summary>
    public class YMMMChangeAppellationReq : YMPacketBase
    {
        public int m_QuestID;
        public YMMMChangeAppellationReq() : base((int)PacketType.YMMM_CHANGE_APPELLATION_REQ) { }

        public override void Serialize()
        {
            WriteInt(ref m_QuestID);
        }
    }

    public class YMMMChangeAppellationAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_QUEST,        //완료되지 않은 퀘스트 도전
        }
        public YMMMPacketResultType m_Result;
        public int m_SelectAchivementID;
        public YMPacketUserStat m_UserStat;
        public YMMMChangeAppellationAck() : base((int)PacketType.YMMM_CHANGE_APPELLATION_ACK) { }

        /// <summary>
        /// Result byte, one int id, then the user-stat structure.
        /// </summary>
        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt(ref m_SelectAchivementID);
            WriteUserType<YMPacketUserStat>(ref m_UserStat);
        }
    }

    /// <summary>
    /// No fields and no Serialize override.
    /// </summary>
    public class YMMMPacketPing : YMPacketBase
    {
        public YMMMPacketPing() : base((int)PacketType.YMMM_PING) { }
    }

    /// <summary>
    /// Body is one int amount.
    /// </summary>
    public class YMMMWebRewardCash : YMPacketBase
    {
        public int m_Cash;
        public YMMMWebRewardCash() : base((int)PacketType.YMMM_WEB_REWARD_CASH) { }

        public override void Serialize()
        {
            WriteInt(ref m_Cash);
        }
    }

    /// <summary>
    /// m_DeleteTime is a raw long written after the result byte. Its unit is not defined here.
    /// </summary>
    public class YMMMPacketChatError : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,
            ERROR_CHAT_LIMIT // 채팅 제한
        }
        public YMMMPacketResultType m_Result;
        public long m_DeleteTime;
        public YMMMPacketChatError() : base((int)PacketType.YMMM_CHAT_ERROR) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt64(ref m_DeleteTime);
        }
    }

    /// <summary>
    /// NONE 0, SUCCESS 1, ERROR_COMMAND 2. The message text that follows uses the wide string
    /// writer with a size argument of 128.
    /// </summary>
    public class YMMMPacketMasterCommandResult : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,
            SUCCESS,
            ERROR_COMMAND
        }
        public YMMMPacketResultType m_Result;
        public string m_Message;
        public YMMMPacketMasterCommandResult() : base((int)PacketType.YMMM_MASTER_COMMAND_RESULT) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteWStringArray(ref m_Message, 128);
        }
    }


    /// <summary>
    /// Carries no fields. Its PacketType constant is a YMM_ value, not YMMM_, but it derives from
    /// YMPacketBase like every other class here.
    /// </summary>
    public class YMMServerStateReq : YMPacketBase
    {
        public YMMServerStateReq() : base((int)PacketType.YMM_SERVER_STATE_REQ) { }
    }

    /// <summary>
    /// Result byte followed by three int counters, written in declaration order.
    /// </summary>
    public class YMMServerStateAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,
            SUCCESS,
            ERROR_MASTER
        }
        public YMMMPacketResultType m_Result;
        public int m_UserCount;
        public int m_UsingObjectCount;
        public int m_UsingRoomCount;
        public YMMServerStateAck() : base((int)PacketType.YMM_SERVER_STATE_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteInt(ref m_UserCount);
            WriteInt(ref m_UsingObjectCount);
            WriteInt(ref m_UsingRoomCount);
        }
    }

    /// <summary>
    /// A 64-bit item unique id followed by an int count. Its PacketType constant is YMM_USED_ITEM.
    /// </summary>
    public class YMMMUsedItem : YMPacketBase
    {
        public long m_ItemUniqueID;
        public int m_ItemCount;
        public YMMMUsedItem() : base((int)PacketType.YMM_USED_ITEM) { }

        public override void Serialize()
        {
            WriteInt64(ref m_ItemUniqueID);
            WriteInt(ref m_ItemCount);
        }
    }

    public class YMMMBuyLimitListReq : YMPacketBase
    {
        public YMMMBuyLimitListReq() : base((int)PacketType.YMMM_BUY_LIMIT_LIST_REQ) { }
    }

    /// <summary>
    /// Result byte followed by a list of YMPacketUserBuyLimitInfo.
    /// </summary>
    public class YMMMBuyLimitListAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_BUY_LIMIT_LIST// 구매제한 리스트 ERROR
        }
        public YMMMPacketResultType m_Result;
        public List<YMPacketUserBuyLimitInfo> m_BuyLimitInfos;

        public YMMMBuyLimitListAck() : base((int)PacketType.YMMM_BUY_LIMIT_LIST_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteList<YMPacketUserBuyLimitInfo>(ref m_BuyLimitInfos);
        }
    }

    /// <summary>
    /// Sends one YMPacketUserBuyLimitInfo through WriteUserType, while the list reply sends many of
    /// the same type through WriteList.
    /// </summary>
    public class YMMMBuyLimitUpdate : YMPacketBase
    {
        public YMPacketUserBuyLimitInfo m_UpdateBuyLimitInfo;

        public YMMMBuyLimitUpdate() : base((int)PacketType.YMMM_BUY_LIMIT_UPDATE) { }

        public override void Serialize()
        {
            WriteUserType<YMPacketUserBuyLimitInfo>(ref m_UpdateBuyLimitInfo);
        }
    }

    public class YMMMTableItemUpdateReq : YMPacketBase
    {
        public YMMMTableItemUpdateReq() : base((int)PacketType.YMMM_TABLE_ITEM_UPDATE_REQ) { }
    }

    /// <summary>
    /// Result byte followed by a list of YMPacketTableItemUpdateInfo. ERROR_LIST is 2.
    /// </summary>
    public class YMMMTableItemUpdateAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_LIST,         //리스트 ERROR
        }

        public YMMMPacketResultType m_Result;
        public List<YMPacketTableItemUpdateInfo> m_TableItemUpdateInfos;

        public YMMMTableItemUpdateAck() : base((int)PacketType.YMMM_TABLE_ITEM_UPDATE_ACK) { }

        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteList<YMPacketTableItemUpdateInfo>(ref m_TableItemUpdateInfos);
        }
    }

    /// <summary>
    /// The nickname goes through the wide writer with a size argument of 9. The reply uses the same
    /// size for its echoed name.
    /// </summary>
    public class YMMMChangeNicknameReq : YMPacketBase
    {
        public string m_NickName;
        public YMMMChangeNicknameReq() : base((int)PacketType.YMMM_CHANGE_NICKNAME_REQ) { }

        public override void Serialize()
        {
            WriteWStringArray(ref m_NickName, 9);
        }
    }

    public class YMMMChangeNicknameAck : YMPacketBase
    {
        /// <summary>
        /// Values run from NONE = 0 to ERROR_DB = 6. ERROR_SAME_NAME is 4 and ERROR_MONEY is 5.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_ITEM_ID,      //아이템 ID 에러
            ERROR_NICKNAME,     //닉네임 에러
            ERROR_SAME_NAME,    //중복 닉네임 에러
            ERROR_MONEY,        //머니 부족
            ERROR_DB
        }

        public YMMMPacketResultType m_Result;
        public string m_NickName;
        public int m_Cash;

        public YMMMChangeNicknameAck(): base((int)PacketType.YMMM_CHANGE_NICKNAME_ACK) { }

        /// <summary>
        /// Result byte, the echoed nickname, then cash as an int.
        /// </summary>
        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteWStringArray(ref m_NickName, 9);
            WriteInt(ref m_Cash);
        }
    }


    /// <summary>
    /// No fields and no Serialize override, so only its PacketType identifies it.
    /// </summary>
    public class YMMMPacketResetWeekRank : YMPacketBase
    {
        public YMMMPacketResetWeekRank() : base((int)PacketType.YMMM_RESET_WEEK_RANK) { }
    }

    /// <summary>
    /// Request with no body. The reply below carries the buddy list.
    /// </summary>
    public class YMMMPacketUserBuddyListReq : YMPacketBase
    {
        public YMMMPacketUserBuddyListReq() : base((int)PacketType.YMMM_BUDDY_LIST_REQ) { }
    }

    public class YMMMPacketUserBuddyListAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE,               //실패
            SUCCESS,            //성공
            ERROR_LIST,         // list error
        }

        public YMMMPacketResultType m_Result;
        public List<YMPacketUserBuddyInfo> m_BuddyInfos;

        public YMMMPacketUserBuddyListAck() : base((int)PacketType.YMMM_BUDDY_LIST_ACK) { }

        /// <summary>
        /// Result byte followed by a list of YMPacketUserBuddyInfo. This is the same
        /// result-then-list shape as the counter, bank, buy-limit and table-item replies.
        /// </summary>
        public override void Serialize()
        {
            WriteByte<YMMMPacketResultType>(ref m_Result);
            WriteList<YMPacketUserBuddyInfo>(ref m_BuddyInfos);
        }
    }
}
