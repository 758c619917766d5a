/*
 * Defines message classes derived from YMPacketBase, each handing its own fixed constant to the
 * base constructor. Every class except the monster list request overrides Serialize to write its
 * public fields, in declaration order, through the base class's typed Write methods. Requests
 * carry a few identifiers or counts. Acknowledgements start with a byte result code from a nested
 * enum, then the updated balances and state. Composite values go through WriteUserType and
 * WriteList using helper types such as YMPacketMonsterInfo, YMPacketCounterInfo and
 * YMPacketUserStat. Callers must fill the fields before Serialize runs, since nothing here sets
 * defaults or checks values.
 */
using System.Collections.Generic;

namespace YMPacket
{
    public class YMMMPacketBuyBossBoxAck:YMPacketBase
    {
        /// <summary>
        /// Byte-backed codes: NONE is 0, SUCCESS is 1, and each later member is one higher, so
        /// ERROR_LOCATION is 2, ERROR_DB is 13 and ERROR_BUY_BANK is 15; inserting a member
        /// mid-list renumbers every code after it.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_LOCATION , 
            ERROR_INVALED_ITEM_ID, 
            ERROR_INVALED_ITEM_COUNT,
            ERROR_INVALED_ITEM_MONEY,
            ERROR_CASH,  
            ERROR_MONEY,
            ERROR_BUY_BAG,
            ERROR_FULL_ITEM_IN_BAG,
            ERROR_NOT_BUY_STORE,
            EROOR_IS_HAS_CHARACTER,
            ERROR_MIN_LEVEL_LEVEL,
            ERROR_DB,
            ERROR_BUY_COUNT_LIMIT,
            ERROR_BUY_BANK,
            
}

        public YMMMPacketBuyBossBoxAck() : base(4147) { }

        public YMMMPacketResultType m_Result;
        public long       m_UniqueID;
        public int        m_ItemID;
        public int        m_ItemCount;
        public int        m_Cash;
        public int        m_Money;
        public int        m_Stamina;         
        public YMPacketCounterInfo  m_CounterInfos;
        public YMPacketMonsterInfo  m_PacketMonsterInfo;
        public long                 m_MonsterItemUniqueID;
        public int                  m_MonsterItemCount;
        public long                 m_MonsterRechargeStartTime;             

/// <summary>
/// The sequence of Write calls is the layout, so moving or dropping one shifts every later field;
/// the two nested user types sit between m_Stamina and the three monster item fields.
/// </summary>
public override void Serialize()         {
            WriteByte(ref m_Result);
            WriteInt64(ref m_UniqueID);
            WriteInt(ref m_ItemID);
            WriteInt(ref m_ItemCount);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteInt(ref m_Stamina);
            WriteUserType(ref m_CounterInfos);
            WriteUserType(ref m_PacketMonsterInfo);
            WriteInt64(ref m_MonsterItemUniqueID);
            WriteInt(ref m_MonsterItemCount);
            WriteInt64(ref m_MonsterRechargeStartTime);    
        }  
  }

    public class YMMMWebRewardMailItem : YMPacketBase
    {
        public YMMMWebRewardMailItem() : base(4148) { }

        /// <summary>
        /// Carries one embedded YMPacketMailInfo and nothing else, so the message's content is
        /// exactly what that type's Serialize writes.
        /// </summary>
        public YMPacketMailInfo  m_MailInfo;
         


        public override void Serialize()
        {
            WriteUserType(ref m_MailInfo);     
        }
    }

    public class YMMMPacketEnchantGradeReq : YMPacketBase
    {
        public YMMMPacketEnchantGradeReq() : base(4149) { }

        public long  m_ItemUniqueID;


public override void Serialize()
        {
            WriteInt64(ref m_ItemUniqueID);
        }                  
}

    public class YMMMPacketEnchantGradeAck : YMPacketBase
    {
        /// <summary>
        /// Shares its name with the other nested result enums but not their values: here ERROR_DB
        /// is 8, against 13 in the boss box acknowledgement, so a code only means something
        /// together with its enclosing class.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_NOT_IN_THE_ROOM , 
            ERROR_NOT_HAVE_ITEM, 
            ERROR_INVALED_ITEM_ID, 
            ERROR_ENCHANT_INFO,
            ERROR_CASH,  
            ERROR_MONEY,
            ERROR_DB,
}

        public YMMMPacketEnchantGradeAck() : base(4150) { }

        public YMMMPacketResultType  m_Result;
        public long       m_ItemUniqueID;
        /// <summary>
        /// Written with WriteBool, separately from m_Result: the result reports whether the request
        /// was processed, and this field holds the enchant outcome itself.
        /// </summary>
        public bool       m_SucceedEnchant;
        public byte       m_EnchantCount;
        public int        m_AddEnchantPercent;
        public int        m_Cash;
        public int        m_Money;
        /// <summary>
        /// Sent last through WriteUserType, so the eight stat ints follow the money field.
        /// </summary>
        public YMPacketUserStat  m_UserStat;                 



public override void Serialize()
        {
            WriteByte(ref m_Result);
            WriteInt64(ref m_ItemUniqueID);
            WriteBool(ref m_SucceedEnchant);
            WriteByte(ref m_EnchantCount);
            WriteInt(ref m_AddEnchantPercent);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteUserType(ref m_UserStat);    
        }  
}

    /// <summary>
    /// Declares no fields and does not override Serialize, so it carries nothing beyond the value
    /// passed to the base constructor.
    /// </summary>
    public class YMMMPacketUserMonsterListReq : YMPacketBase
    {
        public YMMMPacketUserMonsterListReq() : base(4151) { }
}

    public class YMMMPacketUserMonsterListAck : YMPacketBase
    {
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_MONSTERS , 
  }

        public YMMMPacketUserMonsterListAck() : base(4152) { }

        public YMMMPacketResultType            m_Result;
        public List<YMPacketMonsterInfo>       m_MonsterInfos;  
             



public override void Serialize()
        {
            WriteByte(ref m_Result);
            // Each element is a YMPacketMonsterInfo, whose own Serialize writes MonsterID,
            // MonsterCount and EnchantCount.
            WriteList(ref m_MonsterInfos);
        }  
}

    public class YMMMPacketUserMonsterDeleteReq : YMPacketBase
    {
        public YMMMPacketUserMonsterDeleteReq() : base(4153) { }

        public int    m_MonsterID; 
        /// <summary>
        /// A short, and written with WriteShort; the acknowledgement echoes m_MonsterID and
        /// m_MonsterCount with the same types, so a change here has to be made there as well.
        /// </summary>
        public short  m_MonsterCount;


public override void Serialize()
        {
            WriteInt(ref m_MonsterID);
            WriteShort(ref m_MonsterCount);
        }                  
}

    public class YMMMPacketUserMonsterDeleteAck : YMPacketBase
    {
        /// <summary>
        /// Here ERROR_COUNT is 2 and ERROR_DB is 3.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,
            SUCCESS,  
            ERROR_COUNT , 
            ERROR_DB, 
          
}

        public YMMMPacketUserMonsterDeleteAck() : base(4154) { }

        public YMMMPacketResultType  m_Result;
        public int    m_MonsterID;
        public short  m_MonsterCount;
        public int    m_Cash;
        public int    m_Money;
        public long   m_ItemUniqueID;
        public int    m_ItemCount;
        public long   m_RechargeStartTime;                 



/// <summary>
/// Echoes the request's monster id and count first, then the balances, then the long, int, long
/// group of item id, count and recharge start time.
/// </summary>
public override void Serialize()
        {
            WriteByte(ref m_Result);
            WriteInt(ref m_MonsterID);
            WriteShort(ref m_MonsterCount);
            WriteInt(ref m_Cash);
            WriteInt(ref m_Money);
            WriteInt64(ref m_ItemUniqueID);
            WriteInt(ref m_ItemCount);
            WriteInt64(ref m_RechargeStartTime);    
        }  
}
}
