/*
 * Shared wire and game definitions for both servers. YMPacketType and YMMMPacketType give each
 * packet kind its code; a packet class passes that code to YMPacketBase, as YMMMPacketCreateRoom
 * does with YMMMPT_CS_CREATE_ROOM. YMNetworkBase compares these codes to match a received packet
 * to the Send waiting for it, and YMUserSock sizes its receive buffer to MAX_PACKET_SIZE. The
 * YMPacketDefine sizes lay out one frame: a 1-byte start marker, a 4-byte type, a 4-byte write
 * index, a 2-byte data size, the payload, then a 1-byte end marker. The other limits and enums are
 * values both ends read the same way, so changing one of them changes the protocol.
 */
using UnityEngine;

namespace YMPacket
{
    /// <summary>
    /// Codes start at 2000 and count up by one, so inserting a member shifts every later value and
    /// both ends of the connection must agree on the order.
    /// </summary>
    public enum YMPacketType
    {
        /// <summary>
        /// Values run 2000 (YMPT_NONE), 2001 (YMPT_END), 2002 (YMPT_TIME_OUT) and 2003
        /// (YMPT_CS_TERMINATE_CLIENT), which makes YMPACKET_TYPE_MAX 2004. The 2002 here is the
        /// time-out packet each handler subclass takes in OnNetworkMsg.
        /// </summary>
        YMPT_NONE = 2000, YMPT_END, YMPT_TIME_OUT, YMPT_CS_TERMINATE_CLIENT, YMPACKET_TYPE_MAX,
    };

    /// <summary>
    /// Values start at 4000 and are implicit, so a new message type must be appended just before
    /// YMMMPT_MAX; inserting or removing one in the middle renumbers every later code on the wire.
    /// </summary>
    public enum YMMMPacketType
    {
        /// <summary>
        /// YMMMPT_NONE is 4000, so the relocation request is 4001 and its ack is 4002. The 4000
        /// range stays apart from the 2000 to 2004 range of YMPacketType.
        /// </summary>
        YMMMPT_NONE = 4000, YMMMPT_CS_RELOCATION_SERVER_REQ, YMMMPT_SC_RELOCATION_SERVER_ACK,
	
        /// <summary>
        /// The user-data acks take 4003 to 4009, from the server time to the map list. Their
        /// requests come much later in the list, so a request and its ack are paired by name and
        /// not by neighbouring values.
        /// </summary>
        YMMMPT_SC_SERVER_TIME_ACK, YMMMPT_SC_USER_INFO_ACK, YMMMPT_SC_USER_CHARACTER_LIST_ACK,

        YMMMPT_SC_USER_ITEM_LIST_ACK, YMMMPT_SC_USER_MAIL_LIST_ACK, YMMMPT_SC_USRE_MESSAGE_LIST_ACK,

        YMMMPT_SC_USER_MAP_LIST_ACK,
	    
	    /// <summary>
	    /// Counting on from 4000, YMMMPT_CS_CREATE_ROOM is 4010 and YMMMPT_SC_CREATE_ROOM_RESULT is
	    /// 4011. YMMMPacketCreateRoom puts 4010 in its type field.
	    /// </summary>
	    YMMMPT_CS_CREATE_ROOM, YMMMPT_SC_CREATE_ROOM_RESULT,
	    
        YMMMPT_CS_INSERT_ROOM, YMMMPT_SC_INSERT_ROOM_RESULT,

        YMMMPT_CS_EXIT_ROOM, YMMMPT_SC_EXIT_ROOM_RESULT, YMMMPT_SC_INSERT_USER_ROOM,

        YMMMPT_SC_EXIT_USER_ROOM, YMMMPT_SC_UPDATE_USER_ROOM,

        YMMMPT_CS_USER_READY_ROOM, YMMMPT_SC_UPDATE_USER_READY_ROOM,

	    YMMMPT_CS_USER_FORCED_TO_LEAVE_REQ, YMMMPT_SC_USER_FORCED_TO_LEAVE_ACK,

	    YMMMPT_CS_BUY_ITEM, YMMMPT_SC_BUY_ITEM_RESULT,

	    /// <summary>
	    /// Both sell request codes share the one ack code after them. A Send waiting on that ack
	    /// type therefore takes the first such ack to arrive, since waits are matched by type,
	    /// oldest first.
	    /// </summary>
	    YMMMPT_CS_SELL_ITEM_REQ, YMMMPT_CS_SELL_ITEMS_REQ, YMMMPT_SC_SELL_ITEMS_ACK,
	    
        YMMMPT_CS_SELECT_MAP, YMMMPT_SC_SELECT_MAP_RESULT,

	    YMMMPT_CS_GAME_START, YMMMPT_SC_GAME_START_RESULT,

	    YMMMPT_CS_GAME_END_REQ, YMMMPT_SC_GAME_END_ACK,

	    YMMMPT_SC_USER_GAME_END,

	    YMMMPT_CS_EQUIP_ITEM, YMMMPT_SC_EQUIP_ITEM_RESULT,

	    YMMMPT_CS_UNEQUIP_ITEM, YMMMPT_SC_UNEQUIP_ITEM_RESULT,

        YMMMPT_CS_CHANGE_CHARACTER_REQ, YMMMPT_SC_CHANGE_CHARACTER_ACK,	

        YMMMPT_CS_ENCHANT_ITEM_REQ, YMMMPT_SC_ENCHANT_ITEM_ACK,
        
        /// <summary>
        /// YMMMPT_CS_QUICK_START has no answer code of its own in this enum.
        /// </summary>
        YMMMPT_CS_QUICK_START, YMMMPT_CS_CHAT_REQ, YMMMPT_SC_CHAT_ACK,

        YMMMPT_SC_USER_GAME_RESULT_UPDATE,

        YMMMPT_CS_MAIL_GET_ITEM_REQ, YMMMPT_SC_MAIL_GET_ITEM_ACK, YMMMPT_CS_MAIL_DELETE_REQ,
	    YMMMPT_SC_MAIL_DELETE_ACK,

        YMMMPT_CS_GET_PRESENT_REQ, YMMMPT_SC_GET_PRESENT_ACK,

        YMMMPT_CS_BUY_GACHA_REQ, YMMMPT_SC_BUY_GACHA_ACK,

        YMMMPT_CS_DELETE_ACCOUNT_REQ, YMMMPT_SC_DELETE_ACCOUNT_ACK,

        YMMMPT_CS_KAKAO_FRIEND_LIST_REQ, YMMMPT_SC_KAKAO_FRIEND_LIST_ACK,
        YMMMPT_CS_KAKAO_FRIEND_INVITE_REQ, YMMMPT_SC_KAKAO_FRIEND_INVITE_ACK,

        YMMMPT_SC_KAKAO_INVITE_ACK, YMMMPT_CS_KAKAO_MESSAGE_REQ, YMMMPT_SC_KAKAO_MESSAGE_ACK,



        YMMMPT_CS_GOOGLE_DEVELOPER_PAYLOAD_REQ, YMMMPT_SC_GOOGLE_DEVELOPER_PAYLOAD_ACK,
        
        YMMMPT_CS_GOOGLE_FURCHASE_FINISHED_REQ, YMMMPT_SC_GOOGLE_FURCHASE_FINISHED_ACK,
        
        YMMMPT_CS_GOOGLE_CONSUME_REQ, YMMMPT_SC_GOOGLE_CONSUME_ACK,
        
        /// <summary>
        /// Like the quick start, this request has no paired ack code.
        /// </summary>
        YMMMPT_CS_GOOGLE_BILLING_CANCEL,

        YMMMPT_SC_GOOGLE_UNUSED_ITEM_ACK,

        YMMMPT_SC_RECEIVED_MAILS, YMMMPT_SC_RECEIVED_MAIL_ERROR,

        YMMMPT_SC_TERMINATE_SERVER,

        YMMMPT_SC_RECEIVED_QUEST_LIST_ACK, YMMMPT_SC_RECEIVED_QUEST_UPDATE,

        YMMMPT_SC_LOAD_USER_DATA_COMPLETION,

        /// <summary>
        /// The requests for the user-data acks near the top of the enum start here, with the
        /// server-time request.
        /// </summary>
        YMMMPT_CS_SERVER_TIME_REQ, 
        
        YMMMPT_CS_USER_INFO_REQ, YMMMPT_CS_USER_CHARACTER_LIST_REQ,

        YMMMPT_CS_USER_ITEM_LIST_REQ,
        
        YMMMPT_CS_USER_MAIL_LIST_REQ, YMMMPT_CS_USRE_MESSAGE_LIST_REQ,

        YMMMPT_CS_USER_MAP_LIST_REQ,
        
        YMMMPT_CS_USER_RECEIVED_QUEST_LIST_REQ, YMMMPT_CS_KAKAO_INVITE_REQ,

        YMMMPT_CS_UNUSED_ITEM_REQ,

        YMMMPT_SC_FORCE_DISCONNECT,


        YMMMPT_CS_SAVE_REQ, YMMMPT_SC_SAVE_ACK,

        YMMMPT_CS_USER_COUNTER_LIST_REQ, YMMMPT_SC_USER_COUNTER_LIST_ACK,

        YMMMPT_CS_USER_BANK_LIST_REQ, YMMMPT_SC_USER_BANK_LIST_ACK,

        YMMMPT_CS_USER_BANK_UPDATE_REQ, YMMMPT_SC_USER_BANK_UPDATE_ACK,

        YMMMPT_CS_COMPOSE_REQ, YMMMPT_SC_COMPOSE_ACK,

        YMMMPT_CS_COMPOSE_EXP_REQ, YMMMPT_SC_COMPOSE_EXP_ACK,

        YMMMPT_CS_USER_EQUIP_ITEM_REQ, YMMMPT_SC_USER_EQUIP_ITEM_ACK,

        YMMMPT_CS_USER_UNEQUIP_ITEM_REQ, YMMMPT_SC_USER_UNEQUIP_ITEM_ACK,

        YMMMPT_CS_USER_USE_ITEM_REQ, YMMMPT_SC_USER_USE_ITEM_ACK,

        YMMMPT_CS_EXIT_CLIENT,

        YMMMPT_CS_QUSET_GET_ITEM_REQ, YMMMPT_SC_QUSET_GET_ITEM_ACK,

        YMMMPT_CS_GET_BUFF_REQ, YMMMPT_SC_GET_BUFF_ACK,

        YMMMPT_CS_RANK_LIST_REQ, YMMMPT_SC_RANK_LIST_ACK,  YMMMPT_CS_RANK_DETAIL_INFO_REQ,
        YMMMPT_SC_RANK_DETAIL_INFO_ACK,

        YMMMPT_CS_USE_MONSTER_GOLD_ITEM_REQ, YMMMPT_SC_USE_MONSTER_GOLD_ITEM_ACK,

        YMMMPT_CS_RESURRECTION_REQ, YMMMPT_SC_RESURRECTION_ACK,

        YMMMPT_CS_CHANGE_APPELLATION_REQ, YMMMPT_SC_CHANGE_APPELLATION_ACK,


        YMMMPT_CS_PING,

        YMMMPT_SC_WEB_REWARD_CASH,

        YMMMPT_SC_CHAT_ERROR,

        YMMMPT_SC_MASTER_COMMAND_RESULT, YMMMPT_CS_SERVER_STATE_REQ, YMMMPT_SC_SERVER_STATE_ACK,

        YMMMPT_SC_USED_ITEM, 

        YMMMPT_CS_BUY_LIMIT_LIST_REQ, YMMMPT_SC_BUY_LIMIT_LIST_ACK, YMMMPT_SC_BUY_LIMIT_UPDATE,

        YMMMPT_CS_TABLE_ITEM_UPDATE_REQ, YMMMPT_SC_TABLE_ITEM_UPDATE_ACK,

        YMMMPT_CS_CHANGE_NICKNAME_REQ, YMMMPT_SC_CHANGE_NICKNAME_ACK,

        YMMMPT_SC_RESET_WEEK_RANK, 

        YMMMPT_CS_USER_BUDDY_LIST_REQ, YMMMPT_SC_USER_BUDDY_LIST_ACK,

        YMMMPT_CS_USER_BUDDY_ADD_REQ, YMMMPT_SC_USER_BUDDY_ADD_ACK,

        YMMMPT_CS_USER_BUDDY_DELETE_REQ, YMMMPT_SC_USER_BUDDY_DELETE_ACK,

        YMMMPT_CS_SERVER_SETTING_REQ, YMMMPT_SC_SERVER_SETTING_ACK,

        YMMMPT_CS_CLEAR_TUTORIAL, YMMMPT_CS_BUY_BOSS_BOX_REQ, YMMMPT_SC_BUY_BOSS_BOX_ACK,

        YMMMPT_SC_WEB_REWARD_MAIL_ITEM,

        YMMMPT_CS_ENCHANT_GRADE_REQ, YMMMPT_SC_ENCHANT_GRADE_ACK,

        YMMMPT_CS_USER_MONSTER_LIST_REQ, YMMMPT_SC_USER_MONSTER_LIST_ACK,

        YMMMPT_CS_USER_MONSTER_DELETE_REQ, YMMMPT_SC_USER_MONSTER_DELETE_ACK,

        YMMMPT_CS_DEVELOPER_PAYLOAD_REQ, YMMMPT_SC_DEVELOPER_PAYLOAD_ACK,
        
        YMMMPT_CS_ONESTORE_FURCHASE_FINISHED_REQ, YMMMPT_SC_ONESTORE_FURCHASE_FINISHED_ACK,
        YMMMPT_SC_ONESTORE_UNUSED_ITEM_ACK,

        YMMMPT_CS_APPLE_STORE_FURCHASE_FINISHED_REQ, YMMMPT_SC_APPLE_STORE_FURCHASE_FINISHED_ACK,

        YMMMPT_CS_NEW_GOOGLE_FURCHASE_FINISHED_REQ, YMMMPT_SC_NEW_GOOGLE_FURCHASE_FINISHED_ACK,
	    /// <summary>
	    /// YMMMPT_MAX is one past the last real code and serves as the upper bound of the range.
	    /// </summary>
	    YMMMPT_MAX						        
    };

    /// <summary>
    /// Values 0 to 2 name the check that failed; YMPVT_SUCCESS follows implicitly as 3.
    /// </summary>
    public enum YMPacketValidType : byte
    {
        YMPVT_ERROR_START_INVALID   = 0, 
        YMPVT_ERROR_SIZE            = 1,
        YMPVT_ERROR_END_INVALID     = 2,

        YMPVT_SUCCESS
    };
    /// <summary>
    /// Shared size limits and game constants; the server must use the same values or packets and
    /// saves stop matching.
    /// </summary>
    public static class YMPacketDefine
    {
        /// <summary>
        /// 12 * 1024 = 12288 bytes, which includes the header and the end marker.
        /// </summary>
        public const int MAX_PACKET_SIZE = (12 * 1024);
     
        /// <summary>
        /// The 4-byte type field carries the int codes of the enums above. That is why packet
        /// classes cast their YMMMPacketType member to int for the base constructor.
        /// </summary>
        public const int PACKET_START_SIZE = 1;
        public const int PACKET_TYPE_SIZE = 4;
        public const int PACKET_WRITE_INDEX_SIZE = 4;
        /// <summary>
        /// Two bytes can hold 32767 read signed or 65535 unsigned, so 12288 fits either way and
        /// MAX_PACKET_SIZE is the tighter limit. A payload can be at most 12288 - 12 = 12276 bytes.
        /// </summary>
        public const int PACKET_DATA_SIZE = 2;
        public const int PACKET_END_SIZE = 1;
        /// <summary>
        /// Offset at which the payload begins: 1 + 4 + 4 + 2 = 11 bytes.
        /// </summary>
        public const int PACKET_DATA_START_SIZE = (PACKET_START_SIZE + PACKET_TYPE_SIZE + PACKET_WRITE_INDEX_SIZE + PACKET_DATA_SIZE);
        /// <summary>
        /// Size of a packet with an empty payload: 11 header bytes plus the 1-byte end marker = 12.
        /// </summary>
        public const int PACKET_DEFAULT_SIZE = (PACKET_START_SIZE + PACKET_TYPE_SIZE + PACKET_WRITE_INDEX_SIZE + PACKET_DATA_SIZE + PACKET_END_SIZE);
        /// <summary>
        /// Equal to the data start offset (11), so at least this many bytes must arrive before the
        /// header can be read.
        /// </summary>
        public const int PACKET_READ_CHECK_SIZE = (PACKET_START_SIZE + PACKET_TYPE_SIZE + PACKET_WRITE_INDEX_SIZE + PACKET_DATA_SIZE);

        /// <summary>
        /// Start and end marker bytes; a mismatch at either end matches the START_INVALID or
        /// END_INVALID results.
        /// </summary>
        public const byte PACKET_START_VALID = 0x1F;
        public const byte PACKET_END_VALID = 0x2F;

        /// <summary>
        /// Strings are prefixed with a 2-byte length, in the same way PACKET_DATA_SIZE uses 2
        /// bytes.
        /// </summary>
        public const int STRING_LENGTH_SIZE = 2;
        /// <summary>
        /// Fixed widths of numeric payload fields. A packet whose payload is one int, such as
        /// YMMMPacketCreateRoom, takes PACKET_DEFAULT_SIZE + PACKET_INT_SIZE = 12 + 4 = 16 bytes on
        /// the wire.
        /// </summary>
        public const int PACKET_SHORT_SIZE = 2;
        public const int PACKET_INT_SIZE = 4;
        public const int PACKET_FLOAT_SIZE = 4;
        public const int PACKET_INT64_SIZE = 8;

        /// <summary>
        /// 8 * 1024 = 8192. With the 2-byte length prefix, a string of this size takes 8194, which
        /// is still within the 12276 payload bytes of one frame.
        /// </summary>
        public const int MAX_STRING_BUFFER_SIZE = 8 * 1024;
        
        public const int MAX_USER_ID_LENGTH = 128;

        public const int MAX_PASSWORD_LENGTH = 15;

        public const int MAX_ITEM_NAME_LEGTH = 21;

        public const int MAX_CHAT_LENGTH = 30;
        public const int MAX_SERVER_NAME_LENGTH = 20;
        public const int MAX_SERVER_DESC_LENGTH = 40;
        public const int MAX_SERVER_LIST_LENGTH = 20;

        public const int MAX_NICK_NAME_LENGTH = 9;

        /// <summary>
        /// Caps on how many entries one packet lists. Since MAX_PACKET_SIZE is fixed, raising one
        /// of them also needs that many entries to fit in 12276 payload bytes.
        /// </summary>
        public const int MAX_SEND_RESULT_BAG_ITEM   = 50;
        public const int MAX_SEND_RECEIVE_ITEM      = 50;
        public const int MAX_SEND_GAMERESULT_UPDATE_ITEM = 100;

        public const int MAX_SEND_MAIL_SIZE = 60;
        public const int MAX_MAIL_MESSAGE_LENGTH = 100;

        public const int MAX_SEND_MESSAGE = 300;

        public const int MAX_LOG_INDEX_LENGTH = 24;

        public const int MAX_SEND_SELL_COUNT = 100;

        public const int MAX_DEVELOPER_PLAYLOAD_LENGTH = 128;

        public const int MAX_RECEIPT_LENGTH = 10000;
        public const int MAX_TRANSACTIONID_LENGTH = 256;

        public const int MAX_GOOGLE_PURCHASE_ORIGINALJSON_LENGTH = 1024;
        public const int MAX_GOOGLE_PURCHASE_SIGNATURE_LENGTH = 512;

        public const int MAX_ONESTORE_PURCHASE_DATE_LENGTH = 9;
        public const int MAX_ONESTORE_PURCHASE_APPID_LENGTH = 35;

        public const int MAX_IP_LENGTH = 16;
        public const int MAX_PUBLIC_KEY = 120;
        public const int MAX_TOCKEN = 200;

        public const int MAX_ACCESS_TOKEN_LENGTH = 1024;
        
        /// <summary>
        /// Packs the version into one int, 0x01000001.
        /// </summary>
        public const int YM_USER_LS_VERSION = 0x01000001;

        public const int YM_MAJER_VERSION = 1;
        public const int YM_MINOR_VERSION = 6;
        public const int YM_VERSION = 0;

        public const int MAX_HEART_RECHARGE_COUNT = 5;
        /// <summary>
        /// 8 * 60 = 480 seconds between heart recharges.
        /// </summary>
        public const int HEART_RECHARGT_TIME = 8 * 60;

        public const int MAX_HEART_COUNT = 300;
        public const int MAX_BAG_LEVEL = 20;
        public const int MAX_BAG_ITEM = 200;

        public const int MAX_PRESENT_SIZE = 5;

        public const int MAX_ROOM_USER = 4;

        public const int MAX_ITEM_TILE_SIZE = 50;

        public const int START_DEPTH = 9;

        public const int MAX_QUICK_SLOT_SIZE = 2;

        public const int MAX_SAVE_USE_ITEM_SIZE = 50;

        public const int MAX_SAVE_MINERAL_SIZE = 100;
        public const int MAX_SAVE_COUNTER_SIZE = 250;

        public const int MAX_SAVE_FILE_HASH_SIZE = 64;

        public const int MAX_SAVE_UPDATE_ITEM_SIZE = 150;

        public const int MAX_COUNTER_SIZE = 200;

        public const int MAX_BANK_ITEM_SIZE = 50;

        public const int MAX_BANK_LEVEL = 3;

        public const int MAX_MINERAL_SIZE = 50;

        /// <summary>
        /// Booster points rise by 2 per step from SIX onward, while FOUR to FIVE rises from 4 to 6;
        /// the names do not match the values one-to-one.
        /// </summary>
        public const int BOOSTER_POINT_FOUR     =   4;
        public const int BOOSTER_POINT_FIVE     =   6;
        public const int BOOSTER_POINT_SIX      =   8;
        public const int BOOSTER_POINT_SEVEN    =   10;
        public const int BOOSTER_POINT_EIGHT    =   12;
        public const int BOOSTER_POINT_NINE     =   14;
        public const int BOOSTER_POINT_MAX      =   16;

        public const int MAX_SDK_VERSION_LENGTH = 32;

        public const int MAX_KAKAO_SEND_FRIENDS = 300;

        /// <summary>
        /// ENCHANT_UPGRADE_LEVEL is 10. The per-part values that follow differ by equip part, from
        /// 1 for head and glove to 10 for weapon.
        /// </summary>
        public const int ENCHANT_UPGRADE_LEVEL = 10;
        public const int ENCHANT_HEAD_VALUE     = 1;
        public const int ENCHANT_WEAPON_VALUE   = 10;
        public const int ENCHANT_BOOTS_VALUE    = 2;
        public const int ENCHANT_O2_VALUE       = 5;
        public const int ENCHANT_GLOVE_VALUE    = 1;


        public const int CHARACTER_PRICE_PER_EXP = 2;

        public const int MAX_ITEM_EFFECT_STRONG = 50;

        public const int MAX_ITEM_EFFECT_SPEED = 14;

        public const int MAX_ITEM_EFFECT_DEFENSE = 14;

        public const int MAX_ITEM_EFFECT_O2 = 20;

        public const int MAX_ITEM_EFFECT_WEIGHT = 20;

        public const int MAX_ITEM_EFFECT_LUCK = 14;

        /// <summary>
        /// 60 * 60 = 3600 seconds.
        /// </summary>
        public const int MESSAGE_RECHARGE_HEART_TIME_SECOND = (60 * 60); // 1 hour second

        /// <summary>
        /// 60 * 60 * 24 = 86400 seconds.
        /// </summary>
        public const int MESSAGE_RECHARGE_INVITE_INSTALL_TIME_SECOND = (60 * 60 * 24); // 24 hours


        /// <summary>
        /// 3 days = 259200 seconds; the 15-day default is 1296000 seconds, which still fits in an
        /// int.
        /// </summary>
        public const int MAIL_HEART_DELETE_TIME_SECOND   = (60 * 60 * 24 * 3); // 3 day second 
        public const int MAIL_DEFAULT_DELETE_TIME_SECOND = (60 * 60 * 24 * 15); // 15 day second
        public const int MAX_MAIL_COUNT = 30;

        public const int MAX_SEND_USER_QUEST_RECEIVED_COUNT = 300;

        public const int MAX_INVITE_EVENT_USER_COUNT = 30;

        public const int MAX_SEND_COMPOSE_COUNT = 200;

        public const int MAX_COMPOSE_DESC_LENGTH = 10;

        public const int MAX_COMPOSE_VALUE = 6;

        public const int MAX_COMPOSE_EXP_VALUE = 10;

        public const int MAX_SEND_TOP_RANK = 50;

        public const int MAX_SEND_TOP_WEEK_RANK = 200;

        public const int TOP_RANK_REFRESH_TIME = 300; // second; 5 minute

        public const int USER_RANK_REFRESH_TIME = 60; // second; 1 minute

        public const int YM_RESURRECTION_PENALTY = 1000;

        public const int USER_BUFF_STAMINA = 100;

        public const int MAX_STAMINA = 10000;

        public const int BUFF_ITEM_ID = 99;

        public const int MAX_BUFF_COUNT = 25;

        public const int MAX_MASTER_COMMAND_RESULT_LENGTH = 128;
        public const int MAX_MAINTAINANCE_LENGTH = 128;
        public const int MAX_URL_LENGTH = 256;

        public const int MAX_URL_BUTTON_MESSAGE_LENGTH = 64;

        public const int DEFAULT_MAP_INDEX = 100;

        public const int MAX_BUDDY_FRIEND = 50;
        public const int MAX_BUDDY_BLOCK = 30;
        public const int MAX_BUDDY_REQUEST_FRIEND = 30;
        public const int MAX_BUDDY_WAITING_FRIEND = 50;

        public const int MAX_RANDOM_BOX_PERCENT = 15;

        public const int RARE_MONSTER_ID = 10000;

        public const int BUY_BOSS_BOX_STAMINA = 200;


        public const int MONEY_ITEM_ID = 1;
        public const int CASH_ITEM_ID = 2;
        public const int STAMINA_ITEM_ID = 3;

        /// <summary>
        /// 8 slots of at most 100 monsters each give a limit of 8 * 100 = 800 monsters in all slots
        /// together.
        /// </summary>
        public const int MAX_MONSTER_SLOT = 8;
        public const int MAX_MONSTER_COUNT_IN_SLOT = 100;
        public const int MAX_MONSTER_CLICK_COUNT = 2000;
        
    }

    /// <summary>
    /// Six equip slots, 0 to 5; YMUET_ITEM_MAX (6) is the count and not a real slot.
    /// </summary>
    public enum YMUserEquipType  : byte
    {
        YMUET_ITEM0 = 0, YMUET_ITEM1, YMUET_ITEM2, YMUET_ITEM3, YMUET_ITEM4, YMUET_ITEM5, YMUET_ITEM_MAX
    };

    /// <summary>
    /// NONE is 0, so a default or zeroed value reads as no OS; Android is 1 and iOS is 2.
    /// </summary>
    public enum YMOS_TYPE
    {
        YMOT_NONE = 0, YMOT_ANDROID, YMOT_IOS, 
    }

    public enum YMPLATFORM_TYPE
    {
        /// <summary>
        /// GOOGLE is 1, APPLE 2 and ONESTORE 3. Each of these stores has its own purchase-finished
        /// request code in YMMMPacketType.
        /// </summary>
        YMPLATFORM_NONE = 0, YMPLATFORM_GOOGLE, YMPLATFORM_APPLE, YMPLATFORM_ONESTORE,
    }
    public enum YMRoomType : byte
    {
        /// <summary>
        /// SINGLE is 0 and NONE is 3. Unlike most enums here, a zeroed or default value reads as
        /// SINGLE, not as none.
        /// </summary>
        YMRT_SINGLE = 0, YMRT_MULTI, YMRT_AI, YMRT_NONE
    };

    public enum YMTeamType : byte
    {
        YMTT_SINGLE = 0, YMTT_TWO_TEAM
    };

    public enum YMRewardRankType : int
    {
        YMRRT_WEEKLY = 0, YMRRT_SEASON
    };

    public enum YMPeriodItemType : int
    {
        YMPIT_TIME = 0, YMPIT_DAY
    };

    public enum YMQuestKind : int
    {
        YMQK_NONE = 0, YMQK_NORMAL, YMQK_DAILY, YMQK_WEEK, YMQK_ACHIEVEMENT
    };

    public enum YMQuestType : int
    {
        /// <summary>
        /// Values run from 0 (NONE) to 15 (KILL_BOSS_COUNT), so YMQT_MAX is 16.
        /// </summary>
        YMQT_NONE = 0, YMQT_USE_ITEM_COUNT, YMQT_GET_ITEM_COUNT, YMQT_KILL_MONSTER_COUNT, YMQT_MAP_GOAL, 
        YMQT_TILE_BREAK_COUNT, YMQT_ENCHANT_COUNT, YMQT_LOGIN_COUNT, YMQT_LOGIN_TIME, YMQT_INVITE_FRIEND, 
        YMQT_BUY_ITEM_COUNT, YMQT_CHARACTER_LEVEL, YMQT_USER_LEVEL, YMQT_COMPOSE_COUNT, YMQT_BUFF_COUNT, 
        YMQT_KILL_BOSS_COUNT,
        /// <summary>
        /// YMQT_MAX is the count of quest types and stays last.
        /// </summary>
        YMQT_MAX
    };

    public enum YMRechargeType : int
    {
        YMRT_TIME = 0, YMRT_DAILY
    };

    /// <summary>
    /// Stored as a byte, so there is room for at most 256 values; YMMT_MINERAL_MAX is the count and
    /// stays last.
    /// </summary>
    public enum YMMineralType : byte
    {
        /// <summary>
        /// NONE is 0, STONE 1 and TUTORIAL 19, which makes YMMT_MINERAL_MAX 20, well within a byte.
        /// </summary>
        YMMT_NONE = 0, YMMT_STONE, YMMT_COAL, YMMT_COPPER, YMMT_SILVER, YMMT_GOLD,
        YMMT_IRON, YMMT_AMETHYST, YMMT_TURQUOISE, YMMT_TOPAZ, YMMT_SPINEL, YMMT_MOON,
	    YMMT_EMERALD, YMMT_GANET, YMMT_OPAL, YMMT_AQA, YMMT_RUBY, YMMT_DIAMOND, YMMT_SPAIRE,
	    YMMT_TUTORIAL,
	    YMMT_MINERAL_MAX
    };

    /// <summary>
    /// YMMailType, YMMineralType and YMMessageType all use the YMMT_ prefix. The names do not clash
    /// because each member is qualified by its enum, as in YMMailType.YMMT_REWARD.
    /// </summary>
    public enum YMMailType : int
    {
        YMMT_REWARD = 0, YMMT_WEEK_RANK_REWARD, YMMT_MESSAGE, YMMT_PRESENT
    };

    public enum YMRankType : int
    {
        YMRANK_TOTAL = 0, YMRANK_WEEKLY
    };


    /// <summary>
    /// Explicit values, so these codes stay fixed even if members are reordered.
    /// </summary>
    public enum YMMessageType : byte
    {
        YMMT_HEART           = 0,
        YMMT_INVITE          = 1,
        YMMT_INVITE_INSTALL  = 2,
    };

    public enum YMSubUserRewardETCType : int
    {
        /// <summary>
        /// NONE is 0, then the three sub kinds take 1, 2 and 3 in order.
        /// </summary>
        YMREWARD_SUB_NONE = 0, YMREWARD_SUB_ADPOPCON, YMREWARD_SUB_TAPJOY, YMREWARD_SUB_NEXTAPPS
    };

    public enum YMUserRewardType : int
    {
        /// <summary>
        /// QUEST is set to 1 and the rest follow it, so LOGIN is 2, EVENT 3 and ETC 4.
        /// </summary>
        YMREWARD_NONE   = 0, YMREWARD_QUEST = 1, YMREWARD_LOGIN,  
        YMREWARD_EVENT, YMREWARD_ETC,
    };

    public enum YMStoreBuyType : byte
    {
        YMSBT_NONE   = 0, YMSBT_MONEY = 1, YMSBT_CASH = 2,
    };

    public enum YMSubItemTypeRechargeItem : int
    {
        /// <summary>
        /// STAMINA is set to 1, so FREE_BOSS_BOX is 2, FREE_CASH_GACHA 3 and EXCAVATOR 4.
        /// </summary>
        YMSTRI_TYPE_NONE    = 0, YMSTRI_STAMINA = 1, YMSTRI_FREE_BOSS_BOX, YMSTRI_FREE_CASH_GACHA  ,
        YMSTRI_EXCAVATOR,
    };

    public enum YMSubItemTypePeriodItem : int
    {
        YMSTPI_TYPE_NONE = 0, YMSTPI_CHAT_COLOR = 1,
    };
}
