using YMPacket;

namespace Shared
{
    /// <summary>
    /// The logged-in user's account values as the MM server last sent them (user info, stat and
    /// money updates). EquipItem holds the unique IDs of the bag items in the six user equip slots
    /// (0 = empty), EquipEffect the two effect item slots.
    /// </summary>
    public class YMUserInfo
    {
        public YMUSN            USN;
        public string           NickName;
        public int              Level;
        public int              EXP;
        public long             Score;
        public long             WeekScore;
        public int              HighDepth;
        public int              Cash;
        public int              Money;

        public int              Strong;
        public int              Speed;
        public int              Defense;
        public int              O2;
        public int              Weight;
        public int              Luck;
        public int              Critical;

        public long             SelectCharacterSN;
        public int              SelectAchivementID;
        public int              BagLevel;
        public int              MaxBagSize;
        public int              BankLevel;
        public int              MaxBankSize;
        public int              PlayTime;               // seconds
        public int              MonsterSlotSize;
        public int              MonsterClickCount;
        public int              WinCount;
        public int              LoseCount;
        public bool             IsMaster;
        public bool             IsClearTutorial;

        public long[]           EquipItem   = new long[(int)YMUserEquipType.YMUET_ITEM_MAX];
        public int[]            EquipEffect = new int[(int)YMEffectEquipType.YMEET_EFFECT_ITEM_MAX];
    }
}
