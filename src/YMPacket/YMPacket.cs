/*
 * Defines the building blocks embedded inside messages: plain classes of public fields, each with
 * a Serialize method that takes the message being built and writes its fields through that
 * message's Write methods. Messages include them through WriteUserType for single values and
 * WriteList for lists. Some nest in turn, such as the quest update wrapping a quest info, the game
 * result holding result bag items, and the rank detail holding user item infos. The order of the
 * Write calls in each Serialize is the order the fields are written, so adding or moving a field
 * changes what every message using that type contains.
 */
using System.Collections.Generic;
using YMNet;

namespace YMPacket
{
    /// <summary>
    /// One server entry. Three wide strings use size arguments 20, 40 and 16 for name, description
    /// and IP, with the port following the IP as a separate int.
    /// </summary>
    public class YMPacketServerListInfo
    {
        public bool    m_IsNoneServer;
        public int     m_ServerIndex;
        public string  m_ServerName;
        public string  m_ServerDesc;
        public byte    m_ServerStatePercent;
        public short   m_MinLevelLimit;
        public short   m_MaxLevelLimit;      
        public string  m_IP;
        public int     m_Port;
        public bool    m_IsVersionError;

        /// <summary>
        /// Fields are passed by ref, which C# allows only for fields and locals, so turning any of
        /// these into a property would stop this from compiling; the same holds for every Serialize
        /// below.
        /// </summary>
        public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteBool(ref m_IsNoneServer);
            PacketBase.WriteInt(ref m_ServerIndex);
            PacketBase.WriteWStringArray(ref m_ServerName, 20);
            PacketBase.WriteWStringArray(ref m_ServerDesc, 40);
            PacketBase.WriteByte(ref m_ServerStatePercent);
            PacketBase.WriteShort(ref m_MinLevelLimit);
            PacketBase.WriteShort(ref m_MaxLevelLimit);
            PacketBase.WriteWStringArray(ref m_IP, 16);
            PacketBase.WriteInt(ref m_Port); 
            PacketBase.WriteBool(ref m_IsVersionError);    
        }
    }

    /// <summary>
    /// CharacterSN and the seven equip slots are longs written with WriteInt64; the slot order
    /// Head, Weapon, Boots, O2, Glove, RingLeft, RingRight is repeated by the int EquipXItemID
    /// fields of YMPacketRoomUserInfo.
    /// </summary>
    public class YMPacketCharacterInfo
    {
        public long   CharacterSN;
        public int    ItemID;
        public short  Level;
        public int    EXP;
        public long   EquipHead;
        public long   EquipWeapon;
        public long   EquipBoots;
        public long   EquipO2;
        public long   EquipGlove;
        public long   EquipRingLeft;
        public long   EquipRingRight;


        public void Serialize(YMPacketBase PacketBase)
        {                                     
            PacketBase.WriteInt64(ref CharacterSN);
            PacketBase.WriteInt(ref ItemID);        
            PacketBase.WriteShort(ref Level);                
            PacketBase.WriteInt(ref EXP);  
            PacketBase.WriteInt64(ref EquipHead);           
            PacketBase.WriteInt64(ref EquipWeapon);           
            PacketBase.WriteInt64(ref EquipBoots);           
            PacketBase.WriteInt64(ref EquipO2);           
            PacketBase.WriteInt64(ref EquipGlove);           
            PacketBase.WriteInt64(ref EquipRingLeft);           
            PacketBase.WriteInt64(ref EquipRingRight);                       
        }
    }

    /// <summary>
    /// An item as written for a bag slot. YMPacketBankItemInfo has the same enchant, exp, effect
    /// and percent fields but writes BankUniqueID in place of ItemUniqueID and has neither BagIndex
    /// nor RechargeStartTime.
    /// </summary>
    public class YMPacketUserItemInfo
    {
        public long   ItemUniqueID;
        public int    ItemID;
        public short  BagIndex;
        public int    ItemCount;
        public byte   EnchantCount;
        public int    Exp;
        public short  ItemEffectID;
        public long   RechargeStartTime;
        public int    AddEnchantPercent;

        public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteInt64(ref ItemUniqueID);
            PacketBase.WriteInt(ref ItemID);
            PacketBase.WriteShort(ref BagIndex);
            PacketBase.WriteInt(ref ItemCount);
            PacketBase.WriteByte(ref EnchantCount); 
            PacketBase.WriteInt(ref Exp);  
            PacketBase.WriteShort(ref ItemEffectID);  
            PacketBase.WriteInt64(ref RechargeStartTime);            
            PacketBase.WriteInt(ref AddEnchantPercent);                       
        }        
    }

    public class YMPacketUserStat
    {
        public int    Strong;
        public int    Speed;
        public int    Defense;
        public int    O2;
        public int    Weight;
        public int    Luck;
        public int    Dex;
        public int    Critical;

        /// <summary>
        /// Eight ints in declaration order from Strong to Critical; YMMMPacketEnchantGradeAck sends
        /// one of these after an enchant attempt.
        /// </summary>
        public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteInt(ref Strong);
            PacketBase.WriteInt(ref Speed);
            PacketBase.WriteInt(ref Defense);
            PacketBase.WriteInt(ref O2);
            PacketBase.WriteInt(ref Weight);
            PacketBase.WriteInt(ref Luck);
            PacketBase.WriteInt(ref Dex);
            PacketBase.WriteInt(ref Critical);          
        }        
    }

    /// <summary>
    /// A player's seat in a room. Its stat block repeats YMPacketUserStat's order but has no Dex,
    /// so copying one into the other field by field leaves Dex behind.
    /// </summary>
    public class YMPacketRoomUserInfo
    {
        public YMUSN  USN;
        public byte   SlotIndex;
        public int    TeamIndex;
        public string NickName;
        public int    CharacterItemID;
        public short  Level;
        public int    Exp;
        public int    Strong;
        public int    Speed;
        public int    Defense;
        public int    O2;
        public int    Weight;
        public int    Luck;
        public int    Critical;
        public int    EquipHeadItemID;                
        public int    EquipWeaponItemID;        
        public int    EquipBootsItemID;        
        public int    EquipO2ItemID;         
        public int    EquipGloveItemID;        
        public int    EquipRingLeftItemID;        
        public int    EquipRingRightItemID;                  
        public long   BestScore;
        public int    WinCount;
        public int    LoseCount;        
        public bool   IsReady;
        public bool   IsRoomMaster;
        public bool   IsPlaying;


        public void Serialize(YMPacketBase PacketBase)
        {                                     
            // YMUSN is written through WriteUserType, as it is in each other type here that
            // carries a USN.
            PacketBase.WriteUserType(ref USN);
            PacketBase.WriteByte(ref SlotIndex);        
            PacketBase.WriteInt(ref TeamIndex); 
            // The size argument 9 for NickName is the same in YMPacketKakaoFriendInfo,
            // YMPacketRankInfo and YMPacketRankDetail, which keeps nickname fields consistent
            // across messages.
            PacketBase.WriteWStringArray(ref NickName, 9);                
            PacketBase.WriteInt(ref CharacterItemID);
            PacketBase.WriteShort(ref Level);            
            PacketBase.WriteInt(ref Exp);            
            PacketBase.WriteInt(ref Strong);            
            PacketBase.WriteInt(ref Speed);
            PacketBase.WriteInt(ref Defense);
            PacketBase.WriteInt(ref O2);
            PacketBase.WriteInt(ref Weight);
            PacketBase.WriteInt(ref Luck);                   
            PacketBase.WriteInt(ref Critical);                   
            PacketBase.WriteInt(ref EquipHeadItemID);            
            PacketBase.WriteInt(ref EquipWeaponItemID);            
            PacketBase.WriteInt(ref EquipBootsItemID);
            PacketBase.WriteInt(ref EquipO2ItemID);
            PacketBase.WriteInt(ref EquipGloveItemID);            
            PacketBase.WriteInt(ref EquipRingLeftItemID);            
            PacketBase.WriteInt(ref EquipRingRightItemID);
            // BestScore is a long written with WriteInt64, while the win and loss counts are ints.
            PacketBase.WriteInt64(ref BestScore);
            PacketBase.WriteInt(ref WinCount);
            PacketBase.WriteInt(ref LoseCount);                        
            PacketBase.WriteBool(ref IsReady);        
            PacketBase.WriteBool(ref IsRoomMaster);
            PacketBase.WriteBool(ref IsPlaying);          
        }
    }

    /// <summary>
    /// One entry of YMPacketUserGameResult.ResultBagItems: the item, its count, the bag slot and an
    /// IsBagOverItem flag.
    /// </summary>
    public class YMPacketResultBagItemInfo
    {
        public int    ItemID;
        public int    ItemCount;
        public short  BagIndex;
        public bool   IsBagOverItem;


        public void Serialize(YMPacketBase PacketBase)
        {                          
            PacketBase.WriteInt(ref ItemID);
            PacketBase.WriteInt(ref ItemCount);
            PacketBase.WriteShort(ref BagIndex); 
            PacketBase.WriteBool(ref IsBagOverItem);                                   
        }
    }

    public class YMPacketUserGameResult
    {
        public YMUSN  USN;
        public byte   Ranking;
        public byte   TeamIndex;
        public bool   IsWinner;
        public bool   IsDraw;
        public bool   IsExpDouble;
        public uint   GameClearTime;
        public short  Depth;        
        public int    Score; 
        public int    Exp;
        public short  ReceiveMoney;
        public short  ResultBagItemCount;
        public List<YMPacketResultBagItemInfo>  ResultBagItems;

        
        /// <summary>
        /// ResultBagItemCount is written as its own short before the list, and nothing here derives
        /// it from ResultBagItems, so the caller sets both.
        /// </summary>
        public void Serialize(YMPacketBase PacketBase)
        {                                     
            PacketBase.WriteUserType(ref USN);
            PacketBase.WriteByte(ref Ranking);            
            PacketBase.WriteByte(ref TeamIndex);            
            PacketBase.WriteBool(ref IsWinner);                        
            PacketBase.WriteBool(ref IsDraw);                        
            PacketBase.WriteBool(ref IsExpDouble);                        

            // GameClearTime is the only unsigned field among these types and needs WriteUInt32;
            // changing its type means changing this call.
            PacketBase.WriteUInt32(ref GameClearTime);            
            PacketBase.WriteShort(ref Depth);            
            PacketBase.WriteInt(ref Score);        
            PacketBase.WriteInt(ref Exp);        
            PacketBase.WriteShort(ref ReceiveMoney);            
            PacketBase.WriteShort(ref ResultBagItemCount);

            PacketBase.WriteList<YMPacketResultBagItemInfo>(ref ResultBagItems);             
        }
    }

    public class YMPacketUserMapInfo
    {
        public short  MapIndex;
        public int    HighScore;        
        public short  HighDepth;        
        public int    PlayTime;        
        public short  MineralCount;
        public int[]  Mineral;


        /// <summary>
        /// MineralCount is written independently of the Mineral array, which is passed with a size
        /// argument of 50; nothing here ties the count to the array's length.
        /// </summary>
        public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteShort(ref MapIndex);
            PacketBase.WriteInt(ref HighScore);
            PacketBase.WriteShort(ref HighDepth);
            PacketBase.WriteInt(ref PlayTime);
            PacketBase.WriteShort(ref MineralCount);
            PacketBase.WriteIntArray(ref Mineral, 50);            
        }
    }

    /// <summary>
    /// Embedded in YMMMWebRewardMailItem. MailMessage is a wide string with size argument 100, and
    /// both MailUniqueID and DeleteDate are longs.
    /// </summary>
    public class YMPacketMailInfo
    {
        public long   MailUniqueID;    
        public byte   MailType;    
        public int    LocalizationTableID;    
        public YMUSN  SendUSN;    
        public int    ReceiveItemID;    
        public int    ReceiveItemCount;
        public string MailMessage;
        public long   DeleteDate;

        public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteInt64(ref MailUniqueID);
            PacketBase.WriteByte(ref MailType);
            PacketBase.WriteInt(ref LocalizationTableID);
            PacketBase.WriteUserType(ref SendUSN);
            PacketBase.WriteInt(ref ReceiveItemID);
            PacketBase.WriteInt(ref ReceiveItemCount);
            PacketBase.WriteWStringArray(ref MailMessage, 100);
            PacketBase.WriteInt64(ref DeleteDate);
        }
    }

    /// <summary>
    /// The smallest helper: only an item id and a count, both ints.
    /// </summary>
    public class YMPacketPresentInfo
    {
        public int    ItemID;
        public int    ItemCount;       

public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteInt(ref ItemID);
            PacketBase.WriteInt(ref ItemCount);     
        }
    }

    public class YMPacketKakaoFriendInfo
    {
        public YMUSN  USN;
        public long   KakaoUserID;
        public string NickName;
        public long   BestScore;
        public long   LastBestScoreDate;
        public short  Level;
        public int    CharacterItemID;
        public int    WinCount;
        public int    LoseCount;


/// <summary>
/// Written in order: USN, Kakao user id, nickname, best score, then the long LastBestScoreDate,
/// level, character item id and win and loss counts.
/// </summary>
public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteUserType(ref USN);
            PacketBase.WriteInt64(ref KakaoUserID);
            PacketBase.WriteWStringArray(ref NickName, 9);
            PacketBase.WriteInt64(ref BestScore);
            PacketBase.WriteInt64(ref LastBestScoreDate);
            PacketBase.WriteShort(ref Level);
            PacketBase.WriteInt(ref CharacterItemID);                        
            PacketBase.WriteInt(ref WinCount);
            PacketBase.WriteInt(ref LoseCount);            
        }
    }    

public class YMPacketUserMessage
{
    public YMUSN  ReceiveUSN;
    public long   KakaoUserID;
    public byte   MessageType;
    public long   MessageEndTime;

    /// <summary>
    /// Writes the receiving USN and Kakao user id first, then a byte message type and a long end
    /// time.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteUserType(ref ReceiveUSN);
        PacketBase.WriteInt64(ref KakaoUserID);
        PacketBase.WriteByte(ref MessageType);
        PacketBase.WriteInt64(ref MessageEndTime);
    }
}

public class YMPacketUserQuestReceivedInfo
{
    public int    QuestID;
    public bool   IsComplate;
    public bool   IsReceivedItem;
    public int    value0;
    public int    value1;
    public int    value2;
    public int    value3;
    public int    value4;

    /// <summary>
    /// The two flags come before the five ints, which are written in index order from value0 to
    /// value4.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt(ref QuestID);
        PacketBase.WriteBool(ref IsComplate);
        PacketBase.WriteBool(ref IsReceivedItem);                
        PacketBase.WriteInt(ref value0);   
        PacketBase.WriteInt(ref value1);   
        PacketBase.WriteInt(ref value2);   
        PacketBase.WriteInt(ref value3);   
        PacketBase.WriteInt(ref value4);   
    }
}

/// <summary>
/// Pairs a quest id with a full YMPacketUserQuestReceivedInfo, which is written after the id
/// through WriteUserType.
/// </summary>
public class YMPacketUpdaqteUserQuestInfo
{
    public int     UpdateQuestID;           
    public YMPacketUserQuestReceivedInfo    UserQuestReceivedInfo;

    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt(ref UpdateQuestID);
        PacketBase.WriteUserType(ref UserQuestReceivedInfo);        
    }
}

public class YMPacketUseItemInfo
{
    public long   ItemUniqueID;
    public int    ItemCount;     

    /// <summary>
    /// Sends a long unique id and an int count, the same type pair as the first two fields of
    /// YMPacketMineralInfo.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt64(ref ItemUniqueID);
        PacketBase.WriteInt(ref ItemCount);   
    }
}

public class YMPacketMineralInfo
{
    public long   ItemUniqueID;
    public int    ItemID;
    public int    ItemCount;
    public long   m_RechargeStartTime;  


    /// <summary>
    /// The long, int, long run of unique id, count and recharge start time matches the types of the
    /// monster item fields in YMMMPacketBuyBossBoxAck and the item fields in
    /// YMMMPacketUserMonsterDeleteAck; ItemID is written between the id and the count.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt64(ref ItemUniqueID);
        PacketBase.WriteInt(ref ItemID);
        PacketBase.WriteInt(ref ItemCount);
        PacketBase.WriteInt64(ref m_RechargeStartTime);   
    }
}

public class YMPacketMonsterInfo
{
    public int    MonsterID;
    public short  MonsterCount;   
    public byte   EnchantCount;

    /// <summary>
    /// Used both as a single value in YMMMPacketBuyBossBoxAck and as the element type of
    /// YMMMPacketUserMonsterListAck's list. MonsterCount is a short, the same type the delete
    /// messages use.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt(ref MonsterID);      
        PacketBase.WriteShort(ref MonsterCount);
        PacketBase.WriteByte(ref EnchantCount);
    }
}

public class YMPacketCounterInfo
{
    public byte   CounterType;
    public int    TypeID;   
    public int    TypeCount;

    /// <summary>
    /// Written first as a single byte, then two ints; this is what YMMMPacketBuyBossBoxAck embeds
    /// as m_CounterInfos.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteByte(ref CounterType);      
        PacketBase.WriteInt(ref TypeID);
        PacketBase.WriteInt(ref TypeCount);
    }
}

public class YMPacketMapMineralInfo
{
    public byte   MineralType;
    public int    Count;   

    /// <summary>
    /// Only a byte type and an int count.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteByte(ref MineralType);      
        PacketBase.WriteInt(ref Count);
    }
}

public class YMPacketBankItemInfo
{
    public long   BankUniqueID;
    public int    ItemID;
    public int    ItemCount;
    public byte   EnchantCount;
    public int    Exp;
    public short  ItemEffectID;
    public int    AddEnchantPercent;


/// <summary>
/// Same order as YMPacketUserItemInfo minus BagIndex and RechargeStartTime, so an entry converted
/// between the two gains or loses exactly those fields.
/// </summary>
public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt64(ref BankUniqueID);
        PacketBase.WriteInt(ref ItemID);
        PacketBase.WriteInt(ref ItemCount);
        PacketBase.WriteByte(ref EnchantCount);
        PacketBase.WriteInt(ref Exp);
        PacketBase.WriteShort(ref ItemEffectID);               
        PacketBase.WriteInt(ref AddEnchantPercent);               
    }
}

public class YMPacketRankInfo
{
    public YMUSN   USN;
    public string  NickName;
    public short   Level;
    public long    Score;
    public short   HighDepth;
    public int     PlayTime;    
    public int     SelectAchivementID;

    /// <summary>
    /// A leaderboard row. Score is a long while HighDepth and Level are shorts, and
    /// SelectAchivementID is written last.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {                                     
        PacketBase.WriteUserType(ref USN);
        PacketBase.WriteWStringArray(ref NickName, 9);          
        PacketBase.WriteShort(ref Level);            
        PacketBase.WriteInt64(ref Score);            
        PacketBase.WriteShort(ref HighDepth);            
        PacketBase.WriteInt(ref PlayTime); 
        PacketBase.WriteInt(ref SelectAchivementID);                   
    }
}

public class YMPacketRankDetail
{
    public YMUSN                     USN;
    public string                    NickName;
    public int                       Cash;
    public int                       Money;   
    public int                       CharacterItemID;
    public int                       CharacterExp;
    public List<long>                EquipItems;    
    public List<YMPacketUserItemInfo>  UserItemInfos;
    public short                     TotalRank;  
    public short                     WeekRank;  

    /// <summary>
    /// Nests two lists between the scalar fields and the ranks: the equip list of longs and the
    /// list of full YMPacketUserItemInfo entries.
    /// </summary>
    public void Serialize(YMPacketBase PacketBase)
    {                                     
        PacketBase.WriteUserType(ref USN);
        PacketBase.WriteWStringArray(ref NickName, 9);  
        PacketBase.WriteInt(ref Cash);            
        PacketBase.WriteInt(ref Money); 
        PacketBase.WriteInt(ref CharacterItemID);            
        PacketBase.WriteInt(ref CharacterExp);    
        // A List of longs needs the dedicated WriteInt64List, while lists of helper types go
        // through the generic WriteList on the next line.
        PacketBase.WriteInt64List(ref EquipItems);  
        PacketBase.WriteList<YMPacketUserItemInfo>(ref UserItemInfos);            
        // TotalRank and WeekRank are shorts and come after both lists.
        PacketBase.WriteShort(ref TotalRank);            
        PacketBase.WriteShort(ref WeekRank);                                                              
    }
}
}
