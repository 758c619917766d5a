namespace YMPacket
{
    /// <summary>
    /// The packet numbers the lobby (MM) network handler switches on; each is the code of the same
    /// message in YMPacketType or YMMMPacketType.
    /// </summary>
    public enum YMPacketID
    {
        YMPID_TIMEOUT = (int)YMPacketType.YMPT_TIME_OUT,

        YMMMPID_EXIT_USER_ROOM = (int)YMMMPacketType.YMMMPT_SC_EXIT_USER_ROOM,
        YMMMPID_GAME_END_ACK = (int)YMMMPacketType.YMMMPT_SC_GAME_END_ACK,
        YMMMPID_USER_GAME_END = (int)YMMMPacketType.YMMMPT_SC_USER_GAME_END,
        YMMMPID_USER_GAME_RESULT_UPDATE = (int)YMMMPacketType.YMMMPT_SC_USER_GAME_RESULT_UPDATE,
        YMMMPID_DELETE_ACCOUNT_ACK = (int)YMMMPacketType.YMMMPT_SC_DELETE_ACCOUNT_ACK,
        YMMMPID_KAKAO_FRIEND_INVITE_ACK = (int)YMMMPacketType.YMMMPT_SC_KAKAO_FRIEND_INVITE_ACK,
        YMMMPID_RECEIVED_MAILS = (int)YMMMPacketType.YMMMPT_SC_RECEIVED_MAILS,
        YMMMPID_RECEIVED_MAIL_ERROR = (int)YMMMPacketType.YMMMPT_SC_RECEIVED_MAIL_ERROR,
        YMMMPID_MAIL_DELETE_ACK = (int)YMMMPacketType.YMMMPT_SC_MAIL_DELETE_ACK,
        YMMMPID_TERMINATE_SERVER = (int)YMMMPacketType.YMMMPT_SC_TERMINATE_SERVER,
        YMMMPID_RECEIVED_QUEST_UPDATE = (int)YMMMPacketType.YMMMPT_SC_RECEIVED_QUEST_UPDATE,
        YMMMPID_LOAD_USER_DATA_COMPLETION = (int)YMMMPacketType.YMMMPT_SC_LOAD_USER_DATA_COMPLETION,
        YMMMPID_FORCE_DISCONNECT = (int)YMMMPacketType.YMMMPT_SC_FORCE_DISCONNECT,
        YMMMPID_USER_EQUIP_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_EQUIP_ITEM_ACK,
        YMMMPID_USER_UN_EQUIP_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_UNEQUIP_ITEM_ACK,
        YMMMPID_CHAT_ACK = (int)YMMMPacketType.YMMMPT_SC_CHAT_ACK,
        YMMMPID_WEB_REWARD_CASH = (int)YMMMPacketType.YMMMPT_SC_WEB_REWARD_CASH,
        YMMMPID_CHAT_ERROR = (int)YMMMPacketType.YMMMPT_SC_CHAT_ERROR,
        YMMMPID_MASTER_COMMAND_RESULT = (int)YMMMPacketType.YMMMPT_SC_MASTER_COMMAND_RESULT,
        YMMMPID_USED_ITEM = (int)YMMMPacketType.YMMMPT_SC_USED_ITEM,
        YMMMPID_BUY_LIMIT_UPDATE = (int)YMMMPacketType.YMMMPT_SC_BUY_LIMIT_UPDATE,
        YMMMPID_TABLE_ITEM_UPDATE_ACK = (int)YMMMPacketType.YMMMPT_SC_TABLE_ITEM_UPDATE_ACK,
        YMMMPID_RESET_WEEK_RANK = (int)YMMMPacketType.YMMMPT_SC_RESET_WEEK_RANK,
        YMMMPID_BUDDY_DELETE_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_BUDDY_DELETE_ACK,
        YMMMPID_WEB_REWARD_MAIL_ITEM = (int)YMMMPacketType.YMMMPT_SC_WEB_REWARD_MAIL_ITEM,
    }

    /// <summary>
    /// Holds the game server's packet numbers as the game scene names them; each is the
    /// YMGSPacketType code of the same message.
    /// </summary>
    public static class YMPacketProtocol
    {
        public enum PTID_Game_Server_Base
        {
            GSSCPosResult = (int)YMGSPacketType.YMGSPT_SC_POS_RESULT,
            GSSCUseEffectItemAck = (int)YMGSPacketType.YMGSPT_SC_USE_EFFECT_ITEM_ACK,
            GSSCGameResult = (int)YMGSPacketType.YMGSPT_SC_GAME_RESULT,
            GSSCRemoveGameRoom = (int)YMGSPacketType.YMGSPT_SC_REMOVE_GAME_ROOM,
            GSSCExitGameUserDisconnect = (int)YMGSPacketType.YMGSPT_SC_EXIT_GAME_USER_DISCONNECT,
            GSSCSellAllResultItemsAck = (int)YMGSPacketType.YMGSPT_SC_SELL_ALL_RESULT_ITEMS_ACK,
            GSSCTestUserInfo = (int)YMGSPacketType.YMGSPT_SC_TEST_USER_INFO,
            GSSCStartGame = (int)YMGSPacketType.YMGSPT_SC_START_GAME,
            GSSCUpdateUserInfo = (int)YMGSPacketType.YMGSPT_SC_UPDATE_USER_INFO,
            GSSCFirstGameClear = (int)YMGSPacketType.YMGSPT_SC_FIRST_GAME_CLEAR,
            GSSCReceiveItem = (int)YMGSPacketType.YMGSPT_SC_RECEIVE_ITEM,
            GSSCReceiveMultiItem = (int)YMGSPacketType.YMGSPT_SC_RECEIVE_MULTI_ITEM,
            GSSCUserDie = (int)YMGSPacketType.YMGSPT_SC_USER_DIE,
            GSSCForceGameEnd = (int)YMGSPacketType.YMGSPT_SC_FORCE_GAME_END,
        }
    }
}
