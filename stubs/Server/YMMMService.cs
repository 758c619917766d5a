// Stand-in for the game's lobby ("MM") server: the relocation login with the token the login server
// gave, the user data the client loads after it (answered from the in-memory account), the room
// flow that takes the player to a map, and the lobby requests (shop, bag, bank, equipment, compose,
// enchant, characters, mail, quests, ranking, chat, buddies, buffs, monsters). Each request is
// answered with success and the account changed as the request says, prices and counts taken from
// the tables; a saved map's counters advance the quests (pushed, an achievement's reward as a pushed
// mail). Billing is never reported as paid.
using System;
using System.Collections.Generic;
using Shared;
using YMPacket;

namespace YMStandIn
{
    public class YMMMService : YMTcpService
    {
        /// <summary>
        /// The item the monster statue sells slots with (YMUIMonsterSlotObject).
        /// </summary>
        private const int MonsterSlotItemID = 260;
        /// <summary>
        /// The item the ad buffs are counted under, at most BuffMaxCount a day (YMUIBuffPopup).
        /// </summary>
        private const int BuffItemID = 99;
        private const int BuffMaxCount = 25;
        /// <summary>
        /// The stamina a boss box costs (YMUISpaceshipStageObject).
        /// </summary>
        private const int BossBoxStamina = 200;

        private Random _Random = new Random();
        private int _NextRoomIndex = 1;
        private List<YMConnection> _Players = new List<YMConnection>();

        public YMMMService(YMServerHost Host) : base(Host)
        {
            On<YMMMPacketRelocationServerReq>(RelocationServerReq);
            On<YMMMPacketServerTimeReq>(ServerTimeReq);
            On<YMMMPacketUserInfoReq>(UserInfoReq);
            On<YMMMPacketCharacterListReq>(CharacterListReq);
            On<YMMMPacketItemListReq>(ItemListReq);
            On<YMMMPacketMailListReq>(MailListReq);
            On<YMMMPacketUserMessageListReq>(UserMessageListReq);
            On<YMMMPacketUserMapListReq>(UserMapListReq);
            On<YMMMPacketUserReceivedQuestListReq>(UserReceivedQuestListReq);
            On<YMMMPacketUserBuddyListReq>(UserBuddyListReq);
            On<YMMMPacketUnusedItemReq>(UnusedItemReq);
            On<YMMMPacketUserCounterListReq>(UserCounterListReq);
            On<YMMMBuyLimitListReq>(BuyLimitListReq);
            On<YMMMTableItemUpdateReq>(TableItemUpdateReq);
            On<YMMMPacketUserBankListReq>(UserBankListReq);
            On<YMMMPacketServerSettingReq>(ServerSettingReq);
            On<YMMMPacketUserMonsterListReq>(UserMonsterListReq);
            On<YMMMPacketCreateRoom>(CreateRoom);
            On<YMMMPacketSelectMap>(SelectMap);
            On<YMMMPacketStartGame>(StartGame);
            On<YMMMPacketExitRoom>(ExitRoom);
            On<YMMMPacketSaveMapReq>(SaveMapReq);
            On<YMMMResurrectionReq>(ResurrectionReq);
            On<YMMMPacketClearTutorial>((Connection, Req) => Connection.Account.IsClearTutorial = true);
            On<YMMMPacketPing>((Connection, Req) => { });
            On<YMMMPacketExitClient>((Connection, Req) => { });
            // The client closes its own connection after telling the server it is leaving (YMExitScene).
            On<YMPacketTerminateClient>((Connection, Req) => { });

            On<YMMMPacketBuyItem>(BuyItem);
            On<YMMMPacketSellItemReq>(SellItemReq);
            On<YMMMPacketSellItemsReq>(SellItemsReq);
            On<YMMMPacketUserEquipItemReq>(UserEquipItemReq);
            On<YMMMPacketUserUnEquipItemReq>(UserUnEquipItemReq);
            On<YMMMPacketUserUseItemReq>(UserUseItemReq);
            On<YMMMPacketComposeReq>(ComposeReq);
            On<YMMMPacketComposeExpReq>(ComposeExpReq);
            On<YMMMPacketEnchantItemReq>(EnchantItemReq);
            On<YMMMPacketEnchantGradeReq>(EnchantGradeReq);
            On<YMMMPacketChangeCharacterReq>(ChangeCharacterReq);
            On<YMMMPacketUserBankUpdateReq>(UserBankUpdateReq);
            On<YMMMPacketMailGetItemReq>(MailGetItemReq);
            On<YMMMPacketMailDeleteReq>(MailDeleteReq);
            On<YMMMPacketQuestGetItemReq>(QuestGetItemReq);
            On<YMMMPacketRankListReq>(RankListReq);
            On<YMMMPacketRankDetailInfoReq>(RankDetailInfoReq);
            On<YMMMChangeNicknameReq>(ChangeNicknameReq);
            On<YMMMChangeAppellationReq>(ChangeAppellationReq);
            On<YMMMPacketChatReq>(ChatReq);
            On<YMMMPacketBuddyAddReq>(BuddyAddReq);
            On<YMMMPacketBuddyDeleteReq>(BuddyDeleteReq);
            On<YMMMPacketDeleteAccountReq>(DeleteAccountReq);
            On<YMMMPacketGetBuffReq>(GetBuffReq);
            On<YMMMPacketBuyBossBoxReq>(BuyBossBoxReq);
            On<YMMMPacketUserMonsterDeleteReq>(UserMonsterDeleteReq);
            On<YMMMPacketUseMonsterGoldItemReq>(UseMonsterGoldItemReq);
            On<YMMMPacketDeveloperPayloadReq>(DeveloperPayloadReq);
            On<YMMMPacketNewGoogleFurchaseFinishedReq>(NewGoogleFurchaseFinishedReq);
            On<YMMMPacketAppleStoreFurchaseFinishedReq>(AppleStoreFurchaseFinishedReq);
            On<YMMMPacketOneStoreFurchaseFinishedReq>(OneStoreFurchaseFinishedReq);
            On<YMMMPacketGoogleBillingCancel>((Connection, Req) => { });
        }

        private YMServerTables Tables
        {
            get { return _Host.Tables; }
        }

        private static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        protected override void OnDisconnect(YMConnection Connection)
        {
            lock (_Players)
            {
                _Players.Remove(Connection);
            }
            if (Connection.Account != null)
            {
                // The room goes with the connection; a relogin makes it again.
                Connection.Account.RoomIndex = 0;
            }
        }

        #region Login and user data
        private void RelocationServerReq(YMConnection Connection, YMMMPacketRelocationServerReq Req)
        {
            YMAccount Account = _Host.Accounts.Find((long)Req.m_USN);
            YMMMPacketRelocationServerAck Ack = new YMMMPacketRelocationServerAck();
            if (Account == null || Account.IsDeleting)
            {
                Ack.m_Result = YMMMPacketRelocationServerAck.YMLSPacketResultType.ERROR_SETTING_USER;
            }
            else if (string.IsNullOrEmpty(Account.Token) || Account.Token != Req.m_Tocken)
            {
                Ack.m_Result = YMMMPacketRelocationServerAck.YMLSPacketResultType.ERROR_INVALED_TOCKEN;
            }
            else
            {
                Ack.m_Result = YMMMPacketRelocationServerAck.YMLSPacketResultType.NONE;
            }

            if (Ack.m_Result != YMMMPacketRelocationServerAck.YMLSPacketResultType.NONE)
            {
                Connection.Send(Ack);
                return;
            }

            Connection.Account = Account;
            lock (_Players)
            {
                _Players.Add(Connection);
            }
            YMMMLoadUserDataCompletion Completion = new YMMMLoadUserDataCompletion();
            Completion.m_IsReconnect = Req.m_IsReconnect;
            Completion.m_IsRoom = Account.RoomIndex != 0;
            if (Req.m_IsReconnect == false)
            {
                Connection.Send(Ack);
            }
            Connection.Send(Completion);
        }

        private void ServerTimeReq(YMConnection Connection, YMMMPacketServerTimeReq Req)
        {
            DateTime LocalTime = DateTime.Now;
            YMMMPacketServerTime Ack = new YMMMPacketServerTime();
            Ack.m_Year = LocalTime.Year;
            Ack.m_Month = LocalTime.Month;
            Ack.m_Day = LocalTime.Day;
            Ack.m_Hour = LocalTime.Hour;
            Ack.m_Minute = LocalTime.Minute;
            Ack.m_Second = LocalTime.Second;
            Ack.m_ServerTime = new DateTimeOffset(LocalTime).ToUnixTimeSeconds();
            Connection.Send(Ack);
        }

        private void UserInfoReq(YMConnection Connection, YMMMPacketUserInfoReq Req)
        {
            YMAccount Account = Connection.Account;
            YMPacketUserStat Stat = Account.GetStat();

            YMMMPacketUserInfo Ack = new YMMMPacketUserInfo();
            Ack.m_Result = YMMMPacketUserInfo.YMMMPacketResultType.SUCCESS;
            Ack.m_USN = Account.USN;
            Ack.m_Level = Account.Level;
            Ack.m_NickName = Account.NickName;
            Ack.m_EXP = Account.EXP;
            Ack.m_Score = Account.Score;
            Ack.m_WeekScore = Account.WeekScore;
            Ack.m_HighDepth = Account.HighDepth;
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_Strong = Stat.Strong;
            Ack.m_Speed = Stat.Speed;
            Ack.m_Defense = Stat.Defense;
            Ack.m_O2 = Stat.O2;
            Ack.m_Weight = Stat.Weight;
            Ack.m_Luck = Stat.Luck;
            Ack.m_Critical = Stat.Critical;
            Ack.m_SelectCharacterSN = Account.SelectCharacterSN;
            Ack.m_SelectAchivementID = Account.SelectAchivementID;
            Ack.m_BagLevel = Account.BagLevel;
            Ack.m_MaxBagSize = Account.MaxBagSize;
            Ack.m_PlayTime = Account.PlayTime;
            Ack.m_EquipItem0 = Account.EquipItems[0];
            Ack.m_EquipItem1 = Account.EquipItems[1];
            Ack.m_EquipItem2 = Account.EquipItems[2];
            Ack.m_EquipItem3 = Account.EquipItems[3];
            Ack.m_EquipItem4 = Account.EquipItems[4];
            Ack.m_EquipItem5 = Account.EquipItems[5];
            Ack.m_IsClearTutorial = Account.IsClearTutorial;
            Ack.m_BankLevel = Account.BankLevel;
            Ack.m_MaxBankSize = Account.MaxBankSize;
            Ack.MonsterSlotSize = Account.MonsterSlotSize;
            Ack.MonsterClickCount = Account.MonsterClickCount;
            Connection.Send(Ack);
        }

        private void CharacterListReq(YMConnection Connection, YMMMPacketCharacterListReq Req)
        {
            YMMMPacketUserCharacterList Ack = new YMMMPacketUserCharacterList();
            Ack.m_Result = YMMMPacketUserCharacterList.YMMMPacketResultType.SUCCESS;
            Ack.m_CharacterInfos = new List<YMPacketCharacterInfo>(Connection.Account.Characters.Values);
            Connection.Send(Ack);
        }

        private void ItemListReq(YMConnection Connection, YMMMPacketItemListReq Req)
        {
            Connection.Account.Recharge(Now);
            YMMMPacketUserItemList Ack = new YMMMPacketUserItemList();
            Ack.m_Result = YMMMPacketUserItemList.YMMMPacketResultType.SUCCESS;
            Ack.m_ItemInfos = new List<YMPacketUserItemInfo>(Connection.Account.Items.Values);
            Connection.Send(Ack);
        }

        private void MailListReq(YMConnection Connection, YMMMPacketMailListReq Req)
        {
            YMMMPacketUserMailList Ack = new YMMMPacketUserMailList();
            Ack.m_MailInfos = new List<YMPacketMailInfo>(Connection.Account.Mails.Values);
            Connection.Send(Ack);
        }

        private void UserMessageListReq(YMConnection Connection, YMMMPacketUserMessageListReq Req)
        {
            YMMMPacketUserMessageList Ack = new YMMMPacketUserMessageList();
            Ack.m_UserMessages = new List<YMPacketUserMessage>();
            Connection.Send(Ack);
        }

        private void UserMapListReq(YMConnection Connection, YMMMPacketUserMapListReq Req)
        {
            YMMMPacketUserMapInfoList Ack = new YMMMPacketUserMapInfoList();
            Ack.m_UserMapInfos = new List<YMPacketUserMapInfo>(Connection.Account.Maps.Values);
            Connection.Send(Ack);
        }

        /// <summary>
        /// The quest records, one a chain as the client reads them: a record whose chain's next quest
        /// has one too is left out.
        /// </summary>
        private void UserReceivedQuestListReq(YMConnection Connection, YMMMPacketUserReceivedQuestListReq Req)
        {
            YMMMPacketReceivedQuestList Ack = new YMMMPacketReceivedQuestList();
            Ack.m_UserQuestReceivedInfo = new List<YMPacketUserQuestReceivedInfo>();
            foreach (YMPacketUserQuestReceivedInfo Received in Connection.Account.Quests.Values)
            {
                YMQuestTable.YMQuestTableData Quest;
                if (Tables.Quests.TableData.TryGetValue(Received.QuestID, out Quest) == false || Connection.Account.Quests.ContainsKey(Quest.QuestLinkID) == false)
                {
                    Ack.m_UserQuestReceivedInfo.Add(Received);
                }
            }
            Connection.Send(Ack);
        }

        private void UserBuddyListReq(YMConnection Connection, YMMMPacketUserBuddyListReq Req)
        {
            YMMMPacketUserBuddyListAck Ack = new YMMMPacketUserBuddyListAck();
            Ack.m_Result = YMMMPacketUserBuddyListAck.YMMMPacketResultType.SUCCESS;
            Ack.m_BuddyInfos = new List<YMPacketUserBuddyInfo>(Connection.Account.Buddies.Values);
            Connection.Send(Ack);
        }

        private void UnusedItemReq(YMConnection Connection, YMMMPacketUnusedItemReq Req)
        {
            // No purchase is ever left unconsumed: nothing is ever bought.
            YMMMPacketGoogleUnusedItemAck Ack = new YMMMPacketGoogleUnusedItemAck();
            Ack.m_Result = YMMMPacketGoogleUnusedItemAck.YMMMPacketResultType.SUCCESS;
            Connection.Send(Ack);
        }

        private void UserCounterListReq(YMConnection Connection, YMMMPacketUserCounterListReq Req)
        {
            YMMMPacketUserCounterListAck Ack = new YMMMPacketUserCounterListAck();
            Ack.m_Result = YMMMPacketUserCounterListAck.YMMMPacketResultType.SUCCESS;
            Ack.m_CounterInfos = new List<YMPacketCounterInfo>(Connection.Account.Counters);
            Connection.Send(Ack);
        }

        private void BuyLimitListReq(YMConnection Connection, YMMMBuyLimitListReq Req)
        {
            YMMMBuyLimitListAck Ack = new YMMMBuyLimitListAck();
            Ack.m_Result = YMMMBuyLimitListAck.YMMMPacketResultType.SUCCESS;
            Ack.m_BuyLimitInfos = new List<YMPacketUserBuyLimitInfo>(Connection.Account.BuyLimits.Values);
            Connection.Send(Ack);
        }

        private void TableItemUpdateReq(YMConnection Connection, YMMMTableItemUpdateReq Req)
        {
            // The tables the client has are the server's own: nothing to override.
            YMMMTableItemUpdateAck Ack = new YMMMTableItemUpdateAck();
            Ack.m_Result = YMMMTableItemUpdateAck.YMMMPacketResultType.SUCCESS;
            Ack.m_TableItemUpdateInfos = new List<YMPacketTableItemUpdateInfo>();
            Connection.Send(Ack);
        }

        private void UserBankListReq(YMConnection Connection, YMMMPacketUserBankListReq Req)
        {
            YMMMPacketUserBankListAck Ack = new YMMMPacketUserBankListAck();
            Ack.m_Result = YMMMPacketUserBankListAck.YMMMPacketResultType.SUCCESS;
            Ack.m_BankItemInfos = new List<YMPacketBankItemInfo>(Connection.Account.Bank.Values);
            Connection.Send(Ack);
        }

        private void ServerSettingReq(YMConnection Connection, YMMMPacketServerSettingReq Req)
        {
            YMMMPacketServerSettingAck Ack = new YMMMPacketServerSettingAck();
            Ack.m_Result = YMMMPacketServerSettingAck.YMMMPacketResultType.SUCCESS;
            Ack.m_ShowBuffMenu = true;
            Ack.m_ShowBuffStamina = true;
            Ack.m_IsUseGoogleAds = false;
            Ack.m_IsUseCoupon = true;
            Connection.Send(Ack);
        }

        private void UserMonsterListReq(YMConnection Connection, YMMMPacketUserMonsterListReq Req)
        {
            YMMMPacketUserMonsterListAck Ack = new YMMMPacketUserMonsterListAck();
            Ack.m_Result = YMMMPacketUserMonsterListAck.YMMMPacketResultType.SUCCESS;
            Ack.m_MonsterInfos = new List<YMPacketMonsterInfo>(Connection.Account.Monsters.Values);
            Connection.Send(Ack);
        }
        #endregion

        #region Room
        private void CreateRoom(YMConnection Connection, YMMMPacketCreateRoom Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketCreateRoomResult Ack = new YMMMPacketCreateRoomResult();
            Ack.m_Result = Account.RoomIndex != 0 ? YMMMPacketCreateRoomResult.YMMMPacketResultType.ERROR_IN_ROOM : YMMMPacketCreateRoomResult.YMMMPacketResultType.SUCCESS;
            if (Account.RoomIndex == 0)
            {
                Account.RoomIndex = _NextRoomIndex++;
            }
            Account.MapIndex = Req.m_MapIndex;
            Ack.m_MapIndex = Req.m_MapIndex;
            Ack.m_RoomIndex = Account.RoomIndex;
            Ack.m_MaxUser = 1;
            Ack.m_RoomType = YMRoomType.YMRT_SINGLE;
            Connection.Send(Ack);
        }

        private void SelectMap(YMConnection Connection, YMMMPacketSelectMap Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketSelectMapResult Ack = new YMMMPacketSelectMapResult();
            Ack.m_MapIndex = Req.m_MapIndex;
            if (Account.RoomIndex == 0)
            {
                Ack.m_Result = YMMMPacketSelectMapResult.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM;
            }
            else
            {
                Ack.m_Result = YMMMPacketSelectMapResult.YMMMPacketResultType.SUCCESS;
                Account.MapIndex = Req.m_MapIndex;
            }
            Connection.Send(Ack);
        }

        private void StartGame(YMConnection Connection, YMMMPacketStartGame Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketStartGameResult Ack = new YMMMPacketStartGameResult();
            Ack.m_Result = Account.RoomIndex == 0 ? YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM : YMMMPacketStartGameResult.YMMMPacketResultType.SUCCESS;
            Ack.m_MapIndex = Account.MapIndex;
            Ack.m_RoomIndex = Account.RoomIndex;
            Ack.m_IP = "127.0.0.1";
            Connection.Send(Ack);
        }

        private void ExitRoom(YMConnection Connection, YMMMPacketExitRoom Req)
        {
            YMAccount Account = Connection.Account;
            Account.RoomIndex = 0;
            // Tutorial 1 goes on to tutorial 2 in the same room (a local map change), so leaving a
            // tutorial's room, at tutorial 2's end or its skip, is where the tutorial ends.
            YMMapTable.MapTableData Map;
            if (Tables.Maps.TableData.TryGetValue(Account.MapIndex, out Map) && Map.IsTutorial)
            {
                Account.IsClearTutorial = true;
            }

            YMMMPacketExitUserRoom Ack = new YMMMPacketExitUserRoom();
            Ack.m_USN = Account.USN;
            Ack.m_RoomMasterUSN = Account.USN;
            Connection.Send(Ack);
        }

        private void SaveMapReq(YMConnection Connection, YMMMPacketSaveMapReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketSaveMapAck Ack = new YMMMPacketSaveMapAck();
            Ack.m_UpdateInfos = new List<YMPacketMineralInfo>();
            Ack.m_UpdateMonsterInfos = new List<YMPacketMonsterInfo>();
            if (_Host.SaveMapError != YMMMPacketSaveMapAck.YMMMPacketResultType.NONE)
            {
                Ack.m_Result = _Host.SaveMapError;
                Ack.m_SaveIndex = Req.m_SaveIndex;
                Connection.Send(Ack);
                return;
            }

            if (Req.m_MineralInfos != null)
            {
                foreach (YMPacketMineralInfo Mineral in Req.m_MineralInfos)
                {
                    YMPacketUserItemInfo Item = Account.Give(Mineral.ItemID, Mineral.ItemCount);
                    if (Item != null)
                    {
                        Ack.m_UpdateInfos.Add(ToMineralInfo(Item));
                    }
                }
            }
            if (Req.m_UseItemInfos != null)
            {
                foreach (YMPacketUseItemInfo Used in Req.m_UseItemInfos)
                {
                    YMPacketUserItemInfo Item = Account.GetItem(Used.ItemUniqueID);
                    if (Item != null)
                    {
                        Account.RemoveItem(Item, Used.ItemCount);
                        Ack.m_UpdateInfos.Add(ToMineralInfo(Item));
                    }
                }
            }
            if (Req.m_CounterInfos != null)
            {
                foreach (YMPacketCounterInfo Counter in Req.m_CounterInfos)
                {
                    AddCounter(Account, Counter.CounterType, Counter.TypeID, Counter.TypeCount);
                    // The coins the tiles dropped come as this counter's count.
                    if (Counter.CounterType == (byte)YMCounterType.YMCT_BG_COIN)
                    {
                        Account.Money += Counter.TypeCount;
                    }
                }
            }

            Account.Score += Req.m_AddScore;
            Account.WeekScore += Req.m_AddScore;
            Account.PlayTime += Req.m_AddPlayTime;
            Account.HighDepth = (short)Math.Max(Account.HighDepth, Req.m_HighDepth);
            YMPacketUserMapInfo MapInfo;
            if (Account.Maps.TryGetValue(Account.MapIndex, out MapInfo) == false)
            {
                MapInfo = new YMPacketUserMapInfo();
                MapInfo.MapIndex = (short)Account.MapIndex;
                Account.Maps.Add(Account.MapIndex, MapInfo);
            }
            MapInfo.HighScore += (int)Req.m_AddScore;
            MapInfo.HighDepth = (short)Math.Max(MapInfo.HighDepth, Req.m_HighDepth);
            MapInfo.PlayTime += Req.m_AddPlayTime;

            YMPacketCharacterInfo Character;
            if (Account.Characters.TryGetValue(Req.m_CharacterSN, out Character))
            {
                Character.EXP += Req.m_AddCharacterEXP;
                Ack.m_CharacterEXP = Character.EXP;
            }

            Account.SaveIndex = Req.m_SaveIndex;
            Ack.m_Result = YMMMPacketSaveMapAck.YMMMPacketResultType.SUCCESS;
            Ack.m_SaveIndex = Req.m_SaveIndex;
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_PlayTime = Account.PlayTime;
            Ack.m_HighDepth = Account.HighDepth;
            Ack.m_Score = Account.Score;
            Ack.m_WeekScore = Account.WeekScore;
            Ack.m_CharacterSN = Req.m_CharacterSN;
            Ack.m_FileHash = Req.m_FileHash;
            Connection.Send(Ack);

            AdvanceQuests(Connection, Req.m_CounterInfos);
        }

        /// <summary>
        /// The quests the saved counters advance: each current quest (its chain's quest before it
        /// rewarded) counts the tiles broken, or the monsters (of its Value0, 0 any) killed, up to its
        /// Value1; there it is complete. The changes are pushed, a chain's next quest in place of the
        /// earlier one's record; an achievement's reward comes as a pushed mail.
        /// </summary>
        private void AdvanceQuests(YMConnection Connection, List<YMPacketCounterInfo> CounterInfos)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketReceivedQuestUpdate Update = new YMMMPacketReceivedQuestUpdate();
            Update.m_UpdateUserQuestInfos = new List<YMPacketUpdaqteUserQuestInfo>();
            YMMMPacketReceivedMails Mails = new YMMMPacketReceivedMails();
            Mails.m_MailInfos = new List<YMPacketMailInfo>();
            foreach (YMQuestTable.YMQuestTableData Quest in Tables.Quests.TableData.Values)
            {
                YMPacketUserQuestReceivedInfo Received;
                Account.Quests.TryGetValue(Quest.QuestID, out Received);
                if (Quest.IsActive == false || Account.Level < Quest.LevelLimit || (Received != null && Received.IsComplate)
                    || IsQuestWaiting(Account, Quest))
                {
                    continue;
                }

                int Count = 0;
                foreach (YMPacketCounterInfo Counter in CounterInfos ?? new List<YMPacketCounterInfo>())
                {
                    if ((Quest.QuestType == YMQuestType.YMQT_TILE_BREAK_COUNT && Counter.CounterType == (byte)YMCounterType.YMCT_TILE_BG)
                        || (Quest.QuestType == YMQuestType.YMQT_KILL_MONSTER_COUNT && Counter.CounterType == (byte)YMCounterType.YMCT_MONSTER
                            && (Quest.Value0 == 0 || Quest.Value0 == Counter.TypeID)))
                    {
                        Count += Counter.TypeCount;
                    }
                }
                if (Count <= 0)
                {
                    continue;
                }

                int UpdateQuestID = Quest.QuestID;
                if (Received == null)
                {
                    Received = new YMPacketUserQuestReceivedInfo();
                    Received.QuestID = Quest.QuestID;
                    Account.Quests.Add(Quest.QuestID, Received);
                    foreach (YMQuestTable.YMQuestTableData Earlier in Tables.Quests.TableData.Values)
                    {
                        if (Earlier.QuestLinkID == Quest.QuestID && Account.Quests.ContainsKey(Earlier.QuestID))
                        {
                            UpdateQuestID = Earlier.QuestID;
                        }
                    }
                }
                Received.value0 = Math.Min(Quest.Value1, Received.value0 + Count);
                Received.IsComplate = Received.value0 >= Quest.Value1;
                YMRewardTable.YMRewardTableData Reward;
                if (Received.IsComplate && Quest.QuestKind == YMQuestKind.YMQK_ACHIEVEMENT && Tables.Rewards.TableData.TryGetValue(Quest.RewardID, out Reward))
                {
                    Received.IsReceivedItem = true;
                    YMPacketMailInfo Mail = new YMPacketMailInfo();
                    Mail.MailUniqueID = Account.NewUniqueID();
                    Mail.MailType = (byte)YMMailType.YMMT_REWARD;
                    Mail.LocalizationTableID = Quest.LocalizationTableID;
                    Mail.ReceiveItemID = Reward.ItemID;
                    Mail.ReceiveItemCount = Reward.ItemCount;
                    Mail.MailMessage = string.Empty;
                    Mail.DeleteDate = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds();
                    Account.Mails.Add(Mail.MailUniqueID, Mail);
                    Mails.m_MailInfos.Add(Mail);
                }

                YMPacketUpdaqteUserQuestInfo Info = new YMPacketUpdaqteUserQuestInfo();
                Info.UpdateQuestID = UpdateQuestID;
                Info.UserQuestReceivedInfo = Received;
                Update.m_UpdateUserQuestInfos.Add(Info);
            }

            if (Update.m_UpdateUserQuestInfos.Count > 0)
            {
                Connection.Send(Update);
            }
            if (Mails.m_MailInfos.Count > 0)
            {
                Connection.Send(Mails);
            }
        }

        /// <summary>
        /// True while the quest that links to this one (its chain's earlier quest) is not rewarded.
        /// </summary>
        private bool IsQuestWaiting(YMAccount Account, YMQuestTable.YMQuestTableData Quest)
        {
            foreach (YMQuestTable.YMQuestTableData Earlier in Tables.Quests.TableData.Values)
            {
                YMPacketUserQuestReceivedInfo Received;
                if (Earlier.QuestLinkID == Quest.QuestID
                    && (Account.Quests.TryGetValue(Earlier.QuestID, out Received) == false || Received.IsReceivedItem == false))
                {
                    return true;
                }
            }
            return false;
        }

        private static YMPacketMineralInfo ToMineralInfo(YMPacketUserItemInfo Item)
        {
            YMPacketMineralInfo Info = new YMPacketMineralInfo();
            Info.ItemUniqueID = Item.ItemUniqueID;
            Info.ItemID = Item.ItemID;
            Info.ItemCount = Item.ItemCount;
            Info.m_RechargeStartTime = Item.RechargeStartTime;
            return Info;
        }

        private static YMPacketCounterInfo AddCounter(YMAccount Account, byte CounterType, int TypeID, int Count)
        {
            YMPacketCounterInfo Counter = Account.Counters.Find(Info => Info.CounterType == CounterType && Info.TypeID == TypeID);
            if (Counter == null)
            {
                Counter = new YMPacketCounterInfo();
                Counter.CounterType = CounterType;
                Counter.TypeID = TypeID;
                Account.Counters.Add(Counter);
            }
            Counter.TypeCount += Count;
            return Counter;
        }

        /// <summary>
        /// The game-over popup's resurrection (YMUIGameOverPopup). A paid one takes the resurrection
        /// item's store price; a penalty one takes YMPacketDefine.YM_RESURRECTION_PENALTY of the money,
        /// or all of it when there is less.
        /// </summary>
        private void ResurrectionReq(YMConnection Connection, YMMMResurrectionReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMResurrectionAck Ack = new YMMMResurrectionAck();
            YMItemTable.ItemTableData ItemData = Account.GetItemData(Req.m_BuyItemID);
            if (Req.m_IsPenalty)
            {
                Account.Money -= Math.Min(Account.Money, YMPacketDefine.YM_RESURRECTION_PENALTY);
                Ack.m_Result = YMMMResurrectionAck.YMMMPacketResultType.SUCCESS;
            }
            else if (ItemData == null || ItemData.ItemType != YMItemType.YMIT_RESURRECTION)
            {
                Ack.m_Result = YMMMResurrectionAck.YMMMPacketResultType.ERROR_ITEM;
            }
            else if (Account.Pay((YMStoreBuyType)ItemData.StoreBuyType, ItemData.StoreBuyValue))
            {
                Ack.m_Result = YMMMResurrectionAck.YMMMPacketResultType.SUCCESS;
            }
            else
            {
                Ack.m_Result = YMMMResurrectionAck.YMMMPacketResultType.NONE;
            }
            Ack.m_Score = Account.Score;
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_WeekScore = Account.WeekScore;
            Connection.Send(Ack);
        }
        #endregion

        #region Shop and bag
        private void BuyItem(YMConnection Connection, YMMMPacketBuyItem Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketBuyItemAck Ack = new YMMMPacketBuyItemAck();
            Ack.m_ItemID = Req.m_ItemID;
            Ack.m_Result = Buy(Connection, Req.m_ItemID, Req.m_ItemCount, Ack);

            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_BagLevel = Account.BagLevel;
            Ack.m_MaxBagSize = Account.MaxBagSize;
            Ack.m_BankLevel = Account.BankLevel;
            Ack.m_MaxBankSize = Account.MaxBankSize;
            Ack.m_MonsterSlotSize = Account.MonsterSlotSize;
            Connection.Send(Ack);
        }

        private YMMMPacketBuyItemAck.YMMMPacketResultType Buy(YMConnection Connection, int ItemID, int Count, YMMMPacketBuyItemAck Ack)
        {
            YMAccount Account = Connection.Account;
            YMItemTable.ItemTableData ItemData = Account.GetItemData(ItemID);
            if (ItemData == null)
            {
                return YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID;
            }
            if (Count <= 0)
            {
                return YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM_COUNT;
            }
            if (ItemData.BuyMinLevelLimit > Account.Level)
            {
                return YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_MIN_LEVEL_LEVEL;
            }
            if (ItemData.ItemType == YMItemType.YMIT_CHARACTER && FindCharacter(Account, ItemID) != null)
            {
                return YMMMPacketBuyItemAck.YMMMPacketResultType.EROOR_IS_HAS_CHARACTER;
            }
            YMPacketUserBuyLimitInfo Limit = GetBuyLimit(Account, ItemID);
            if (ItemData.BuyCountLimit > 0 && Limit != null && Limit.m_BuyItemCount + Count > ItemData.BuyCountLimit)
            {
                return YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_BUY_COUNT_LIMIT;
            }
            if (Account.Pay((YMStoreBuyType)ItemData.StoreBuyType, ItemData.StoreBuyValue * Count) == false)
            {
                return (YMStoreBuyType)ItemData.StoreBuyType == YMStoreBuyType.YMSBT_CASH ? YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_CASH : YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_MONEY;
            }
            if (ItemData.BuyCountLimit > 0)
            {
                CountBuyLimit(Connection, ItemID, Count, ItemData.BuyCountLimitResetType == (int)YMBuyCountLimitResetType.YMBCLRT_DAILY);
            }

            YMChangeBuyItemTable.ChangeBuyItemTableData Change;
            Tables.ChangeBuyItems.TableData.TryGetValue(ItemID, out Change);
            int ChangeValue = Change != null ? Change.ChangeValue * Count : 0;

            if (ItemData.StoreType == YMStoreType.STORE_BAG_EXPAND)
            {
                Account.BagLevel = (byte)ItemData.ItemLevel;
                Account.MaxBagSize += ChangeValue;
                return YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS;
            }
            if (ItemData.StoreType == YMStoreType.STORE_BANK_EXPAND)
            {
                Account.BankLevel = (byte)ItemData.ItemLevel;
                Account.MaxBankSize += ChangeValue;
                return YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS;
            }
            if (ItemID == MonsterSlotItemID)
            {
                Account.MonsterSlotSize = (byte)(Account.MonsterSlotSize + Count);
                return YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS;
            }
            if (ItemData.ItemType == YMItemType.YMIT_CHARACTER)
            {
                YMPacketCharacterInfo Character = Account.AddCharacter(ItemID);
                Ack.m_IsCharacter = true;
                Ack.m_UniqueID = Character.CharacterSN;
                Ack.m_ItemCount = 1;
                return YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS;
            }

            YMPacketUserItemInfo Item = null;
            if (Change != null && ItemData.ItemType == YMItemType.YMIT_MONEY)
            {
                Account.Money += ChangeValue;
            }
            else if (Change != null && ItemData.ItemType == YMItemType.YMIT_CASH)
            {
                Account.Cash += ChangeValue;
            }
            else if (Change != null && ItemData.ItemType == YMItemType.YMIT_RECHARGE_ITEM && ItemID != YMAccount.StaminaItemID)
            {
                // A stamina pack: its change value goes onto the stamina item.
                Item = Account.Give(YMAccount.StaminaItemID, ChangeValue);
            }
            else if (IsProducer(ItemData))
            {
                // An excavator or a gold warehouse starts empty and makes from now on.
                Item = Account.FindItem(ItemID) ?? Account.AddItem(ItemData, 0);
                Item.RechargeStartTime = Now;
            }
            else if (ItemData.ItemType == YMItemType.YMIT_PERIOD_ITEM)
            {
                Item = Account.FindItem(ItemID) ?? Account.AddItem(ItemData, 1);
                YMRechargeItemTable.YMRechargeItemData Period;
                long Seconds = Tables.RechargeItems.TableData.TryGetValue(ItemID, out Period) ? Period.Time : 30L * 24 * 3600;
                Item.RechargeStartTime = Math.Max(Item.RechargeStartTime, Now) + Seconds * Count;
            }
            else
            {
                Item = Account.Give(ItemID, Count);
            }

            if (Item != null)
            {
                Ack.m_UniqueID = Item.ItemUniqueID;
                Ack.m_ItemID = Item.ItemID;
                Ack.m_ItemCount = Item.ItemCount;
                Ack.RechargeStartTime = Item.RechargeStartTime;
            }
            return YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS;
        }

        /// <summary>
        /// An item that makes something over time from its RechargeStartTime: an excavator (a
        /// recharge item of the excavator kind) or a monster gold warehouse.
        /// </summary>
        private static bool IsProducer(YMItemTable.ItemTableData ItemData)
        {
            return ItemData.ItemType == YMItemType.YMIT_MONSTER_GOLD_WAREHOUSE
                || (ItemData.ItemType == YMItemType.YMIT_RECHARGE_ITEM && ItemData.SubItemType == (int)YMSubItemTypeRechargeItem.YMSTRI_EXCAVATOR);
        }

        private static YMPacketCharacterInfo FindCharacter(YMAccount Account, int ItemID)
        {
            foreach (YMPacketCharacterInfo Character in Account.Characters.Values)
            {
                if (Character.ItemID == ItemID)
                {
                    return Character;
                }
            }
            return null;
        }

        /// <summary>
        /// The account's limit record of an item, or null when there is none for the current
        /// period.
        /// </summary>
        private static YMPacketUserBuyLimitInfo GetBuyLimit(YMAccount Account, int ItemID)
        {
            YMPacketUserBuyLimitInfo Limit;
            if (Account.BuyLimits.TryGetValue(ItemID, out Limit) && Limit.m_DeleteDate > Now)
            {
                return Limit;
            }
            return null;
        }

        /// <summary>
        /// Counts a limited purchase (till the next midnight when daily) and pushes the record.
        /// </summary>
        private void CountBuyLimit(YMConnection Connection, int ItemID, int Count, bool IsDaily)
        {
            YMAccount Account = Connection.Account;
            YMPacketUserBuyLimitInfo Limit = GetBuyLimit(Account, ItemID);
            if (Limit == null)
            {
                Limit = new YMPacketUserBuyLimitInfo();
                Limit.m_BuyItemID = ItemID;
                Limit.m_DeleteDate = IsDaily ? new DateTimeOffset(DateTime.Today.AddDays(1)).ToUnixTimeSeconds() : DateTimeOffset.MaxValue.ToUnixTimeSeconds() / 2;
                Account.BuyLimits[ItemID] = Limit;
            }
            Limit.m_BuyItemCount += Count;

            YMMMBuyLimitUpdate Update = new YMMMBuyLimitUpdate();
            Update.m_UpdateBuyLimitInfo = Limit;
            Connection.Send(Update);
        }

        private void SellItemReq(YMConnection Connection, YMMMPacketSellItemReq Req)
        {
            Connection.Send(Sell(Connection.Account, new List<long> { Req.m_ItemUniqueID }, Req.m_ItemCount));
        }

        private void SellItemsReq(YMConnection Connection, YMMMPacketSellItemsReq Req)
        {
            Connection.Send(Sell(Connection.Account, Req.m_ItemUniqueIDs, -1));
        }

        /// <summary>
        /// Sells Count of each item (all of it when Count is -1) at its store sell price.
        /// </summary>
        private YMMMPacketSellItemsAck Sell(YMAccount Account, List<long> ItemUniqueIDs, int Count)
        {
            YMMMPacketSellItemsAck Ack = new YMMMPacketSellItemsAck();
            Ack.m_ItemUniqueIDs = new List<long>();
            Ack.m_ItemCount = new List<int>();
            Ack.m_Result = YMMMPacketSellItemsAck.YMMMPacketResultType.SUCCESS;
            foreach (long ItemUniqueID in ItemUniqueIDs)
            {
                YMPacketUserItemInfo Item = Account.GetItem(ItemUniqueID);
                YMItemTable.ItemTableData ItemData = Item != null ? Account.GetItemData(Item.ItemID) : null;
                int SellCount = Count < 0 && Item != null ? Item.ItemCount : Count;
                if (ItemData == null)
                {
                    Ack.m_Result = YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_UNIQUE_ID;
                }
                else if (ItemData.IsStoreSell == false)
                {
                    Ack.m_Result = YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_NOT_SELL_STORE;
                }
                else if (Account.IsEquipped(ItemUniqueID))
                {
                    Ack.m_Result = YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_EQUIP_ITEM;
                }
                else if (SellCount <= 0 || SellCount > Item.ItemCount)
                {
                    Ack.m_Result = YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_ITEM_COUNT;
                }
                if (Ack.m_Result != YMMMPacketSellItemsAck.YMMMPacketResultType.SUCCESS)
                {
                    break;
                }

                Account.Money += ItemData.StoreSellPrice * SellCount;
                Ack.m_ItemUniqueIDs.Add(ItemUniqueID);
                Ack.m_ItemCount.Add(Account.RemoveItem(Item, SellCount));
            }
            Ack.m_UserStat = Account.GetStat();
            return Ack;
        }

        private void UserEquipItemReq(YMConnection Connection, YMMMPacketUserEquipItemReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketUserEquipItemAck Ack = new YMMMPacketUserEquipItemAck();
            Ack.m_EquipItemUniqueID = Req.m_EquipItemUniqueID;
            YMPacketUserItemInfo Item = Account.GetItem(Req.m_EquipItemUniqueID);
            YMItemTable.ItemTableData ItemData = Item != null ? Account.GetItemData(Item.ItemID) : null;
            YMUserEquipType Slot = ItemData != null ? YMGlobalFunc.GetEquipTypeToUserEquipType(ItemData.EquipType) : YMUserEquipType.YMUET_ITEM_MAX;
            if (Item == null)
            {
                Ack.m_Result = YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM;
            }
            else if (Slot == YMUserEquipType.YMUET_ITEM_MAX)
            {
                Ack.m_Result = YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID;
            }
            else if (ItemData.UseLeveLimit > Account.Level)
            {
                Ack.m_Result = YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_LEVEL_LIMIT;
            }
            else
            {
                Ack.m_Result = YMMMPacketUserEquipItemAck.YMMMPacketResultType.SUCCESS;
                Account.EquipItems[(int)Slot] = Item.ItemUniqueID;
            }
            Ack.m_UserStat = Account.GetStat();
            Connection.Send(Ack);
        }

        private void UserUnEquipItemReq(YMConnection Connection, YMMMPacketUserUnEquipItemReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketUserUnEquipItemAck Ack = new YMMMPacketUserUnEquipItemAck();
            Ack.m_UnEquipItemUniqueID = Req.m_UnEquipItemUniqueID;
            int Slot = Array.IndexOf(Account.EquipItems, Req.m_UnEquipItemUniqueID);
            if (Req.m_UnEquipItemUniqueID == 0 || Slot < 0)
            {
                Ack.m_Result = YMMMPacketUserUnEquipItemAck.YMMMPacketResultType.ERROR_UNEQUIP;
            }
            else
            {
                Ack.m_Result = YMMMPacketUserUnEquipItemAck.YMMMPacketResultType.SUCCESS;
                Account.EquipItems[Slot] = 0;
            }
            Ack.m_UserStat = Account.GetStat();
            Connection.Send(Ack);
        }

        /// <summary>
        /// A random box opens into one of its items; a free boss box (m_Param: the map's
        /// UseFreeBossBoxParam) gives that map's boss box; an excavator hands over the fragments it
        /// has made (its recharge row) as the raw stone of its mineral type.
        /// </summary>
        private void UserUseItemReq(YMConnection Connection, YMMMPacketUserUseItemReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketUserUseItemAck Ack = new YMMMPacketUserUseItemAck();
            Ack.m_Result = YMMMPacketUserUseItemAck.YMMMPacketResultType.SUCCESS;
            Ack.m_UsedItemInfos = new List<YMPacketUsedItemInfo>();
            Account.Recharge(Now);

            foreach (long ItemUniqueID in Req.m_UseItemUniqueIDs ?? new List<long>())
            {
                YMPacketUserItemInfo Item = Account.GetItem(ItemUniqueID);
                YMItemTable.ItemTableData ItemData = Item != null ? Account.GetItemData(Item.ItemID) : null;
                YMPacketUserItemInfo Gained = null;
                if (ItemData != null && ItemData.ItemType == YMItemType.YMIT_RANDOM_BOX && Item.ItemCount > 0)
                {
                    Gained = OpenRandomBox(Account, ItemData.RandomTableIndex);
                    Account.RemoveItem(Item, 1);
                }
                else if (ItemData != null && IsProducer(ItemData) && ItemData.ItemType == YMItemType.YMIT_RECHARGE_ITEM)
                {
                    Gained = CollectExcavator(Account, Item, ItemData);
                }
                else if (ItemData != null && Req.m_Param > 0 && Item.ItemCount > 0)
                {
                    foreach (YMMapTable.MapTableData Map in Tables.Maps.TableData.Values)
                    {
                        if (Map.UseFreeBossBoxParam == Req.m_Param && Map.BuyBossBoxItemID > 0)
                        {
                            Gained = Account.Give(Map.BuyBossBoxItemID, 1);
                            break;
                        }
                    }
                    Account.RemoveItem(Item, 1);
                    Item.RechargeStartTime = Now;
                }

                if (Gained == null)
                {
                    Ack.m_Result = YMMMPacketUserUseItemAck.YMMMPacketResultType.ERROR_UNUSED;
                    break;
                }

                YMPacketUsedItemInfo Used = new YMPacketUsedItemInfo();
                Used.m_UseItemUniqueID = Item.ItemUniqueID;
                Used.m_UseItemCount = Item.ItemCount;
                Used.m_RechargeStartTime = Item.RechargeStartTime;
                Used.m_ItemUniqueID = Gained.ItemUniqueID;
                Used.m_ItemID = Gained.ItemID;
                Used.m_ItemCount = Gained.ItemCount;
                Ack.m_UsedItemInfos.Add(Used);
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Connection.Send(Ack);
        }

        /// <summary>
        /// One entry of the box by its chance, then one of the entry's item ids.
        /// </summary>
        private YMPacketUserItemInfo OpenRandomBox(YMAccount Account, int BoxID)
        {
            YMRandomBoxTable.YMRandomBoxTableData Box;
            if (Tables.RandomBoxes.TableData.TryGetValue(BoxID, out Box) == false || Box.RandomBoxInfos.Count == 0)
            {
                return null;
            }

            float Total = 0.0f;
            foreach (YMRandomBoxTable.YMRandomBoxInfo Info in Box.RandomBoxInfos)
            {
                Total += Info.ItemPercent;
            }
            float Pick = (float)_Random.NextDouble() * Total;
            foreach (YMRandomBoxTable.YMRandomBoxInfo Info in Box.RandomBoxInfos)
            {
                Pick -= Info.ItemPercent;
                if ((Pick < 0.0f || Info == Box.RandomBoxInfos[Box.RandomBoxInfos.Count - 1]) && Info.ItemIDs.Count > 0)
                {
                    return Account.Give(Info.ItemIDs[_Random.Next(Info.ItemIDs.Count)], Info.ItemCount);
                }
            }
            return null;
        }

        private YMPacketUserItemInfo CollectExcavator(YMAccount Account, YMPacketUserItemInfo Excavator, YMItemTable.ItemTableData ExcavatorData)
        {
            YMItemTable.ItemTableData Stone = null;
            foreach (YMItemTable.ItemTableData ItemData in Tables.Items.TableData.Values)
            {
                if (ItemData.ItemType == YMItemType.YMIT_MINERAL_PIECE && ItemData.MineralType == ExcavatorData.MineralType
                    && (Stone == null || ItemData.ItemID < Stone.ItemID))
                {
                    Stone = ItemData;
                }
            }
            if (Stone == null)
            {
                return null;
            }

            int Count = Excavator.ItemCount;
            if (Count <= 0)
            {
                return null;
            }
            Excavator.ItemCount = 0;
            Excavator.RechargeStartTime = Now;
            return Account.AddItem(Stone, Count);
        }
        #endregion

        #region Compose and enchant
        /// <summary>
        /// Makes the compose row's item from its needed items (and the target or material item
        /// the request names, which it replaces), for its price.
        /// </summary>
        private void ComposeReq(YMConnection Connection, YMMMPacketComposeReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketComposeAck Ack = new YMMMPacketComposeAck();
            Ack.m_ItemUniqueIDs = new List<long>();
            Ack.m_ItemCount = new List<int>();
            Ack.m_MaterialItemUniqueID = Req.m_MaterialItemUniqueID;

            YMComposeTable.YMComposeTableData Compose;
            YMItemTable.ItemTableData ResultData = null;
            if (Tables.Compose.TableData.TryGetValue(Req.m_ComposeID, out Compose))
            {
                ResultData = Account.GetItemData(Compose.ItemID);
            }
            YMPacketUserItemInfo Target = Account.GetItem(Req.m_TargetItemUniqueID);
            YMPacketCharacterInfo MaterialCharacter;
            Account.Characters.TryGetValue(Req.m_MaterialItemUniqueID, out MaterialCharacter);
            YMPacketUserItemInfo Material = Account.GetItem(Req.m_MaterialItemUniqueID);

            if (ResultData == null || (Req.m_TargetItemUniqueID != 0 && Target == null)
                || (Req.m_MaterialItemUniqueID != 0 && Material == null && MaterialCharacter == null)
                || (Material != null && (Material == Target || Account.IsEquipped(Material.ItemUniqueID))))
            {
                Ack.m_Result = YMMMPacketComposeAck.YMMMPacketResultType.ERROR_COMPOSE;
            }
            else if (HasNeedItems(Account, Compose) == false)
            {
                Ack.m_Result = YMMMPacketComposeAck.YMMMPacketResultType.ERROR_ITEM_COUNT;
            }
            else if (Account.Pay(Compose.BuyType, Compose.BuyValue) == false)
            {
                Ack.m_Result = Compose.BuyType == YMStoreBuyType.YMSBT_CASH ? YMMMPacketComposeAck.YMMMPacketResultType.ERROR_CASH : YMMMPacketComposeAck.YMMMPacketResultType.ERROR_MONEY;
            }
            else
            {
                Ack.m_Result = YMMMPacketComposeAck.YMMMPacketResultType.SUCCESS;
                // The target and the material the request names count as one of the needed items of
                // their id; the rest of the needed items are taken from the bag.
                int[] NeedCounts = (int[])Compose.NeedItemCount.Clone();
                foreach (YMPacketUserItemInfo Named in new[] { Target, Material })
                {
                    for (int i = 0; Named != null && i < NeedCounts.Length; ++i)
                    {
                        if (Compose.NeedItemID[i] == Named.ItemID && NeedCounts[i] > 0)
                        {
                            NeedCounts[i]--;
                            break;
                        }
                    }
                }
                int EquipSlot = Target != null ? Array.IndexOf(Account.EquipItems, Target.ItemUniqueID) : -1;
                for (int i = 0; i < Compose.NeedItemID.Length; ++i)
                {
                    TakeItems(Account, Compose.NeedItemID[i], NeedCounts[i], Ack.m_ItemUniqueIDs, Ack.m_ItemCount);
                }
                foreach (YMPacketUserItemInfo Used in new[] { Target, Material })
                {
                    if (Used != null && Account.Items.ContainsKey(Used.ItemUniqueID))
                    {
                        Ack.m_ItemUniqueIDs.Add(Used.ItemUniqueID);
                        Ack.m_ItemCount.Add(Account.RemoveItem(Used, 1));
                    }
                }

                Ack.m_ComposeItemID = Compose.ItemID;
                if (ResultData.ItemType == YMItemType.YMIT_CHARACTER)
                {
                    YMPacketCharacterInfo Character = Account.AddCharacter(Compose.ItemID);
                    if (MaterialCharacter != null)
                    {
                        Character.EXP = MaterialCharacter.EXP;
                        Account.Characters.Remove(MaterialCharacter.CharacterSN);
                        if (Account.SelectCharacterSN == MaterialCharacter.CharacterSN)
                        {
                            Account.SelectCharacterSN = Character.CharacterSN;
                        }
                    }
                    Ack.m_IsCharacter = true;
                    Ack.m_ComposeItemUniqueID = Character.CharacterSN;
                    Ack.m_ComposeItemCount = 1;
                    Ack.m_ComposeItemEXP = Character.EXP;
                }
                else
                {
                    YMPacketUserItemInfo Result = Account.AddItem(ResultData, 1);
                    if (Target != null)
                    {
                        // The made item starts at level 1, keeps the target's enchant and takes its
                        // equip slot.
                        Result.EnchantCount = Target.EnchantCount;
                        Result.AddEnchantPercent = Target.AddEnchantPercent;
                        if (EquipSlot >= 0)
                        {
                            Account.EquipItems[EquipSlot] = Result.ItemUniqueID;
                        }
                    }
                    Ack.m_ComposeItemUniqueID = Result.ItemUniqueID;
                    Ack.m_ComposeItemCount = Result.ItemCount;
                    Ack.m_ComposeEnchantCount = Result.EnchantCount;
                    Ack.m_ComposeAddEnchantPercent = Result.AddEnchantPercent;
                    Ack.m_ComposeItemEXP = Result.Exp;
                }
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_UserStat = Account.GetStat();
            Connection.Send(Ack);
        }

        private static bool HasNeedItems(YMAccount Account, YMComposeTable.YMComposeTableData Compose)
        {
            for (int i = 0; i < Compose.NeedItemID.Length; ++i)
            {
                if (Compose.NeedItemID[i] > 0 && CountItems(Account, Compose.NeedItemID[i]) < Compose.NeedItemCount[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static int CountItems(YMAccount Account, int ItemID)
        {
            int Count = 0;
            foreach (YMPacketUserItemInfo Item in Account.Items.Values)
            {
                if (Item.ItemID == ItemID)
                {
                    Count += Item.ItemCount;
                }
            }
            return Count;
        }

        /// <summary>
        /// Takes Count of ItemID from the bag, listing each item touched with the count it has left.
        /// </summary>
        private static void TakeItems(YMAccount Account, int ItemID, int Count, List<long> ItemUniqueIDs, List<int> ItemCounts)
        {
            foreach (YMPacketUserItemInfo Item in new List<YMPacketUserItemInfo>(Account.Items.Values))
            {
                if (ItemID <= 0 || Count <= 0)
                {
                    return;
                }
                if (Item.ItemID != ItemID || Account.IsEquipped(Item.ItemUniqueID))
                {
                    continue;
                }
                int Take = Math.Min(Count, Item.ItemCount);
                Count -= Take;
                ItemUniqueIDs.Add(Item.ItemUniqueID);
                ItemCounts.Add(Account.RemoveItem(Item, Take));
            }
        }

        /// <summary>
        /// Character: moves m_UseExp from the material character to the target for 2 money each.
        /// Item: adds the materials' exp (their own and their row's, per count) to the target, up to
        /// its grade's top level, priced by the exp rows as the level-up tab prices it.
        /// </summary>
        private void ComposeExpReq(YMConnection Connection, YMMMPacketComposeExpReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketComposeExpAck Ack = new YMMMPacketComposeExpAck();
            Ack.m_TargetItemUniqueID = Req.m_TargetItemUniqueID;
            Ack.m_IsCharacter = Req.m_IsCharacter;
            Ack.m_ItemUniqueIDs = new List<long>();
            Ack.m_ItemCount = new List<int>();
            Ack.m_UseExp = Req.m_UseExp;
            List<long> Materials = Req.m_MaterialItemUniqueIDs ?? new List<long>();

            if (Req.m_IsCharacter)
            {
                YMPacketCharacterInfo Target;
                YMPacketCharacterInfo Source = null;
                if (Account.Characters.TryGetValue(Req.m_TargetItemUniqueID, out Target) == false || Materials.Count != 1
                    || Account.Characters.TryGetValue(Materials[0], out Source) == false || Source == Target
                    || Req.m_UseExp < 0 || Req.m_UseExp > Source.EXP)
                {
                    Ack.m_Result = YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM;
                }
                else if (Account.Pay(YMStoreBuyType.YMSBT_MONEY, Req.m_UseExp * 2) == false)
                {
                    Ack.m_Result = YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_MONEY;
                }
                else
                {
                    Ack.m_Result = YMMMPacketComposeExpAck.YMMMPacketResultType.SUCCESS;
                    Target.EXP += Req.m_UseExp;
                    Source.EXP -= Req.m_UseExp;
                    Ack.m_ItemExp = Target.EXP;
                    Ack.m_ItemUniqueIDs.Add(Source.CharacterSN);
                    Ack.m_ItemCount.Add(1);
                }
            }
            else
            {
                YMPacketUserItemInfo Target = Account.GetItem(Req.m_TargetItemUniqueID);
                YMItemTable.ItemTableData TargetData = Target != null ? Account.GetItemData(Target.ItemID) : null;
                int AddExp = 0;
                bool IsValid = TargetData != null && Req.m_MaterialItemCount != null && Req.m_MaterialItemCount.Count == Materials.Count;
                for (int i = 0; IsValid && i < Materials.Count; ++i)
                {
                    YMPacketUserItemInfo Material = Account.GetItem(Materials[i]);
                    YMItemTable.ItemTableData MaterialData = Material != null ? Account.GetItemData(Material.ItemID) : null;
                    IsValid = MaterialData != null && Material != Target && Req.m_MaterialItemCount[i] > 0 && Req.m_MaterialItemCount[i] <= Material.ItemCount;
                    if (IsValid)
                    {
                        AddExp += (Material.Exp + MaterialData.Exp) * Req.m_MaterialItemCount[i];
                    }
                }

                int Price = 0;
                YMStoreBuyType BuyType = YMStoreBuyType.YMSBT_MONEY;
                int NewExp = 0;
                if (IsValid)
                {
                    NewExp = Target.Exp + AddExp;
                    YMItemExpTable.ItemExpTableData MaxLevel = Tables.ItemExp.GetMaxLevel(TargetData.Grade);
                    if (MaxLevel != null && NewExp > MaxLevel.Exp)
                    {
                        NewExp = MaxLevel.Exp;
                    }
                    Price = GetExpPrice(TargetData.Grade, Target.Exp, NewExp, out BuyType);
                }

                if (IsValid == false)
                {
                    Ack.m_Result = YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM;
                }
                else if (Account.Pay(BuyType, Price) == false)
                {
                    Ack.m_Result = BuyType == YMStoreBuyType.YMSBT_CASH ? YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_CASH : YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_MONEY;
                }
                else
                {
                    Ack.m_Result = YMMMPacketComposeExpAck.YMMMPacketResultType.SUCCESS;
                    Target.Exp = NewExp;
                    Ack.m_ItemExp = NewExp;
                    for (int i = 0; i < Materials.Count; ++i)
                    {
                        Ack.m_ItemUniqueIDs.Add(Materials[i]);
                        Ack.m_ItemCount.Add(Account.RemoveItem(Account.GetItem(Materials[i]), Req.m_MaterialItemCount[i]));
                    }
                }
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_UserStat = Account.GetStat();
            Connection.Send(Ack);
        }

        /// <summary>
        /// The price of raising an item of Grade from FromExp to ToExp: each level's ExpPrice for
        /// the exp gained within that level; the currency is the level 1 row's.
        /// </summary>
        private int GetExpPrice(YMItemGrade Grade, int FromExp, int ToExp, out YMStoreBuyType BuyType)
        {
            YMItemExpTable ExpTable = Tables.ItemExp;
            YMItemExpTable.ItemExpTableData FirstLevel = ExpTable.GetExpTableDataLevel(Grade, 1);
            BuyType = FirstLevel != null ? FirstLevel.BuyType : YMStoreBuyType.YMSBT_MONEY;

            int Price = 0;
            int Exp = ToExp;
            YMItemExpTable.ItemExpTableData Level = ExpTable.GetExpTableDataExp(Grade, Exp) ?? ExpTable.GetMaxLevel(Grade);
            while (Level != null && Exp > FromExp)
            {
                int Gained = Exp - Math.Max(Level.Exp, FromExp);
                if (Gained > 0)
                {
                    Price += Level.ExpPrice * Gained;
                    Exp -= Gained;
                }
                Level = ExpTable.GetExpTableDataLevel(Grade, Level.Level - 1);
            }
            return Price;
        }

        /// <summary>
        /// Turns the item into its enchant row's ChangeItemID, for the row's price.
        /// </summary>
        private void EnchantItemReq(YMConnection Connection, YMMMPacketEnchantItemReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketEnchantItemAck Ack = new YMMMPacketEnchantItemAck();
            Ack.m_ItemUniqueID = Req.m_ItemUniqueID;
            YMPacketUserItemInfo Item = Account.GetItem(Req.m_ItemUniqueID);
            YMEnchantTable.EnchantTableData Enchant = null;
            YMItemTable.ItemTableData ChangeData = null;
            if (Item != null && Tables.Enchant.TableData.TryGetValue(Item.ItemID, out Enchant))
            {
                ChangeData = Account.GetItemData(Enchant.ChangeItemID);
            }

            if (Item == null)
            {
                Ack.m_Result = YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM;
            }
            else if (ChangeData == null)
            {
                Ack.m_Result = YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_ENCHANT_INFO;
            }
            else if (Account.Pay(Enchant.BuyType, Enchant.BuyValue) == false)
            {
                Ack.m_Result = Enchant.BuyType == YMStoreBuyType.YMSBT_CASH ? YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_CASH : YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_MONEY;
            }
            else
            {
                Ack.m_Result = YMMMPacketEnchantItemAck.YMMMPacketResultType.SUCCESS;
                Account.Items.Remove(Item.ItemUniqueID);
                YMPacketUserItemInfo Changed = Account.AddItem(ChangeData, Item.ItemCount);
                Changed.RechargeStartTime = Item.RechargeStartTime;
                Ack.m_ChangeItemID = Changed.ItemID;
                Ack.m_ChangeItemUniqueID = Changed.ItemUniqueID;
                Ack.m_ItemCount = Changed.ItemCount;
                Ack.m_RechargeStartTime = Changed.RechargeStartTime;
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Connection.Send(Ack);
        }

        /// <summary>
        /// Takes the item to its grade's next enchant step, for that row's price: the step succeeds
        /// by the row's EnchantPercent plus the item's AddEnchantPercent; a failure adds the row's
        /// FailedAddPercent to the item's, a success clears it for the next step.
        /// </summary>
        private void EnchantGradeReq(YMConnection Connection, YMMMPacketEnchantGradeReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketEnchantGradeAck Ack = new YMMMPacketEnchantGradeAck();
            Ack.m_ItemUniqueID = Req.m_ItemUniqueID;
            YMPacketUserItemInfo Item = Account.GetItem(Req.m_ItemUniqueID);
            YMItemTable.ItemTableData ItemData = Item != null ? Account.GetItemData(Item.ItemID) : null;
            YMEnchantGradeTable.EnchantGradeTableData Enchant = ItemData != null ? Tables.EnchantGrade.GetEnchantData(ItemData.Grade, Item.EnchantCount + 1) : null;

            if (Item == null)
            {
                Ack.m_Result = YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM;
            }
            else if (ItemData == null)
            {
                Ack.m_Result = YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID;
            }
            else if (Enchant == null)
            {
                Ack.m_Result = YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_ENCHANT_INFO;
            }
            else if (Account.Pay(Enchant.BuyType, Enchant.BuyValue) == false)
            {
                Ack.m_Result = Enchant.BuyType == YMStoreBuyType.YMSBT_CASH ? YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_CASH : YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_MONEY;
            }
            else
            {
                Ack.m_Result = YMMMPacketEnchantGradeAck.YMMMPacketResultType.SUCCESS;
                Ack.m_SucceedEnchant = _Random.Next(100) < Enchant.EnchantPercent + Item.AddEnchantPercent;
                if (Ack.m_SucceedEnchant)
                {
                    Item.EnchantCount++;
                    Item.AddEnchantPercent = 0;
                }
                else
                {
                    Item.AddEnchantPercent += Enchant.FailedAddPercent;
                }
            }
            if (Item != null)
            {
                Ack.m_EnchantCount = Item.EnchantCount;
                Ack.m_AddEnchantPercent = Item.AddEnchantPercent;
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_UserStat = Account.GetStat();
            Connection.Send(Ack);
        }

        private void ChangeCharacterReq(YMConnection Connection, YMMMPacketChangeCharacterReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketChangeCharacterAck Ack = new YMMMPacketChangeCharacterAck();
            Ack.m_ChangeCharacterSN = Req.m_ChangeCharacterSN;
            if (Account.Characters.ContainsKey(Req.m_ChangeCharacterSN))
            {
                Ack.m_Result = YMMMPacketChangeCharacterAck.YMMMPacketResultType.SUCCESS;
                Account.SelectCharacterSN = Req.m_ChangeCharacterSN;
            }
            else
            {
                Ack.m_Result = YMMMPacketChangeCharacterAck.YMMMPacketResultType.ERROR_NOT_HAVE_CHARACTER;
            }
            Ack.m_UserStat = Account.GetStat();
            Connection.Send(Ack);
        }
        #endregion

        #region Bank
        /// <summary>
        /// Moves each entry's count between a bag item and a bank entry, making the item or entry
        /// that is not there yet; the answer names both.
        /// </summary>
        private void UserBankUpdateReq(YMConnection Connection, YMMMPacketUserBankUpdateReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketUserBankUpdateAck Ack = new YMMMPacketUserBankUpdateAck();
            Ack.m_BankUpdateInfos = new List<YMPacketBankUpdateInfo>();
            List<YMPacketBankUpdateInfo> Infos = Req.m_BankUpdateInfos ?? new List<YMPacketBankUpdateInfo>();

            int BankSize = 0;
            foreach (YMPacketBankItemInfo BankItem in Account.Bank.Values)
            {
                BankSize += GetWeight(Account, BankItem.ItemID) * BankItem.ItemCount;
            }
            foreach (YMPacketBankUpdateInfo Info in Infos)
            {
                BankSize += GetWeight(Account, Info.ItemID) * (Info.InBank ? Info.ItemCount : -Info.ItemCount);
            }
            if (BankSize > Account.MaxBankSize)
            {
                Ack.m_Result = YMMMPacketUserBankUpdateAck.YMMMPacketResultType.ERROR_BANK_SIZE;
                Connection.Send(Ack);
                return;
            }

            foreach (YMPacketBankUpdateInfo Info in Infos)
            {
                YMPacketUserItemInfo Item = Account.GetItem(Info.ItemUniqueID);
                YMPacketBankItemInfo BankItem;
                Account.Bank.TryGetValue(Info.BankUniqueID, out BankItem);
                if (Info.ItemCount <= 0)
                {
                    continue;
                }

                if (Info.InBank)
                {
                    if (Item == null || Item.ItemCount < Info.ItemCount)
                    {
                        continue;
                    }
                    if (BankItem == null)
                    {
                        BankItem = new YMPacketBankItemInfo();
                        BankItem.BankUniqueID = Account.NewUniqueID();
                        BankItem.ItemID = Item.ItemID;
                        BankItem.EnchantCount = Item.EnchantCount;
                        BankItem.Exp = Item.Exp;
                        BankItem.ItemEffectID = Item.ItemEffectID;
                        BankItem.AddEnchantPercent = Item.AddEnchantPercent;
                        Account.Bank.Add(BankItem.BankUniqueID, BankItem);
                    }
                    BankItem.ItemCount += Info.ItemCount;
                    Account.RemoveItem(Item, Info.ItemCount);
                }
                else
                {
                    if (BankItem == null || BankItem.ItemCount < Info.ItemCount)
                    {
                        continue;
                    }
                    if (Item == null)
                    {
                        Item = Account.AddItem(Account.GetItemData(BankItem.ItemID), 0);
                        Item.EnchantCount = BankItem.EnchantCount;
                        Item.Exp = BankItem.Exp;
                        Item.ItemEffectID = BankItem.ItemEffectID;
                        Item.AddEnchantPercent = BankItem.AddEnchantPercent;
                    }
                    Item.ItemCount += Info.ItemCount;
                    BankItem.ItemCount -= Info.ItemCount;
                    if (BankItem.ItemCount <= 0)
                    {
                        Account.Bank.Remove(BankItem.BankUniqueID);
                    }
                }

                YMPacketBankUpdateInfo Done = new YMPacketBankUpdateInfo();
                Done.InBank = Info.InBank;
                Done.BankUniqueID = BankItem.BankUniqueID;
                Done.ItemUniqueID = Item.ItemUniqueID;
                Done.ItemID = BankItem.ItemID;
                Done.ItemCount = Info.ItemCount;
                Ack.m_BankUpdateInfos.Add(Done);
            }
            Ack.m_Result = YMMMPacketUserBankUpdateAck.YMMMPacketResultType.SUCCESS_ALL;
            Connection.Send(Ack);
        }

        private static int GetWeight(YMAccount Account, int ItemID)
        {
            YMItemTable.ItemTableData ItemData = Account.GetItemData(ItemID);
            return ItemData != null ? ItemData.AddWeight : 0;
        }
        #endregion

        #region Mail and quests
        private void MailGetItemReq(YMConnection Connection, YMMMPacketMailGetItemReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketMailGetItemAck Ack = new YMMMPacketMailGetItemAck();
            Ack.m_MailUniqueID = Req.m_MailUniqueID;
            YMPacketMailInfo Mail;
            if (Account.Mails.TryGetValue(Req.m_MailUniqueID, out Mail) == false)
            {
                Ack.m_Result = YMMMPacketMailGetItemAck.YMMMPacketResultType.ERROR_MAIL;
            }
            else
            {
                Ack.m_Result = YMMMPacketMailGetItemAck.YMMMPacketResultType.SUCCESS;
                Account.Mails.Remove(Mail.MailUniqueID);
                YMPacketUserItemInfo Item = Account.Give(Mail.ReceiveItemID, Mail.ReceiveItemCount);
                Ack.m_ItemID = Mail.ReceiveItemID;
                Ack.m_ItemCount = Mail.ReceiveItemCount;
                if (Item != null)
                {
                    Ack.m_UniqueID = Item.ItemUniqueID;
                    Ack.m_ItemCount = Item.ItemCount;
                }
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Connection.Send(Ack);
        }

        /// <summary>
        /// Removes each of Keys (none when null) from From; returns the keys that were there.
        /// </summary>
        private static List<long> RemoveEach<TValue>(Dictionary<long, TValue> From, List<long> Keys)
        {
            List<long> Removed = new List<long>();
            foreach (long Key in Keys ?? new List<long>())
            {
                if (From.Remove(Key))
                {
                    Removed.Add(Key);
                }
            }
            return Removed;
        }

        private void MailDeleteReq(YMConnection Connection, YMMMPacketMailDeleteReq Req)
        {
            YMMMPacketMailDeleteAck Ack = new YMMMPacketMailDeleteAck();
            Ack.m_Result = YMMMPacketMailDeleteAck.YMMMPacketResultType.SUCCESS;
            Ack.m_DeleteMailUniqueIDs = RemoveEach(Connection.Account.Mails, Req.m_DeleteMailUniqueIDs);
            Connection.Send(Ack);
        }

        /// <summary>
        /// Gives a completed quest's reward (its item and user exp, with the level from the exp
        /// table) once.
        /// </summary>
        private void QuestGetItemReq(YMConnection Connection, YMMMPacketQuestGetItemReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketQuestGetItemAck Ack = new YMMMPacketQuestGetItemAck();
            Ack.m_QuestID = Req.m_QuestID;
            YMQuestTable.YMQuestTableData Quest;
            YMRewardTable.YMRewardTableData Reward = null;
            if (Tables.Quests.TableData.TryGetValue(Req.m_QuestID, out Quest))
            {
                Tables.Rewards.TableData.TryGetValue(Quest.RewardID, out Reward);
            }
            YMPacketUserQuestReceivedInfo Received;
            Account.Quests.TryGetValue(Req.m_QuestID, out Received);

            if (Reward == null)
            {
                Ack.m_Result = YMMMPacketQuestGetItemAck.YMMMPacketResultType.ERROR_QUEST_ITEM;
            }
            else if (Received == null || Received.IsComplate == false || Received.IsReceivedItem)
            {
                Ack.m_Result = YMMMPacketQuestGetItemAck.YMMMPacketResultType.ERROR_QUEST_COMPLETE;
            }
            else
            {
                Ack.m_Result = YMMMPacketQuestGetItemAck.YMMMPacketResultType.SUCCESS;
                Received.IsReceivedItem = true;

                YMPacketUserItemInfo Item = Account.Give(Reward.ItemID, Reward.ItemCount);
                Ack.m_ItemID = Reward.ItemID;
                Ack.m_ItemCount = Reward.ItemCount;
                if (Item != null)
                {
                    Ack.m_UniqueID = Item.ItemUniqueID;
                    Ack.m_ItemCount = Item.ItemCount;
                }
                Account.EXP += Reward.UserExp;
                YMExpTable.ExpTableData Level = Tables.Exp.TableData.Count > 0 && Account.EXP >= Tables.Exp.TableData[0].Exp ? Tables.Exp.GetExpTableDataExp(Account.EXP) : null;
                if (Level == null && Tables.Exp.TableData.Count > 0 && Account.EXP >= Tables.Exp.TableData[0].Exp)
                {
                    Level = Tables.Exp.TableData[Tables.Exp.TableData.Count - 1];
                }
                if (Level != null)
                {
                    Account.Level = (short)Level.Level;
                }
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_UserLevel = Account.Level;
            Ack.m_UserExp = Account.EXP;
            Connection.Send(Ack);
        }
        #endregion

        #region User
        private void RankListReq(YMConnection Connection, YMMMPacketRankListReq Req)
        {
            bool IsWeek = Req.m_RankType == (byte)YMRankType.YMRANK_WEEKLY;
            List<YMAccount> Accounts = new List<YMAccount>(_Host.Accounts.All);
            Accounts.Sort((A, B) => (IsWeek ? B.WeekScore.CompareTo(A.WeekScore) : B.Score.CompareTo(A.Score)));

            YMMMPacketRankListAck Ack = new YMMMPacketRankListAck();
            Ack.m_Result = YMMMPacketRankListAck.YMMMPacketResultType.SUCCESS;
            Ack.m_RankType = Req.m_RankType;
            Ack.m_Score = IsWeek ? Connection.Account.WeekScore : Connection.Account.Score;
            Ack.m_UserRank = Accounts.IndexOf(Connection.Account) + 1;
            Ack.m_TopRankDataTime = Now;
            Ack.m_ResetTime = GetWeekResetTime();
            Ack.m_RankInfos = new List<YMPacketRankInfo>();
            foreach (YMAccount Account in Accounts)
            {
                YMPacketRankInfo Info = new YMPacketRankInfo();
                Info.USN = Account.USN;
                Info.NickName = Account.NickName;
                Info.Level = Account.Level;
                Info.Score = IsWeek ? Account.WeekScore : Account.Score;
                Info.HighDepth = Account.HighDepth;
                Info.PlayTime = Account.PlayTime;
                Info.SelectAchivementID = Account.SelectAchivementID;
                Ack.m_RankInfos.Add(Info);
            }
            Connection.Send(Ack);
        }

        /// <summary>
        /// The weekly ranking resets at the next Monday midnight.
        /// </summary>
        private static long GetWeekResetTime()
        {
            DateTime Today = DateTime.Today;
            int Days = ((int)DayOfWeek.Monday - (int)Today.DayOfWeek + 7) % 7;
            return new DateTimeOffset(Today.AddDays(Days == 0 ? 7 : Days)).ToUnixTimeSeconds();
        }

        private void RankDetailInfoReq(YMConnection Connection, YMMMPacketRankDetailInfoReq Req)
        {
            YMAccount Account = _Host.Accounts.Find((long)Req.m_USN);
            YMMMPacketRankDetailInfoAck Ack = new YMMMPacketRankDetailInfoAck();
            Ack.m_RankDetailInfo = new YMPacketRankDetail();
            if (Account == null)
            {
                Ack.m_Result = YMMMPacketRankDetailInfoAck.YMMMPacketResultType.NONE;
                Connection.Send(Ack);
                return;
            }

            YMPacketRankDetail Detail = Ack.m_RankDetailInfo;
            Detail.USN = Account.USN;
            Detail.NickName = Account.NickName;
            Detail.Cash = Account.Cash;
            Detail.Money = Account.Money;
            YMPacketCharacterInfo Character = Account.SelectCharacter;
            Detail.CharacterItemID = Character != null ? Character.ItemID : 0;
            Detail.CharacterExp = Character != null ? Character.EXP : 0;
            Detail.EquipItems = new List<long>(Account.EquipItems);
            Detail.UserItemInfos = new List<YMPacketUserItemInfo>();
            foreach (long ItemUniqueID in Account.EquipItems)
            {
                YMPacketUserItemInfo Item = Account.GetItem(ItemUniqueID);
                if (Item != null)
                {
                    Detail.UserItemInfos.Add(Item);
                }
            }
            Detail.TotalRank = (short)GetRank(Account, false);
            Detail.WeekRank = (short)GetRank(Account, true);
            Ack.m_Result = YMMMPacketRankDetailInfoAck.YMMMPacketResultType.SUCCESS;
            Connection.Send(Ack);
        }

        private int GetRank(YMAccount Account, bool IsWeek)
        {
            int Rank = 1;
            foreach (YMAccount Other in _Host.Accounts.All)
            {
                if ((IsWeek ? Other.WeekScore > Account.WeekScore : Other.Score > Account.Score))
                {
                    ++Rank;
                }
            }
            return Rank;
        }

        private void ChangeNicknameReq(YMConnection Connection, YMMMChangeNicknameReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMChangeNicknameAck Ack = new YMMMChangeNicknameAck();
            string NickName = Req.m_NickName ?? string.Empty;
            YMItemTable.ItemTableData Ticket = null;
            foreach (YMItemTable.ItemTableData ItemData in Tables.Items.TableData.Values)
            {
                if (ItemData.ItemType == YMItemType.YMIT_CHANGE_NICKNAME)
                {
                    Ticket = ItemData;
                    break;
                }
            }

            if (Ticket == null)
            {
                Ack.m_Result = YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_ITEM_ID;
            }
            else if (NickName.Length == 0 || Tables.WordFiltering.IsFilteringWorld(NickName))
            {
                Ack.m_Result = YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_NICKNAME;
            }
            else if (_Host.Accounts.IsNickNameUsed(NickName))
            {
                Ack.m_Result = YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_SAME_NAME;
            }
            else if (Account.Pay((YMStoreBuyType)Ticket.StoreBuyType, Ticket.StoreBuyValue) == false)
            {
                Ack.m_Result = YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_MONEY;
            }
            else
            {
                Ack.m_Result = YMMMChangeNicknameAck.YMMMPacketResultType.SUCCESS;
                Account.NickName = NickName;
            }
            Ack.m_NickName = Account.NickName;
            Ack.m_Cash = Account.Cash;
            Connection.Send(Ack);
        }

        /// <summary>
        /// Selects the achievement of a completed quest as the title; quest 0 clears the title.
        /// </summary>
        private void ChangeAppellationReq(YMConnection Connection, YMMMChangeAppellationReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMChangeAppellationAck Ack = new YMMMChangeAppellationAck();
            YMQuestTable.YMQuestTableData Quest;
            YMPacketUserQuestReceivedInfo Received;
            if (Req.m_QuestID == 0)
            {
                Ack.m_Result = YMMMChangeAppellationAck.YMMMPacketResultType.SUCCESS;
                Account.SelectAchivementID = 0;
            }
            else if (Tables.Quests.TableData.TryGetValue(Req.m_QuestID, out Quest) && Quest.AchievementID > 0
                && Account.Quests.TryGetValue(Req.m_QuestID, out Received) && Received.IsComplate)
            {
                Ack.m_Result = YMMMChangeAppellationAck.YMMMPacketResultType.SUCCESS;
                Account.SelectAchivementID = Quest.AchievementID;
            }
            else
            {
                Ack.m_Result = YMMMChangeAppellationAck.YMMMPacketResultType.ERROR_QUEST;
            }
            Ack.m_SelectAchivementID = Account.SelectAchivementID;
            Ack.m_UserStat = Account.GetStat();
            Connection.Send(Ack);
        }

        /// <summary>
        /// A chat line goes to every player on this server, the sender included, but not to those who
        /// block the sender.
        /// </summary>
        private void ChatReq(YMConnection Connection, YMMMPacketChatReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketChatAck Ack = new YMMMPacketChatAck();
            Ack.m_USN = Account.USN;
            Ack.m_ChatType = Req.m_ChatType;
            Ack.m_ChatColor = Req.m_ChatColor;
            Ack.m_UserLevel = Account.Level;
            Ack.m_SelectAchivementID = Account.SelectAchivementID;
            Ack.m_NickName = Account.NickName;
            Ack.m_Chat = Req.m_Chat;

            List<YMConnection> Players;
            lock (_Players)
            {
                Players = new List<YMConnection>(_Players);
            }
            foreach (YMConnection Player in Players)
            {
                YMPacketUserBuddyInfo Buddy;
                if (Player.Account.Buddies.TryGetValue(Account.USN, out Buddy) && Buddy.m_BuddyType == (byte)YMBuddyType.YMBUDDY_BLOCK)
                {
                    continue;
                }
                Player.Send(Ack);
            }
        }

        private void BuddyAddReq(YMConnection Connection, YMMMPacketBuddyAddReq Req)
        {
            YMAccount Target = _Host.Accounts.Find((long)Req.m_USN);
            YMMMPacketBuddyAddAck Ack = new YMMMPacketBuddyAddAck();
            Ack.m_PacketUserBuddyInfo = new YMPacketUserBuddyInfo();
            if (Target == null || Target == Connection.Account)
            {
                Ack.m_Result = YMMMPacketBuddyAddAck.YMMMPacketResultType.ERORR_USN;
            }
            else
            {
                Ack.m_Result = YMMMPacketBuddyAddAck.YMMMPacketResultType.SUCCESS;
                YMPacketUserBuddyInfo Buddy = Ack.m_PacketUserBuddyInfo;
                Buddy.m_TargetUSN = Target.USN;
                Buddy.m_TargetNickName = Target.NickName;
                Buddy.m_BuddyType = Req.m_BuddyType;
                Connection.Account.Buddies[Target.USN] = Buddy;
            }
            Connection.Send(Ack);
        }

        private void BuddyDeleteReq(YMConnection Connection, YMMMPacketBuddyDeleteReq Req)
        {
            YMMMPacketBuddyDeleteAck Ack = new YMMMPacketBuddyDeleteAck();
            Ack.m_Result = YMMMPacketBuddyDeleteAck.YMMMPacketResultType.SUCCESS;
            Ack.m_USNs = RemoveEach(Connection.Account.Buddies, Req.m_USNs);
            Connection.Send(Ack);
        }

        /// <summary>
        /// The account waits for deletion: the next login answers ERROR_USER_DELETING until the
        /// deletion is cancelled.
        /// </summary>
        private void DeleteAccountReq(YMConnection Connection, YMMMPacketDeleteAccountReq Req)
        {
            Connection.Account.IsDeleting = true;
            Connection.Account.Token = null;
            YMMMPacketDeleteAccountAck Ack = new YMMMPacketDeleteAccountAck();
            Ack.m_Result = YMMMPacketDeleteAccountAck.YMMMPacketResultType.SUCCESS;
            Connection.Send(Ack);
        }

        /// <summary>
        /// An ad buff, at most BuffMaxCount a day; the stamina buff adds its recharge count to the
        /// stamina item.
        /// </summary>
        private void GetBuffReq(YMConnection Connection, YMMMPacketGetBuffReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketGetBuffAck Ack = new YMMMPacketGetBuffAck();
            Ack.m_BuffType = Req.m_BuffType;
            YMPacketUserBuyLimitInfo Limit = GetBuyLimit(Account, BuffItemID);
            if (Limit != null && Limit.m_BuyItemCount >= BuffMaxCount)
            {
                Ack.m_Result = YMMMPacketGetBuffAck.YMMMPacketResultType.ERROR_BUFF_MAX_COUNT;
                Connection.Send(Ack);
                return;
            }

            CountBuyLimit(Connection, BuffItemID, 1, true);
            if (Req.m_BuffType == (byte)YMBuffType.YMBT_STAMINA)
            {
                YMRechargeItemTable.YMRechargeItemData Recharge;
                int Count = Tables.RechargeItems.TableData.TryGetValue(YMAccount.StaminaItemID, out Recharge) ? Recharge.Count : 1;
                YMPacketUserItemInfo Stamina = Account.Give(YMAccount.StaminaItemID, Count);
                if (Stamina != null)
                {
                    Ack.m_ItemUniqueID = Stamina.ItemUniqueID;
                    Ack.m_ItemCount = Stamina.ItemCount;
                }
            }
            Ack.m_Result = YMMMPacketGetBuffAck.YMMMPacketResultType.SUCCESS;
            Connection.Send(Ack);
        }
        #endregion

        #region Monsters
        /// <summary>
        /// Sweeps a boss map for BossBoxStamina stamina and the box item's price: the box goes to
        /// the bag and the map's boss is captured and counted as hunted.
        /// </summary>
        private void BuyBossBoxReq(YMConnection Connection, YMMMPacketBuyBossBoxReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketBuyBossBoxAck Ack = new YMMMPacketBuyBossBoxAck();
            Ack.m_CounterInfos = new YMPacketCounterInfo();
            Ack.m_PacketMonsterInfo = new YMPacketMonsterInfo();

            YMMapTable.MapTableData BossMap = null;
            foreach (YMMapTable.MapTableData Map in Tables.Maps.TableData.Values)
            {
                if (Map.BuyBossBoxItemID > 0 && Map.BuyBossBoxItemID == Req.m_ItemID)
                {
                    BossMap = Map;
                    break;
                }
            }
            YMItemTable.ItemTableData BoxData = Account.GetItemData(Req.m_ItemID);
            YMPacketUserItemInfo Stamina = Account.FindItem(YMAccount.StaminaItemID);
            int Count = Math.Max(1, Req.m_ItemCount);

            if (BossMap == null || BoxData == null)
            {
                Ack.m_Result = YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID;
            }
            else if (Stamina == null || Stamina.ItemCount < BossBoxStamina * Count)
            {
                Ack.m_Result = YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_INVALED_ITEM_COUNT;
            }
            else if (Account.Pay((YMStoreBuyType)BoxData.StoreBuyType, BoxData.StoreBuyValue * Count) == false)
            {
                Ack.m_Result = (YMStoreBuyType)BoxData.StoreBuyType == YMStoreBuyType.YMSBT_CASH ? YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_CASH : YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_MONEY;
            }
            else
            {
                Ack.m_Result = YMMMPacketBuyBossBoxAck.YMMMPacketResultType.SUCCESS;
                Account.RemoveItem(Stamina, BossBoxStamina * Count);
                YMPacketUserItemInfo Box = Account.AddItem(BoxData, Count);
                Ack.m_UniqueID = Box.ItemUniqueID;
                Ack.m_ItemID = Box.ItemID;
                Ack.m_ItemCount = Box.ItemCount;

                Ack.m_CounterInfos = AddCounter(Account, (byte)YMCounterType.YMCT_MONSTER, BossMap.BossMonsterIndex, Count);
                YMPacketUserItemInfo Warehouse = FindWarehouse(Account);
                if (Warehouse != null && Tables.Monsters.TableData.ContainsKey(BossMap.BossMonsterIndex))
                {
                    YMPacketMonsterInfo Monster = GetMonster(Account, BossMap.BossMonsterIndex);
                    Monster.MonsterCount = (short)(Monster.MonsterCount + Count);
                    Ack.m_PacketMonsterInfo = Monster;
                    Ack.m_MonsterItemUniqueID = Warehouse.ItemUniqueID;
                    Ack.m_MonsterItemCount = Warehouse.ItemCount;
                    Ack.m_MonsterRechargeStartTime = Warehouse.RechargeStartTime;
                }
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_Stamina = Stamina != null ? Stamina.ItemCount : 0;
            Connection.Send(Ack);
        }

        private static YMPacketUserItemInfo FindWarehouse(YMAccount Account)
        {
            foreach (YMPacketUserItemInfo Item in Account.Items.Values)
            {
                YMItemTable.ItemTableData ItemData = Account.GetItemData(Item.ItemID);
                if (ItemData != null && ItemData.ItemType == YMItemType.YMIT_MONSTER_GOLD_WAREHOUSE)
                {
                    return Item;
                }
            }
            return null;
        }

        private static YMPacketMonsterInfo GetMonster(YMAccount Account, int MonsterID)
        {
            YMPacketMonsterInfo Monster;
            if (Account.Monsters.TryGetValue(MonsterID, out Monster) == false)
            {
                Monster = new YMPacketMonsterInfo();
                Monster.MonsterID = MonsterID;
                Account.Monsters.Add(MonsterID, Monster);
            }
            return Monster;
        }

        /// <summary>
        /// Lets monsters go: each leaves its OutGoldCount coins in the gold warehouse.
        /// </summary>
        private void UserMonsterDeleteReq(YMConnection Connection, YMMMPacketUserMonsterDeleteReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketUserMonsterDeleteAck Ack = new YMMMPacketUserMonsterDeleteAck();
            Ack.m_MonsterID = Req.m_MonsterID;
            Ack.m_MonsterCount = Req.m_MonsterCount;
            YMPacketMonsterInfo Monster;
            YMPacketUserItemInfo Warehouse = FindWarehouse(Account);
            if (Account.Monsters.TryGetValue(Req.m_MonsterID, out Monster) == false || Req.m_MonsterCount <= 0 || Req.m_MonsterCount > Monster.MonsterCount)
            {
                Ack.m_Result = YMMMPacketUserMonsterDeleteAck.YMMMPacketResultType.ERROR_COUNT;
            }
            else
            {
                Ack.m_Result = YMMMPacketUserMonsterDeleteAck.YMMMPacketResultType.SUCCESS;
                Monster.MonsterCount -= Req.m_MonsterCount;
                if (Monster.MonsterCount <= 0)
                {
                    Account.Monsters.Remove(Req.m_MonsterID);
                }
                YMMonsterTable.MonsterTableData MonsterData;
                if (Warehouse != null && Tables.Monsters.TableData.TryGetValue(Req.m_MonsterID, out MonsterData))
                {
                    YMItemTable.ItemTableData WarehouseData = Account.GetItemData(Warehouse.ItemID);
                    Warehouse.ItemCount = Math.Min(WarehouseData.MaxItemOverlap, Warehouse.ItemCount + MonsterData.OutGoldCount * Req.m_MonsterCount);
                }
            }
            if (Warehouse != null)
            {
                Ack.m_ItemUniqueID = Warehouse.ItemUniqueID;
                Ack.m_ItemCount = Warehouse.ItemCount;
                Ack.m_RechargeStartTime = Warehouse.RechargeStartTime;
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Connection.Send(Ack);
        }

        /// <summary>
        /// Collects the gold warehouse: its stored coins, what the monsters made since it was last
        /// emptied (up to its MaxItemOverlap) and the reported clicks, into money.
        /// </summary>
        private void UseMonsterGoldItemReq(YMConnection Connection, YMMMPacketUseMonsterGoldItemReq Req)
        {
            YMAccount Account = Connection.Account;
            YMMMPacketUseMonsterGoldItemAck Ack = new YMMMPacketUseMonsterGoldItemAck();
            YMPacketUserItemInfo Warehouse = Account.GetItem(Req.m_UseItemUniqueIDs);
            YMItemTable.ItemTableData WarehouseData = Warehouse != null ? Account.GetItemData(Warehouse.ItemID) : null;
            if (WarehouseData == null || WarehouseData.ItemType != YMItemType.YMIT_MONSTER_GOLD_WAREHOUSE)
            {
                Ack.m_Result = YMMMPacketUseMonsterGoldItemAck.YMMMPacketResultType.ERROR_UNUSED;
            }
            else
            {
                double Coins = Warehouse.ItemCount;
                long Seconds = Math.Max(0L, Now - Warehouse.RechargeStartTime);
                int Clicks = 0;
                foreach (YMPacketMonsterInfo Monster in Account.Monsters.Values)
                {
                    YMMonsterTable.MonsterTableData MonsterData;
                    if (Tables.Monsters.TableData.TryGetValue(Monster.MonsterID, out MonsterData))
                    {
                        Coins += MonsterData.CapturedGoldCount * Seconds * Monster.MonsterCount;
                    }
                }
                Coins = Math.Min(Coins, WarehouseData.MaxItemOverlap);
                foreach (YMPacketClickMonsterInfo Click in Req.m_ClickInfos ?? new List<YMPacketClickMonsterInfo>())
                {
                    YMMonsterTable.MonsterTableData MonsterData;
                    YMPacketMonsterInfo Monster;
                    if (Account.Monsters.TryGetValue(Click.m_MonsterID, out Monster) && Tables.Monsters.TableData.TryGetValue(Click.m_MonsterID, out MonsterData))
                    {
                        // Each tap pays as the client counts it, for the captured count.
                        Coins += (MonsterData.ClickDefaultGold + MonsterData.ClickAddGold * (Monster.MonsterCount - 1)) * Click.m_ClickCount;
                        Clicks += Click.m_ClickCount;
                    }
                }

                Ack.m_Result = YMMMPacketUseMonsterGoldItemAck.YMMMPacketResultType.SUCCESS;
                Account.Money += (int)Coins;
                Account.MonsterClickCount = (short)(Account.MonsterClickCount + Clicks);
                Warehouse.ItemCount = 0;
                Warehouse.RechargeStartTime = Now;
                Ack.m_UseItemUniqueID = Warehouse.ItemUniqueID;
                Ack.m_UseItemCount = Warehouse.ItemCount;
                Ack.m_RechargeStartTime = Warehouse.RechargeStartTime;
            }
            Ack.m_Cash = Account.Cash;
            Ack.m_Money = Account.Money;
            Ack.m_MonsterClickCount = Account.MonsterClickCount;
            Connection.Send(Ack);
        }
        #endregion

        #region Billing
        /// <summary>
        /// The payload only names the purchase; nothing is bought by it.
        /// </summary>
        private void DeveloperPayloadReq(YMConnection Connection, YMMMPacketDeveloperPayloadReq Req)
        {
            YMMMPacketDeveloperPayloadAck Ack = new YMMMPacketDeveloperPayloadAck();
            Ack.m_ItemID = Req.m_ItemID;
            if (Connection.Account.GetItemData(Req.m_ItemID) == null)
            {
                Ack.m_Result = YMMMPacketDeveloperPayloadAck.YMMMPacketResultType.ERROR_ITEM_ID;
            }
            else
            {
                Ack.m_Result = YMMMPacketDeveloperPayloadAck.YMMMPacketResultType.SUCCESS;
                Ack.m_DeveloperPayload = Connection.Account.USN + "-" + Req.m_ItemID + "-" + Guid.NewGuid().ToString("N");
            }
            Connection.Send(Ack);
        }

        // There is no store to verify a receipt with, so no purchase is ever reported as paid.
        private void NewGoogleFurchaseFinishedReq(YMConnection Connection, YMMMPacketNewGoogleFurchaseFinishedReq Req)
        {
            YMMMPacketNewGoogleFurchaseFinishedAck Ack = new YMMMPacketNewGoogleFurchaseFinishedAck();
            Ack.m_Result = YMMMPacketNewGoogleFurchaseFinishedAck.YMMMPacketResultType.ERROR_INVALID_PURCHASE;
            Ack.m_Cash = Connection.Account.Cash;
            Connection.Send(Ack);
        }

        private void AppleStoreFurchaseFinishedReq(YMConnection Connection, YMMMPacketAppleStoreFurchaseFinishedReq Req)
        {
            YMMMPacketAppleStoreFurchaseFinishedAck Ack = new YMMMPacketAppleStoreFurchaseFinishedAck();
            Ack.m_Result = YMMMPacketAppleStoreFurchaseFinishedAck.YMMMPacketResultType.ERROR_INVALID_PURCHASE;
            Ack.m_Cash = Connection.Account.Cash;
            Connection.Send(Ack);
        }

        private void OneStoreFurchaseFinishedReq(YMConnection Connection, YMMMPacketOneStoreFurchaseFinishedReq Req)
        {
            YMMMPacketOneStoreFurchaseFinishedAck Ack = new YMMMPacketOneStoreFurchaseFinishedAck();
            Ack.m_Result = YMMMPacketOneStoreFurchaseFinishedAck.YMMMPacketResultType.ERROR_INVALID_PURCHASE;
            Ack.m_Cash = Connection.Account.Cash;
            Connection.Send(Ack);
        }
        #endregion
    }
}
