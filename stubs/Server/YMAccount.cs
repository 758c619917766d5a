// Stand-in for the game's servers: the accounts they keep, in memory only. A plain account (money,
// cash, level, items, characters, bank, mails, maps, quests, counters, ...) held in the game's own
// packet element classes, so an ack lists what an earlier request changed.
using System;
using System.Collections.Generic;
using YMPacket;

namespace YMStandIn
{
    public class YMAccount
    {
        public const int StaminaItemID = 3;
        public const int StartMoney = 3000;
        public const int StartCash = 100;
        public const int StartStamina = 100;
        public const int WelcomeMailStamina = 10;
        public const int StartBagSize = 100;
        public const int StartBankSize = 50;
        public const byte StartMonsterSlotSize = 1;

        public long USN;
        public string LoginID;
        public string NickName;
        public bool IsDeleting;
        public string Token;

        /// <summary>
        /// The app hash (YMHackManager.Hash) the account's last login sent.
        /// </summary>
        public string ApkHash;

        public short Level = 1;
        public int EXP;
        public long Score;
        public long WeekScore;
        public short HighDepth;
        public int PlayTime;
        public int Cash = StartCash;
        public int Money = StartMoney;
        public long SelectCharacterSN;
        public int SelectAchivementID;
        public byte BagLevel = 1;
        public int MaxBagSize = StartBagSize;
        public byte BankLevel = 1;
        public int MaxBankSize = StartBankSize;
        public byte MonsterSlotSize = StartMonsterSlotSize;
        public short MonsterClickCount;
        public bool IsClearTutorial;
        public int SaveIndex;
        public int MapIndex;
        public int RoomIndex;

        /// <summary>
        /// The equipped item unique id of each YMUserEquipType slot.
        /// </summary>
        public long[] EquipItems = new long[(int)YMUserEquipType.YMUET_ITEM_MAX];

        public Dictionary<long, YMPacketUserItemInfo> Items = new Dictionary<long, YMPacketUserItemInfo>();
        public Dictionary<long, YMPacketCharacterInfo> Characters = new Dictionary<long, YMPacketCharacterInfo>();
        public Dictionary<long, YMPacketBankItemInfo> Bank = new Dictionary<long, YMPacketBankItemInfo>();
        public Dictionary<long, YMPacketMailInfo> Mails = new Dictionary<long, YMPacketMailInfo>();
        public Dictionary<int, YMPacketUserMapInfo> Maps = new Dictionary<int, YMPacketUserMapInfo>();
        public Dictionary<int, YMPacketUserQuestReceivedInfo> Quests = new Dictionary<int, YMPacketUserQuestReceivedInfo>();
        public List<YMPacketCounterInfo> Counters = new List<YMPacketCounterInfo>();
        public Dictionary<int, YMPacketUserBuyLimitInfo> BuyLimits = new Dictionary<int, YMPacketUserBuyLimitInfo>();
        public Dictionary<long, YMPacketUserBuddyInfo> Buddies = new Dictionary<long, YMPacketUserBuddyInfo>();
        public Dictionary<int, YMPacketMonsterInfo> Monsters = new Dictionary<int, YMPacketMonsterInfo>();

        private YMServerTables _Tables;
        private long _NextUniqueID = 1;

        public YMAccount(YMServerTables Tables)
        {
            _Tables = Tables;
        }

        public YMItemTable.ItemTableData GetItemData(int ItemID)
        {
            YMItemTable.ItemTableData ItemData;
            _Tables.Items.TableData.TryGetValue(ItemID, out ItemData);
            return ItemData;
        }

        public long NewUniqueID()
        {
            return USN * 100000 + _NextUniqueID++;
        }

        public YMPacketCharacterInfo SelectCharacter
        {
            get
            {
                YMPacketCharacterInfo Character;
                Characters.TryGetValue(SelectCharacterSN, out Character);
                return Character;
            }
        }

        #region Items
        /// <summary>
        /// Adds Count of ItemID to the bag: onto the stack of that item when it overlaps, else as a
        /// new item. Returns the item that holds them.
        /// </summary>
        public YMPacketUserItemInfo AddItem(YMItemTable.ItemTableData ItemData, int Count)
        {
            if (ItemData.IsItemOverlap)
            {
                YMPacketUserItemInfo Stack = FindItem(ItemData.ItemID);
                if (Stack != null)
                {
                    Stack.ItemCount += Count;
                    return Stack;
                }
            }

            YMPacketUserItemInfo Item = new YMPacketUserItemInfo();
            Item.ItemUniqueID = NewUniqueID();
            Item.ItemID = ItemData.ItemID;
            Item.ItemCount = Count;
            Item.BagIndex = (short)Items.Count;
            Items.Add(Item.ItemUniqueID, Item);
            return Item;
        }

        public YMPacketUserItemInfo FindItem(int ItemID)
        {
            foreach (YMPacketUserItemInfo Item in Items.Values)
            {
                if (Item.ItemID == ItemID)
                {
                    return Item;
                }
            }
            return null;
        }

        public YMPacketUserItemInfo GetItem(long ItemUniqueID)
        {
            YMPacketUserItemInfo Item;
            Items.TryGetValue(ItemUniqueID, out Item);
            return Item;
        }

        /// <summary>
        /// Takes Count from the item; an item that runs out leaves the bag and its equip slot,
        /// unless its row says IsNoDelete (it stays with a count of 0). Returns the count left.
        /// </summary>
        public int RemoveItem(YMPacketUserItemInfo Item, int Count)
        {
            Item.ItemCount = Math.Max(0, Item.ItemCount - Count);
            YMItemTable.ItemTableData ItemData = GetItemData(Item.ItemID);
            if (Item.ItemCount == 0 && (ItemData == null || ItemData.IsNoDelete == false))
            {
                Items.Remove(Item.ItemUniqueID);
                for (int Slot = 0; Slot < EquipItems.Length; ++Slot)
                {
                    if (EquipItems[Slot] == Item.ItemUniqueID)
                    {
                        EquipItems[Slot] = 0;
                    }
                }
            }
            return Item.ItemCount;
        }

        /// <summary>
        /// Adds what each recharge item (one with a RechargeItemTable row) has made since its
        /// RechargeStartTime: Count every Time seconds, up to Max.
        /// </summary>
        public void Recharge(long Now)
        {
            foreach (YMPacketUserItemInfo Item in Items.Values)
            {
                YMRechargeItemTable.YMRechargeItemData Row;
                if (_Tables.RechargeItems.TableData.TryGetValue(Item.ItemID, out Row) == false || Row.Time <= 0
                    || Item.RechargeStartTime <= 0 || Item.ItemCount >= Row.Max)
                {
                    continue;
                }
                long Periods = (Now - Item.RechargeStartTime) / Row.Time;
                if (Periods <= 0)
                {
                    continue;
                }
                Item.ItemCount = (int)Math.Min(Row.Max, Item.ItemCount + Periods * Row.Count);
                Item.RechargeStartTime = Item.ItemCount >= Row.Max ? Now : Item.RechargeStartTime + Periods * Row.Time;
            }
        }

        public bool IsEquipped(long ItemUniqueID)
        {
            return Array.IndexOf(EquipItems, ItemUniqueID) >= 0;
        }
        #endregion

        #region Money
        /// <summary>
        /// Pays Value of the store buy type (money or cash); false when the account has too little.
        /// </summary>
        public bool Pay(YMStoreBuyType BuyType, int Value)
        {
            if (BuyType == YMStoreBuyType.YMSBT_CASH)
            {
                if (Cash < Value)
                {
                    return false;
                }
                Cash -= Value;
                return true;
            }

            if (Money < Value)
            {
                return false;
            }
            Money -= Value;
            return true;
        }

        /// <summary>
        /// Gives Count of an item: a money or cash item goes to the balance, a character item to the
        /// characters, anything else to the bag. Returns the bag item, or null.
        /// </summary>
        public YMPacketUserItemInfo Give(int ItemID, int Count)
        {
            YMItemTable.ItemTableData ItemData = GetItemData(ItemID);
            if (ItemData == null)
            {
                return null;
            }
            switch (ItemData.ItemType)
            {
                case YMItemType.YMIT_MONEY:
                    Money += Count;
                    return null;
                case YMItemType.YMIT_CASH:
                    Cash += Count;
                    return null;
                case YMItemType.YMIT_CHARACTER:
                    AddCharacter(ItemID);
                    return null;
            }
            return AddItem(ItemData, Count);
        }

        public YMPacketCharacterInfo AddCharacter(int ItemID)
        {
            YMPacketCharacterInfo Character = new YMPacketCharacterInfo();
            Character.CharacterSN = NewUniqueID();
            Character.ItemID = ItemID;
            Character.Level = 1;
            Characters.Add(Character.CharacterSN, Character);
            return Character;
        }
        #endregion

        #region Stat
        /// <summary>
        /// The user's stats: the user level row, the selected character (its item row and its level
        /// row), the selected achievement and the equipped items.
        /// </summary>
        public YMPacketUserStat GetStat()
        {
            YMServerTables Tables = _Tables;
            YMPacketUserStat Stat = new YMPacketUserStat();

            YMExpTable.ExpTableData LevelData = Tables.Exp.GetExpTableDataLevel(Level);
            if (LevelData != null)
            {
                Stat.Strong += LevelData.AddStr;
                Stat.Speed += LevelData.AddSpeed;
                Stat.Defense += LevelData.AddDefense;
                Stat.O2 += LevelData.AddO2;
                Stat.Weight += LevelData.AddWeight;
            }

            YMPacketCharacterInfo Character = SelectCharacter;
            if (Character != null)
            {
                AddItemStat(Stat, Tables, Character.ItemID);

                YMCharacterExpTable CharacterExpTable = Tables.CharacterExp;
                if (CharacterExpTable.TableData.Count > 0 && Character.EXP >= CharacterExpTable.TableData[0].Exp)
                {
                    YMCharacterExpTable.CharacterExpTableData CharacterLevel = CharacterExpTable.GetExpTableDataExp(Character.EXP);
                    if (CharacterLevel == null)
                    {
                        CharacterLevel = CharacterExpTable.TableData[CharacterExpTable.TableData.Count - 1];
                    }
                    Stat.Strong += CharacterLevel.AddStr;
                    Stat.Speed += CharacterLevel.AddSpeed;
                    Stat.Defense += CharacterLevel.AddDefense;
                    Stat.O2 += CharacterLevel.AddO2;
                    Stat.Weight += CharacterLevel.AddWeight;
                    Stat.Dex += CharacterLevel.AddDex;
                }
            }

            YMAchievementsTable.YMAchievementTableData Achievement;
            if (Tables.Achievements.TableData.TryGetValue(SelectAchivementID, out Achievement))
            {
                Stat.Strong += Achievement.AddStr;
                Stat.Speed += Achievement.AddSpeed;
                Stat.Defense += Achievement.AddDefense;
                Stat.O2 += Achievement.AddO2;
                Stat.Weight += Achievement.AddWeight;
                Stat.Luck += Achievement.AddLuck;
                Stat.Dex += Achievement.AddDex;
            }

            foreach (long ItemUniqueID in EquipItems)
            {
                YMPacketUserItemInfo Item = GetItem(ItemUniqueID);
                if (Item != null)
                {
                    AddItemStat(Stat, Tables, Item.ItemID);
                }
            }
            return Stat;
        }

        private static void AddItemStat(YMPacketUserStat Stat, YMServerTables Tables, int ItemID)
        {
            YMItemTable.ItemTableData ItemData;
            if (Tables.Items.TableData.TryGetValue(ItemID, out ItemData) == false)
            {
                return;
            }
            Stat.Strong += ItemData.AddStr;
            Stat.Speed += ItemData.AddSpeed;
            Stat.Defense += ItemData.AddDefense;
            Stat.O2 += ItemData.AddO2;
            Stat.Weight += ItemData.AddWeight;
            Stat.Luck += ItemData.AddLuck;
        }
        #endregion
    }

    /// <summary>
    /// Every account by login id and by USN, and the nicknames in use.
    /// </summary>
    public class YMAccountStore
    {
        private Dictionary<string, YMAccount> _ByLoginID = new Dictionary<string, YMAccount>();
        private Dictionary<long, YMAccount> _ByUSN = new Dictionary<long, YMAccount>();
        private long _NextUSN = 1001;

        public YMAccount Find(string LoginID)
        {
            YMAccount Account;
            _ByLoginID.TryGetValue(LoginID ?? string.Empty, out Account);
            return Account;
        }

        public YMAccount Find(long USN)
        {
            YMAccount Account;
            _ByUSN.TryGetValue(USN, out Account);
            return Account;
        }

        public IEnumerable<YMAccount> All
        {
            get { return _ByUSN.Values; }
        }

        public bool IsNickNameUsed(string NickName)
        {
            foreach (YMAccount Account in _ByUSN.Values)
            {
                if (string.Equals(Account.NickName, NickName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A new account: starting money and cash, the stamina item, the first character of the
        /// tables, in each gear slot the lowest-level item of that slot's equip type, the monster
        /// gold warehouse, the free boss ticket, and a welcome mail with some stamina.
        /// </summary>
        public YMAccount Create(string LoginID, string NickName, YMServerTables Tables)
        {
            YMAccount Account = new YMAccount(Tables);
            Account.USN = _NextUSN++;
            Account.LoginID = LoginID;
            Account.NickName = NickName;

            YMItemTable.ItemTableData Stamina;
            if (Tables.Items.TableData.TryGetValue(YMAccount.StaminaItemID, out Stamina))
            {
                Account.AddItem(Stamina, YMAccount.StartStamina);
            }

            YMItemTable.ItemTableData CharacterData = null;
            foreach (YMItemTable.ItemTableData ItemData in Tables.Items.TableData.Values)
            {
                if (ItemData.ItemType == YMItemType.YMIT_CHARACTER && Tables.Characters.TableData.ContainsKey(ItemData.CharacterID)
                    && (CharacterData == null || ItemData.ItemID < CharacterData.ItemID))
                {
                    CharacterData = ItemData;
                }
            }
            YMPacketCharacterInfo Character = null;
            if (CharacterData != null)
            {
                Character = Account.AddCharacter(CharacterData.ItemID);
                Account.SelectCharacterSN = Character.CharacterSN;
            }

            // The gear slots (weapon, O2, defense); the item slots stay empty.
            for (int Slot = (int)YMUserEquipType.YMUET_ITEM0; Slot <= (int)YMUserEquipType.YMUET_ITEM2; ++Slot)
            {
                YMEquipType EquipType = YMGlobalFunc.GetUserEquipTypeToEquipType((YMUserEquipType)Slot);
                YMItemTable.ItemTableData Best = null;
                foreach (YMItemTable.ItemTableData ItemData in Tables.Items.TableData.Values)
                {
                    if (ItemData.EquipType == EquipType && ItemData.ItemType != YMItemType.YMIT_CHARACTER
                        && (Best == null || ItemData.ItemLevel < Best.ItemLevel || (ItemData.ItemLevel == Best.ItemLevel && ItemData.ItemID < Best.ItemID)))
                    {
                        Best = ItemData;
                    }
                }
                if (Best != null)
                {
                    Account.EquipItems[Slot] = Account.AddItem(Best, 1).ItemUniqueID;
                }
            }

            // The monster gold warehouse (the lowest level one) that the statue's coins go into; it
            // makes from now on.
            YMItemTable.ItemTableData Warehouse = null;
            foreach (YMItemTable.ItemTableData ItemData in Tables.Items.TableData.Values)
            {
                if (ItemData.ItemType == YMItemType.YMIT_MONSTER_GOLD_WAREHOUSE && (Warehouse == null || ItemData.ItemLevel < Warehouse.ItemLevel))
                {
                    Warehouse = ItemData;
                }
            }
            if (Warehouse != null)
            {
                Account.AddItem(Warehouse, 0).RechargeStartTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }

            // The free boss ticket the spaceship offers, one a day from now on (RechargeItemTable).
            YMItemTable.ItemTableData Ticket;
            if (Tables.Items.TableData.TryGetValue((int)YMItemManager.ChangeBuySpecial.YMS_FREEBOSSBOX, out Ticket))
            {
                Account.AddItem(Ticket, 0).RechargeStartTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }

            if (Stamina != null)
            {
                YMPacketMailInfo Mail = new YMPacketMailInfo();
                Mail.MailUniqueID = Account.NewUniqueID();
                Mail.ReceiveItemID = YMAccount.StaminaItemID;
                Mail.ReceiveItemCount = YMAccount.WelcomeMailStamina;
                Mail.MailMessage = "Welcome";
                Mail.DeleteDate = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds();
                Account.Mails.Add(Mail.MailUniqueID, Mail);
            }

            _ByLoginID[LoginID] = Account;
            _ByUSN[Account.USN] = Account;
            return Account;
        }

        public void Remove(YMAccount Account)
        {
            _ByLoginID.Remove(Account.LoginID);
            _ByUSN.Remove(Account.USN);
        }
    }
}
