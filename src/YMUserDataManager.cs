/*
 * Holds the signed-in player's client-side state: profile and stats, owned characters, monsters,
 * map records, messages, buy limits, the server list, friend data and assorted flags. Server
 * acknowledgement packets are copied in by the Initialize and Ack/Receive methods, which clear and
 * refill their collections wholesale, while getters hand the same live objects back to callers.
 * The selected character ties the pieces together: UserInfo.SelectCharacterSN must be a key of
 * CharacterList before SetCurrentCharacterData, RefreshEquipItemSetting or the character-change
 * path run, because they index that dictionary directly. After a selection change, stats,
 * equipment slots, the room entry and the local player object are updated in that order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMPacket;
using Shared;
using KakaoFriends;
using Stores;
using thebase;




public class YMUserDataManager : YMManager 
{
		public bool IsResertWeekScore;
		
		/// <summary>
		/// Whether the level-up popup is pending. InitializeUser resets it to false, and otherwise
		/// only the Get/Set pair touches it.
		/// </summary>
		bool _IsShowLevelUpPopup;
		
		/// <summary>
		/// Singleton reference assigned by the constructor, so the most recently constructed
		/// instance is the one GetInstance returns.
		/// </summary>
		static YMUserDataManager instance;
		
		public YMUserDataManager()
		{
				instance = this;

				// DateTime.MinValue is the starting value before any buff time is assigned.
				ShowBuffTime = DateTime.MinValue;
				// Both dictionaries exist from construction, so lookups before the first
				// Initialize call see empty collections rather than null.
				CharacterList = new Dictionary<long, YMPacketCharacterInfo>();
				MonsterList = new Dictionary<int, YMPacketMonsterInfo>();
		}

        /// <summary>
        /// Public delegate lists that other code can register with; they start empty and no method
        /// here clears them.
        /// </summary>
        public List<EventDelegate> EquipChange = new List<EventDelegate>();
        public List<EventDelegate> CharacterChange = new List<EventDelegate>();
        public List<EventDelegate> MonsterChange = new List<EventDelegate>();
		
		public long USN
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Exposed both as this public field and through the UserInfo getter. Both refer to the
		/// same object, and every update below mutates it in place rather than replacing it.
		/// </summary>
		public YMUserInfo _UserInfo = new YMUserInfo();
		public YMUserInfo UserInfo
		{
				get { return _UserInfo; }
		}
		
		public bool ShowBuffMenu
		{
				get;
				private set;
		}
		
		public bool ShowBuffStamina
		{
				get;
				private set;
		}
		
		public DateTime ShowBuffTime
		{
				get;
				set;
		}
		
		public bool IsUseGoogleAds
		{
				get;
				private set;
		}
		
		public bool IsUseCoupon
		{
				get;
				private set;
		}
		
		public int BeforeMapIndex 
		{
			get;
			set;
		}

        /// <summary>
        /// Keyed by m_BuyItemID and rebuilt from scratch by InitializeUserBuyLimitList.
        /// </summary>
        public Dictionary<int, YMPacketUserBuyLimitInfo> UserBuyLimitInofos = new Dictionary<int, YMPacketUserBuyLimitInfo>();
        public Dictionary<int, string> LocalizedPriceString = new Dictionary<int, string>();

        /// <summary>
        /// Server entries keyed by m_ServerIndex; AddServer overwrites an index that is already
        /// present.
        /// </summary>
        private Dictionary<int, YMPacketServerListInfo> _ServerList = new Dictionary<int, YMPacketServerListInfo>();
        /// <summary> 캐릭터 리스트 테이블 인덱스 </summary>
        private Dictionary<int, long> CharTableIndex = new Dictionary<int, long>();

        public bool IsRespawnEndPoint
        {
            get;
            set;
        }

        public bool ClearStage
        {
            get;
            set;
        }

        public DateTime PlayerRespawnTime
        {
            get;
            set;
        }
		
		public bool IsResurrect
		{
			get;
			set;
		}

        public YMLoginType LoginType { get; set; }

        /// <summary>
        /// Owned characters keyed by CharacterSN. The selected SN has to be one of these keys for
        /// the character methods that index it directly.
        /// </summary>
        public Dictionary<long, YMPacketCharacterInfo> CharacterList { get; private set; }
		public Dictionary<int, YMPacketMonsterInfo> MonsterList { get; private set; }
		/// <summary>
		/// Per-map records keyed by MapIndex, read by GetMapHighScore and the debug dump.
		/// </summary>
		private Dictionary<int, YMPacketUserMapInfo> _UserMapList = new Dictionary<int, YMPacketUserMapInfo>();

        private List<YMPacketUserMessage> _MessageList = new List<YMPacketUserMessage>();
        private Dictionary<long, YMFriendInfo> _AppFriendList = new Dictionary<long, YMFriendInfo>();
        private List<YMFriendInfo> _FriendList = new List<YMFriendInfo>();
        private YMFriendInfo _MyInfo = new YMFriendInfo();

        /// <summary>
        /// Snapshot of the selected character: item ID, experience and equipment slots indexed by
        /// YMCharacterEquipType. It is filled from CharacterList and the bag and never replaced, so
        /// a reference returned by GetCurrentCharacterInfo stays current.
        /// </summary>
        private YMCharacterInfo _CurrentCharacterInfo = new YMCharacterInfo();
        /// <summary>
        /// Character table row for the selected character. It is null before
        /// SetCurrentCharacterData first runs, or when the character's CharacterID has no row.
        /// </summary>
        private YMCharacterTable.CharacterTableData _CharacterTableData;
        
        /// <summary>
        /// Both offsets are only stored and returned here; no method in this class applies them to
        /// a time.
        /// </summary>
        private TimeSpan _ServerOffectTime;
        private TimeSpan _DiffTimeZone;
        
        private List<YMPacketMailInfo> _ReceivedMails = new List<YMPacketMailInfo>();
        
        private YMMMPacketKakaoInviteAck _InviteInfo;
        
        private string _SelectedServerName;

        private bool _IsGoogleUnusedItem;
        private int _IsGoogleUnusedItemID;
        
        /// <summary>
        /// Once true, InitializeSetting does nothing, so its one-time registration happens at most
        /// once per instance.
        /// </summary>
        private bool _IsSettingCompletion;

        private bool _IsCreateNickName;
        
        //---------------------------------------------------------------------------------------------------
        // 싱글톤 반환
        //---------------------------------------------------------------------------------------------------
        public static YMUserDataManager GetInstance()
        {
            // When no instance has been constructed, this only logs and still returns null, so
            // callers fail at their first member access.
            if (null == instance)
            {
                Debug.LogError("New YMUserDataManager() Error!!");
            }

            return instance;
        }

        public void InitializeUser(YMMMPacketUserInfo MMPacketUserInfo)
        {
            // USN is kept both as the long property and inside UserInfo. GetRoomUserInfo and
            // SettingMyInfo later cast the long value to YMUSN.
            USN = (long)MMPacketUserInfo.m_USN;
            UserInfo.USN = MMPacketUserInfo.m_USN;
            UserInfo.Level = MMPacketUserInfo.m_Level;
            UserInfo.NickName = MMPacketUserInfo.m_NickName;
            UserInfo.EXP = MMPacketUserInfo.m_EXP;
            UserInfo.Score = MMPacketUserInfo.m_Score;
            UserInfo.WeekScore = MMPacketUserInfo.m_WeekScore;
            UserInfo.HighDepth = MMPacketUserInfo.m_HighDepth;
            UserInfo.Cash = MMPacketUserInfo.m_Cash;
            UserInfo.Money = MMPacketUserInfo.m_Money;
            UserInfo.Strong = MMPacketUserInfo.m_Strong;
            UserInfo.Speed = MMPacketUserInfo.m_Speed;
            UserInfo.Defense = MMPacketUserInfo.m_Defense;
            UserInfo.O2 = MMPacketUserInfo.m_O2;
            UserInfo.Weight = MMPacketUserInfo.m_Weight;
            UserInfo.Luck = MMPacketUserInfo.m_Luck;
            UserInfo.Critical = MMPacketUserInfo.m_Critical;
            UserInfo.SelectCharacterSN = MMPacketUserInfo.m_SelectCharacterSN;
            UserInfo.SelectAchivementID = MMPacketUserInfo.m_SelectAchivementID;
            UserInfo.BagLevel = MMPacketUserInfo.m_BagLevel;
            UserInfo.MaxBagSize = MMPacketUserInfo.m_MaxBagSize;
            UserInfo.PlayTime = MMPacketUserInfo.m_PlayTime;
            // Six equipped item unique IDs go into EquipItem slots 0 to 5, the same range
            // IsEquipItem scans. Two effect values go into EquipEffect.
            UserInfo.EquipItem[0] = MMPacketUserInfo.m_EquipItem0;
            UserInfo.EquipItem[1] = MMPacketUserInfo.m_EquipItem1;
            UserInfo.EquipItem[2] = MMPacketUserInfo.m_EquipItem2;
            UserInfo.EquipItem[3] = MMPacketUserInfo.m_EquipItem3;
            UserInfo.EquipItem[4] = MMPacketUserInfo.m_EquipItem4;
            UserInfo.EquipItem[5] = MMPacketUserInfo.m_EquipItem5;
            UserInfo.EquipEffect[0] = MMPacketUserInfo.m_EquipEffect0;
			UserInfo.EquipEffect[1] = MMPacketUserInfo.m_EquipEffect1;
            UserInfo.IsClearTutorial = MMPacketUserInfo.m_IsClearTutorial;
            UserInfo.WinCount = MMPacketUserInfo.m_WinCount;
            UserInfo.LoseCount = MMPacketUserInfo.m_LoseCount;
            UserInfo.IsMaster = MMPacketUserInfo.m_IsMaster;
            UserInfo.BankLevel = MMPacketUserInfo.m_BankLevel;
            UserInfo.MaxBankSize = MMPacketUserInfo.m_MaxBankSize;
            UserInfo.MonsterSlotSize = MMPacketUserInfo.MonsterSlotSize;
			UserInfo.MonsterClickCount = MMPacketUserInfo.MonsterClickCount;

			// A fresh user load starts with no pending level-up popup.
			_IsShowLevelUpPopup = false;

			MonoSingleton<YMAdBrix>.Instance.Initialize ();

            // Capacities are pushed to the bag and bank managers here, so those managers must
            // already exist when the user packet arrives.
            YMBagManager.GetInstance().SetMaxBagSize(MMPacketUserInfo.m_MaxBagSize);
            YMBankManger.GetInstance().SetMaxBankSize(MMPacketUserInfo.m_MaxBankSize);
        }
        
        public void InitializeCharacters(YMMMPacketUserCharacterList MMPacketUserCharacterList)
        {
            // Both collections are cleared first, so a repeated packet replaces the list rather
            // than merging into it. A CharacterSN that appears twice in one packet makes
            // Dictionary.Add throw.
            CharacterList.Clear();
            CharTableIndex.Clear();

            for (int Count = 0; Count < MMPacketUserCharacterList.m_CharacterInfos.Count; Count++)
            {
                CharacterList.Add(MMPacketUserCharacterList.m_CharacterInfos[Count].CharacterSN, MMPacketUserCharacterList.m_CharacterInfos[Count]);
                // Count is the position in the packet. For example, the first entry's SN is stored
                // under 0 and the second entry's SN under 1.
                CharTableIndex.Add(Count, MMPacketUserCharacterList.m_CharacterInfos[Count].CharacterSN);
            }

            // If the selected SN is missing, the method logs a warning and leaves
            // _CurrentCharacterInfo and _CharacterTableData as they were. It skips
            // SetCurrentCharacterData, which would otherwise throw on the missing key.
            if (!CharacterList.ContainsKey(UserInfo.SelectCharacterSN))
            {
                YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.LOG_WARNING, "캐릭터 인덱스가 없음!! SelectCharacterSN: " + UserInfo.SelectCharacterSN);
                return;
            }
			
			_CurrentCharacterInfo.m_CharacterItemID = CharacterList[UserInfo.SelectCharacterSN].ItemID;
			_CurrentCharacterInfo.m_CharacterExp = CharacterList[UserInfo.SelectCharacterSN].EXP;
            SetCurrentCharacterData();
        }


        public void InitializeKakaoFriend()
        {
        }
        
        public void InitializeMessage(YMMMPacketUserMessageList MMPacketUserMessageList)
        {
            // Replaces the whole message list with the packet's messages, in packet order.
            _MessageList.Clear();

            for (int Count = 0; Count < MMPacketUserMessageList.m_UserMessages.Count; Count++)
            {
                _MessageList.Add(MMPacketUserMessageList.m_UserMessages[Count]);
            }
        }
        
        public void InitializeMap(YMMMPacketUserMapInfoList MMPacketUserMapInfoList)
        {
            // Map records are keyed by MapIndex cast to int; a duplicate index within one packet
            // throws on Add.
            _UserMapList.Clear();

            for (int Count = 0; Count < MMPacketUserMapInfoList.m_UserMapInfos.Count; Count++)
            {
                _UserMapList.Add((int)MMPacketUserMapInfoList.m_UserMapInfos[Count].MapIndex, MMPacketUserMapInfoList.m_UserMapInfos[Count]);
            }
        }
        
        public void InitializeUserBuyLimitList(YMMMBuyLimitListAck MMBuyLimitListAck)
        {
            // The buy-limit list is cleared and refilled; a duplicate m_BuyItemID within one
            // packet throws on Add.
            UserBuyLimitInofos.Clear();
            
            for (int Count = 0; Count < MMBuyLimitListAck.m_BuyLimitInfos.Count; Count++)
            {
                UserBuyLimitInofos.Add(MMBuyLimitListAck.m_BuyLimitInfos[Count].m_BuyItemID, MMBuyLimitListAck.m_BuyLimitInfos[Count]);
            }
        }
		
		/// <summary> 몬스터 리스트의 초기화. </summary>
		public void InitializeMonsterList(YMMMPacketUserMonsterListAck MMPacketUserMonsterListAck)
        {
			// Keyed by MonsterID, so two entries with the same MonsterID in a packet throw rather
			// than overwrite.
			MonsterList.Clear();
			
            for (int Count = 0; Count < MMPacketUserMonsterListAck.m_MonsterInfos.Count; Count++)
            {
				MonsterList.Add(MMPacketUserMonsterListAck.m_MonsterInfos[Count].MonsterID, MMPacketUserMonsterListAck.m_MonsterInfos[Count]);
            }
        }



        /// <summary>
        /// Rebuilds all six equipment slots of _CurrentCharacterInfo from the selected character's
        /// equip IDs. UserInfo.SelectCharacterSN must be a key of CharacterList, since each line
        /// indexes the dictionary directly.
        /// </summary>
        private void RefreshEquipItemSetting()
        {
            RefreshSelectCharacter(YMCharacterEquipType.YMCET_HEAD, CharacterList[UserInfo.SelectCharacterSN].EquipHead);
            RefreshSelectCharacter(YMCharacterEquipType.YMCET_WEAPON, CharacterList[UserInfo.SelectCharacterSN].EquipWeapon);
            RefreshSelectCharacter(YMCharacterEquipType.YMCET_BOOTS, CharacterList[UserInfo.SelectCharacterSN].EquipBoots);
            RefreshSelectCharacter(YMCharacterEquipType.YMCET_O2, CharacterList[UserInfo.SelectCharacterSN].EquipO2);
            RefreshSelectCharacter(YMCharacterEquipType.YMCET_GLOVE, CharacterList[UserInfo.SelectCharacterSN].EquipGlove);
            RefreshSelectCharacter(YMCharacterEquipType.YMCET_RINGLEFT, CharacterList[UserInfo.SelectCharacterSN].EquipRingLeft);
        }

        private void RefreshSelectCharacter(YMCharacterEquipType EquipType, long ItemUniqueID)
        {
            // The equip ID is resolved through the bag. If the item is no longer in the bag, or
            // the ID is 0 and matches nothing, the slot is zeroed.
            YMBagItemObject BagItem = YMBagManager.GetInstance().GetBagItem(ItemUniqueID);

            if (BagItem != null)
            {
                // The enum is cast through byte and then to int to index m_EquipItem, and
                // EnchantCount is narrowed to byte to fit the slot field.
                _CurrentCharacterInfo.m_EquipItem[(int)(byte)EquipType].ItemID = BagItem.ItemID;
                _CurrentCharacterInfo.m_EquipItem[(int)(byte)EquipType].ItemUniqueID = BagItem.ItemUniqueID;
                _CurrentCharacterInfo.m_EquipItem[(int)(byte)EquipType].EnchantCount = (byte)BagItem.EnchantCount;
            }
            else
            {
                _CurrentCharacterInfo.m_EquipItem[(int)(byte)EquipType].ItemID = 0;
                _CurrentCharacterInfo.m_EquipItem[(int)(byte)EquipType].ItemUniqueID = 0;
                _CurrentCharacterInfo.m_EquipItem[(int)(byte)EquipType].EnchantCount = 0;
            }
        }

        public void AddHaveCharacterItem(long ItemUniqueID, int ItemID)
        {
            // An SN that is already present is ignored, so repeated calls never duplicate or
            // overwrite an entry. A new entry carries only SN and ItemID, with every other field
            // left at its default.
            if (CharacterList.ContainsKey(ItemUniqueID))
            {
                return;
            }

            YMPacketCharacterInfo CharacterInfo = new YMPacketCharacterInfo();
            CharacterInfo.CharacterSN = ItemUniqueID;
            CharacterInfo.ItemID = ItemID;

            CharacterList.Add(ItemUniqueID, CharacterInfo);
        }

        public void GetRoomUserInfo(YMPacketRoomUserInfo RoomUserInfo)
        {
            // Fills the caller's object in place, taking identity from this manager. Level is
            // recomputed from EXP through the exp table rather than copied from UserInfo.Level.
            RoomUserInfo.USN = (YMUSN)USN;
            RoomUserInfo.CharacterItemID = _CurrentCharacterInfo.m_CharacterItemID;

            YMExpTable ExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EXP) as YMExpTable;
            YMExpTable.ExpTableData ExpTableData = ExpTable.GetExpTableDataExp(UserInfo.EXP);

            // ExpTableData.Level is narrowed to short for the packet field.
            RoomUserInfo.Level = (short)ExpTableData.Level;
            RoomUserInfo.Exp = UserInfo.EXP;
            RoomUserInfo.NickName = UserInfo.NickName;

            // SettingUserStat copies six stats, and Critical is not among them. The equipment IDs
            // come from _CurrentCharacterInfo, so they reflect the last equipment refresh.
            SettingUserStat(RoomUserInfo);
            RoomUserInfo.EquipHeadItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_HEAD].ItemID;
            RoomUserInfo.EquipWeaponItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_WEAPON].ItemID;
            RoomUserInfo.EquipBootsItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_BOOTS].ItemID;
            RoomUserInfo.EquipO2ItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_O2].ItemID;
            RoomUserInfo.EquipGloveItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_GLOVE].ItemID;
            RoomUserInfo.EquipRingLeftItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_RINGLEFT].ItemID;

            // Score is cast to long for BestScore.
            RoomUserInfo.BestScore = (long)UserInfo.Score;
            RoomUserInfo.WinCount = UserInfo.WinCount;
            RoomUserInfo.LoseCount = UserInfo.LoseCount;
        }

        public void SetServerSetting(YMMMPacketServerSettingAck MMPacketServerSettingAck)
        {
            // Server-driven feature switches. Their setters are private, so this ack is the only
            // place they change.
            ShowBuffMenu = MMPacketServerSettingAck.m_ShowBuffMenu;
            ShowBuffStamina = MMPacketServerSettingAck.m_ShowBuffStamina;
            IsUseGoogleAds = MMPacketServerSettingAck.m_IsUseGoogleAds;
            IsUseCoupon = MMPacketServerSettingAck.m_IsUseCoupon;
        }

        public void StartGameResult(YMMMPacketStartGameResult MMPacketGameStartResult)
        {
            if (YMMMPacketStartGameResult.YMMMPacketResultType.SUCCESS == MMPacketGameStartResult.m_Result)
            {
            }
        }

        /// <summary>
        /// Checks whether the player can afford a price in the chosen currency; the price may equal
        /// the balance. For example, with Money 500, YMSBT_MONEY and BuyValue 500 returns true,
        /// while 501 returns false. Any other buy type returns false.
        /// </summary>
        public bool CheckMoney(YMStoreBuyType BuyType, int BuyValue)
        {
            if (BuyType == YMStoreBuyType.YMSBT_MONEY)
            {
                if (BuyValue <= UserInfo.Money)
                {
                    return true;
                }
            }
            else if (BuyType == YMStoreBuyType.YMSBT_CASH)
            {
                if (BuyValue <= UserInfo.Cash)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsEquipItem(long ItemUniqueID)
        {
            // Non-positive IDs return false at once, so empty slots holding 0 never count as a
            // match.
            if (ItemUniqueID <= 0)
            {
                return false;
            }

            // Scans the six UserInfo.EquipItem slots filled by InitializeUser.
            for (int Count = 0; Count < 6; Count++)
            {
                if (UserInfo.EquipItem[Count] == ItemUniqueID)
                {
                    return true;
                }
            }

            return false;
        }

        public void ReceivePresent(YMMMPacketGetPresentAck MMPacketGetPresentAck)
        {
            if (MMPacketGetPresentAck.m_Result != YMMMPacketGetPresentAck.YMMMPacketResultType.SUCCESS)
            {
                return;
            }
        }
        
        /// <summary>
        /// Records the composed character. If the material was the selected character, the
        /// selection moves to the result, then stats, current character data and the local player
        /// are refreshed; the material entry is dropped at the end.
        /// </summary>
        public void ComposeCharacterAck(YMMMPacketComposeAck MMPacketComposeAck)
        {
            YMPacketCharacterInfo CharacterInfo = new YMPacketCharacterInfo();
            CharacterInfo.CharacterSN = MMPacketComposeAck.m_ComposeItemUniqueID;
            CharacterInfo.ItemID = MMPacketComposeAck.m_ComposeItemID;
            CharacterInfo.EXP = MMPacketComposeAck.m_ComposeItemEXP;
            // Add throws if the composed SN is already a key.
            CharacterList.Add(CharacterInfo.CharacterSN, CharacterInfo);

            // The selection moves to the new SN, and that entry was added above, so the
            // CharacterList lookup inside SetCurrentCharacterData succeeds.
            if (UserInfo.SelectCharacterSN == MMPacketComposeAck.m_MaterialItemUniqueID)
            {
                UserInfo.SelectCharacterSN = MMPacketComposeAck.m_ComposeItemUniqueID;
                SetUserStat(MMPacketComposeAck.m_UserStat);

                SetCurrentCharacterData();

                YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
                
                if (LocalPlayer != null)
                {
                    LocalPlayer.UpdateStat();
                    LocalPlayer.ChangeCharacter();
                }
            }

            // Removing an SN that is not in the list does nothing.
            CharacterList.Remove(MMPacketComposeAck.m_MaterialItemUniqueID);
        }

        public void ReceiveSelectCharacterResult(YMMMPacketChangeCharacterAck MMPacketChangeCharacterAck)
        {
            // A failed result leaves all state unchanged.
            if (YMMMPacketChangeCharacterAck.YMMMPacketResultType.SUCCESS != MMPacketChangeCharacterAck.m_Result)
            {
                return;
            }

            // Stats are stored and the SN switched before RefreshEquipItemSetting, which then
            // reads the new character's equip IDs.
            SetUserStat(MMPacketChangeCharacterAck.m_UserStat);
            UserInfo.SelectCharacterSN = MMPacketChangeCharacterAck.m_ChangeCharacterSN;

            RefreshEquipItemSetting();

            // Patches this user's existing room entry in place: character item, six stats and
            // equipment. Level, exp and nickname keep their earlier values.
            YMPacketRoomUserInfo RoomUserInfo = YMRoomManager.GetInstance().GetRoomUserInfo(YMUserDataManager.GetInstance().USN);
            RoomUserInfo.CharacterItemID = CharacterList[UserInfo.SelectCharacterSN].ItemID;
            SettingUserStat(RoomUserInfo);

            RoomUserInfo.EquipBootsItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_BOOTS].ItemID;
            RoomUserInfo.EquipGloveItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_GLOVE].ItemID;
            RoomUserInfo.EquipHeadItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_HEAD].ItemID;
            RoomUserInfo.EquipO2ItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_O2].ItemID;
            RoomUserInfo.EquipRingLeftItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_RINGLEFT].ItemID;
            RoomUserInfo.EquipWeaponItemID = _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_WEAPON].ItemID;


            // Runs after the room update. It re-reads CharacterList under the new SN and reloads
            // _CharacterTableData before the local player's UpdateStat and ChangeCharacter run.
            SetCurrentCharacterData();

            YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
            
            if (LocalPlayer != null)
            {
                LocalPlayer.UpdateStat();
                LocalPlayer.ChangeCharacter();
            }
        }
        
        
        public void ReceiveGacha(YMMMPacketBuyGachaAck MMPacketBuyGachaAck)
        {
            if (MMPacketBuyGachaAck.m_Result != YMMMPacketBuyGachaAck.YMMMPacketResultType.SUCCESS)
            {
                return;
            }
        }
        
        /// <summary>
        /// Returns the stored record for a map, or null when no record was loaded for that index.
        /// </summary>
        public YMPacketUserMapInfo GetMapHighScore(int MapIndex)
        {
            if (_UserMapList.ContainsKey(MapIndex))
            {
                return _UserMapList[MapIndex];
            }
            
            return null;
        }
        
        /// <summary>
        /// Overwrites six stats from the packet; Critical, Level and the rest of UserInfo are
        /// untouched.
        /// </summary>
        public void SetUserStat(YMPacketUserStat PacketUserStat)
        {
			UserInfo.Strong = PacketUserStat.Strong;
			UserInfo.Speed = PacketUserStat.Speed;
			UserInfo.Defense = PacketUserStat.Defense;
			UserInfo.O2 = PacketUserStat.O2;
			UserInfo.Weight = PacketUserStat.Weight;
			UserInfo.Luck = PacketUserStat.Luck;
        }

        private void SettingUserStat(YMPacketRoomUserInfo RoomUserInfo)
        {
            RoomUserInfo.Strong = UserInfo.Strong;
            RoomUserInfo.Speed = UserInfo.Speed;
            RoomUserInfo.Defense = UserInfo.Defense;
            RoomUserInfo.O2 = UserInfo.O2;
            RoomUserInfo.Weight = UserInfo.Weight;
            RoomUserInfo.Luck = UserInfo.Luck;
        }

        /// <summary>
        /// Rebuilds _MyInfo from UserInfo, the current character and the Kakao profile. KakaoFriend
        /// is replaced by a new Friend object on every call.
        /// </summary>
        public void SettingMyInfo()
        {
            _MyInfo.USN = (YMUSN)USN;

            YMKakaoUserInfo KakaoInfo = YMKakaoManager.GetInstance().KakaoInfo;
            // The Kakao user id is converted to long for KakaoUserID, while the Friend entry below
            // keeps the unconverted value.
            long KakaoUserID = Convert.ToInt64(KakaoInfo.userId);
            _MyInfo.KakaoUserID = KakaoUserID;
            _MyInfo.NickName = UserInfo.NickName;
            _MyInfo.BestScore = UserInfo.Score;
            // Level comes from UserInfo.Level here, whereas GetRoomUserInfo derives it from EXP.
            _MyInfo.Level = (short)UserInfo.Level;
            _MyInfo.CharacterItemID = _CurrentCharacterInfo.m_CharacterItemID;
            _MyInfo.WinCount = UserInfo.WinCount;
            _MyInfo.LoseCount = UserInfo.LoseCount;

            _MyInfo.KakaoFriend = new Friend();
            _MyInfo.KakaoFriend.nickname = KakaoInfo.nickName;
            _MyInfo.KakaoFriend.userid = KakaoInfo.userId;
            _MyInfo.KakaoFriend.profileImageUrl = KakaoInfo.profileImageUrl;
            _MyInfo.KakaoFriend.messageBlocked = KakaoInfo.messageBlocked;
        }
        
        public void SetServerOffectTime(TimeSpan OffsetTime)
        {
            _ServerOffectTime = OffsetTime;
        }

        public TimeSpan GetServerOffectTime()
        {
            return _ServerOffectTime;
        }

        public void SetDiffTimeZone(TimeSpan OffsetTime)
        {
            _DiffTimeZone = OffsetTime;
        }
        
        public TimeSpan GetDiffTimeZone()
        {
            return _DiffTimeZone;
        }

        public bool GetIsShowLevelUpPopup() 
		{
		    return _IsShowLevelUpPopup;
		}

        public void SetIsShowLevelUpPopup(bool Value) 
		{
		    _IsShowLevelUpPopup = Value;
		}

        public void ClearServers()
        {
            _ServerList.Clear();
        }

        /// <summary>
        /// Inserts or updates by m_ServerIndex: an existing index is overwritten and a new one is
        /// added. ClearServers empties the list before a fresh set.
        /// </summary>
        public void AddServer(YMPacketServerListInfo ServerListInfo)
        {
            if (_ServerList.ContainsKey(ServerListInfo.m_ServerIndex))
            {
                _ServerList[ServerListInfo.m_ServerIndex] = ServerListInfo;
            }
            else
            {
                _ServerList.Add(ServerListInfo.m_ServerIndex, ServerListInfo);
            }
        }

        public Dictionary<int, YMPacketServerListInfo> GetServerInfo()
        {
           	// Returns the live dictionary, so changes made by the caller affect this manager's
           	// list.
           	return _ServerList;
        }

        public YMCharacterInfo GetCurrentCharacterInfo()
        {
			return _CurrentCharacterInfo;
        }

        public YMCharacterTable.CharacterTableData GetCurrentCharacterTableData()
        {
            return _CharacterTableData;
        }

        /// <summary>
        /// Precondition: UserInfo.SelectCharacterSN is a key of CharacterList and its ItemID exists
        /// in the item table; both are indexed directly.
        /// </summary>
        public void SetCurrentCharacterData()
        {
            _CurrentCharacterInfo.m_CharacterItemID = CharacterList[UserInfo.SelectCharacterSN].ItemID;
            _CurrentCharacterInfo.m_CharacterExp = CharacterList[UserInfo.SelectCharacterSN].EXP;

            YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
            // The character's item row supplies a CharacterID, which selects the character table
            // row.
            int CharacterID = ItemTable.TableData[_CurrentCharacterInfo.m_CharacterItemID].CharacterID;

            // Reset first, so a missing row leaves null rather than the previous character's data.
            // Callers of GetCurrentCharacterTableData must handle null.
            _CharacterTableData = null;
            YMCharacterTable CharacterTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER) as YMCharacterTable;
            if (CharacterTable.TableData.ContainsKey(CharacterID))
            {
                _CharacterTableData = CharacterTable.TableData[CharacterID];
            }
        }

        public long GetSelectCharacterSN()
        {
            return UserInfo.SelectCharacterSN;
        }

        /// <summary>
        /// Unknown SNs are ignored. Only the SN changes: the current character snapshot and table
        /// row stay as they were until SetCurrentCharacterData is called.
        /// </summary>
        public void SetSelectCharacterSN(long CharacterSN)
        {
            if (!CharacterList.ContainsKey(CharacterSN))
            {
                return;
            }

            UserInfo.SelectCharacterSN = CharacterSN;
        }
        
        /// <summary>
        /// Looks up the SN stored at a load position. An unknown position returns 0, and the long
        /// SN is narrowed to int by the cast.
        /// </summary>
        public int GetCharacterTableIndex(int index)
        {
            if (!CharTableIndex.ContainsKey(index))
            {
                return 0;
            }

            return (int)CharTableIndex[index];
        }

        /// <summary>
        /// Returns null for an unknown SN instead of throwing.
        /// </summary>
        public YMPacketCharacterInfo GetCharacterInfo(long CharacterSN)
        {
            if (!CharacterList.ContainsKey(CharacterSN))
            {
                return null;
            }

            return CharacterList[CharacterSN];
        }

        public void SetSelectedServerName(string Value)
        {
            _SelectedServerName = Value;
        }

        public string GetSelectedServerName()
        {
            return _SelectedServerName;
        }

        public void SetCreateNickName(bool Value)
        {
            _IsCreateNickName = Value;
        }

        public bool GetCreateNickName()
        {
            return _IsCreateNickName;
        }

        public Dictionary<long, YMFriendInfo> GetAppFriends()
        {
            return _AppFriendList;
        }
        
        public List<YMFriendInfo> GetFriends()
        {
            return _FriendList;
        }

        /// <summary>
        /// Looks only in _AppFriendList, keyed by USN; entries held only in _FriendList are not
        /// found here.
        /// </summary>
        public YMFriendInfo GetFriend(long USN)
        {
            if (_AppFriendList.ContainsKey(USN))
            {
                return _AppFriendList[USN];
            }
            
            return null;
        }

        public bool GetIsGoogleUnusedItem()
        {
            return _IsGoogleUnusedItem;
        }
        
        public void SetIsGoogleUnusedItem(bool Value)
        {
            _IsGoogleUnusedItem = Value;
        }
        
        public int GetIsGoogleUnusedItemID()
        {
            return _IsGoogleUnusedItemID;
        }
        
        public void SetIsGoogleUnusedItemID(int Value)
        {
            _IsGoogleUnusedItemID = Value;
        }

        public void SetInviteInfo(YMMMPacketKakaoInviteAck Value)
        {
            _InviteInfo = Value;
        }
        
        public YMMMPacketKakaoInviteAck GetInviteInfo()
        {
            return _InviteInfo;
        }
        
        /// <summary>
        /// Builds a multi-section text dump: user info, the current character with stats and
        /// equipment, every owned character's equip IDs, then each map's high score and depth.
        /// Lines end with \r\n.
        /// </summary>
        public string GetDebugString()
        {
            System.Text.StringBuilder StrBuilder = new System.Text.StringBuilder();
            
            StrBuilder.Append("\r\n");
            StrBuilder.Append("----------- [ User Info ]-----------------------\r\n"); 
            StrBuilder.Append("USN: ");
            StrBuilder.Append(USN.ToString());
            StrBuilder.Append("\r\n");

            StrBuilder.Append("_Money: ");
            StrBuilder.Append(UserInfo.Money.ToString());
            StrBuilder.Append("\r\n");

			// Level and Exp are cast before appending, and SelectCharacterSN shares their line.
			StrBuilder.Append( " Level : " ); StrBuilder.Append( (short)UserInfo.Level );
			StrBuilder.Append( " Exp : " ); StrBuilder.Append( (int)UserInfo.EXP );
			StrBuilder.Append( "SelectCharacterSN: " ); StrBuilder.Append( UserInfo.SelectCharacterSN.ToString() );
            StrBuilder.Append("\r\n");
            
            StrBuilder.Append("------------------------------------------------\r\n"); 
            StrBuilder.Append("Current Character Info\r\n"); 
            StrBuilder.Append("------------------------------------------------\r\n"); 

			StrBuilder.Append( " ItemID : " ); StrBuilder.Append( _CurrentCharacterInfo.m_CharacterItemID.ToString() );
			StrBuilder.Append( " Strong : " ); StrBuilder.Append( (int)UserInfo.Strong );
			StrBuilder.Append( " Speed : " ); StrBuilder.Append( (int)UserInfo.Speed );
			StrBuilder.Append( " Defense : " ); StrBuilder.Append( (int)UserInfo.Defense );
			StrBuilder.Append( " Weight : " ); StrBuilder.Append( (int)UserInfo.Weight );
			StrBuilder.Append( " Luck : " ); StrBuilder.Append( (int)UserInfo.Luck );
			StrBuilder.Append( " EquipHead : " ); StrBuilder.Append( _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_HEAD].ItemID.ToString() );
			StrBuilder.Append( " EquipWeapon : " ); StrBuilder.Append( _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_WEAPON].ItemID.ToString() );
			StrBuilder.Append( " EquipBoots : " ); StrBuilder.Append( _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_BOOTS].ItemID.ToString() );
			StrBuilder.Append( " EquipO2 : " ); StrBuilder.Append( _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_O2].ItemID.ToString() );
			StrBuilder.Append( " EquipGlove : " ); StrBuilder.Append( _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_GLOVE].ItemID.ToString() );
			StrBuilder.Append( " EquipRingLeft : " ); StrBuilder.Append( _CurrentCharacterInfo.m_EquipItem[(int)YMCharacterEquipType.YMCET_RINGLEFT].ItemID.ToString() );

			StrBuilder.Append("\r\n");
			StrBuilder.Append("------------------------------------------------\r\n"); 
			
			StrBuilder.Append("Character List\r\n"); 
			StrBuilder.Append("------------------------------------------------\r\n"); 
			
			foreach (KeyValuePair<long, YMPacketCharacterInfo> Character in CharacterList)
			{
				StrBuilder.Append("Character Index : ");
				StrBuilder.Append(Character.Value.CharacterSN.ToString());	
				StrBuilder.Append(" ItemID : ");
				StrBuilder.Append(Character.Value.ItemID.ToString());	
				StrBuilder.Append(" EquipHead : ");
				StrBuilder.Append(Character.Value.EquipHead.ToString());	
				StrBuilder.Append(" EquipWeapon : ");
				StrBuilder.Append(Character.Value.EquipWeapon.ToString());	
				StrBuilder.Append(" EquipBoots : ");
				StrBuilder.Append(Character.Value.EquipBoots.ToString());	
				StrBuilder.Append(" EquipO2 : ");
				StrBuilder.Append(Character.Value.EquipO2.ToString());	
				StrBuilder.Append(" EquipGlove : ");
				StrBuilder.Append(Character.Value.EquipGlove.ToString());	
				StrBuilder.Append(" EquipRingLeft : ");
				StrBuilder.Append(Character.Value.EquipRingLeft.ToString());	
				StrBuilder.Append(" EquipRingRight : ");
				StrBuilder.Append(Character.Value.EquipRingRight.ToString());	
				StrBuilder.Append("\r\n"); 
			}

			StrBuilder.Append("\r\n");
			StrBuilder.Append("------------------------------------------------\r\n"); 

			StrBuilder.Append("Item List\r\n"); 
			StrBuilder.Append("------------------------------------------------\r\n"); 
			
			StrBuilder.Append("------------------------------------------------\r\n"); 
			StrBuilder.Append("Map High Score List\r\n"); 
			StrBuilder.Append("------------------------------------------------\r\n"); 
			
			foreach (KeyValuePair<int, YMPacketUserMapInfo> UserMapInfo in _UserMapList)
			{
				StrBuilder.Append("Map : ");
				StrBuilder.Append(UserMapInfo.Value.MapIndex.ToString());
				StrBuilder.Append(", HighScore: ");
				StrBuilder.Append(UserMapInfo.Value.HighScore.ToString());
				StrBuilder.Append(", HighDepth: ");
				StrBuilder.Append(UserMapInfo.Value.HighDepth.ToString());
				StrBuilder.Append("\r\n"); 
			}
			StrBuilder.Append("\r\n"); 

			
			return StrBuilder.ToString();
		}

        public void InitializeSetting() 
		{
		    // The flag is set before YMIgawManager.InitializeUser is called, so every later call
		    // returns immediately.
		    if (true == _IsSettingCompletion)
            {
                return;
            }
						
		    _IsSettingCompletion = true;
		    YMIgawManager.InitializeUser(UserInfo.USN);
		}
		public string GetAchievementDsec(int SelectAchivementID, bool UserColor = true)
		{
			// Returns an empty string for IDs of 0 or below, for a missing achievements table, or
			// for an ID with no row.
			if (SelectAchivementID <= 0)
			{
				return string.Empty;
			}
			
			// The table is fetched with an as cast, so a table of another type also yields null
			// and the empty result.
			YMAchievementsTable AchievementsTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ACHIEVEMENTS) as YMAchievementsTable;
			if (AchievementsTable == null)
			{
				return string.Empty;
			}
			
			if (!AchievementsTable.TableData.ContainsKey(SelectAchivementID))
			{
				return string.Empty;
			}
			
			System.Text.StringBuilder StrBuilder = new System.Text.StringBuilder();
			
			// With UserColor, the localized text is wrapped as [Color]text[-], a bracketed colour
			// tag followed by a closing [-]. Without it, only the localized text is returned.
			if (UserColor)
			{
				StrBuilder.Append("[");
				StrBuilder.Append(AchievementsTable.TableData[SelectAchivementID].Color);
				StrBuilder.Append("]");
				StrBuilder.Append(YMDataManager.GetInstance().GetString(AchievementsTable.TableData[SelectAchivementID].LocalizationTableID, "GetAchievementDsec", YMLanguageType.Language));
				StrBuilder.Append("[-]");
			}
			else
			{
				StrBuilder.Append(YMDataManager.GetInstance().GetString(AchievementsTable.TableData[SelectAchivementID].LocalizationTableID, "GetAchievementDsec", YMLanguageType.Language));
			}
			
			return StrBuilder.ToString();
		}
}
