/*
 * Declares the item, character, gacha, chat, disconnect, equipment, effect, buff, compose,
 * counter, friend and login enums used alongside the packet types. Nine of them are backed by
 * byte, which limits their values to 0 to 255 so that a cast to byte loses nothing; the rest use
 * int. Members are numbered by position, so adding one anywhere but the end renumbers the members
 * after it. Prefixes such as YMIT_ and YMET_ repeat across enums, but each member is scoped by its
 * own enum type, so the names do not clash.
 */
namespace YMPacket
{
    public enum YMItemTarget : byte
    {
        YMIT_NONE = 0,

        YMIT_SELF,
        YMIT_EVERY,
        YMIT_ALLIES_TEAM,
        YMIT_ENEMY_TEAM,
    }

    public enum YMCharacterType
    {
        YMCHART_NONE = 0,
        YMCHART_TOTO,
        YMCHART_NANA,
        YMCHART_NANO,
        YMCHART_SINO,
        YMCHART_ZETE,
    }

    public enum YMGachaType
    {
        /// <summary>
        /// YMGACHAT_MAX is 2, the count of gacha types.
        /// </summary>
        YMGACHAT_MONEY,
        YMGACHAT_CASH,

        YMGACHAT_MAX,
    }

    //0.9  -> 한국:0(Default) 중국:1 이런식으로 쓰이고있었음.
    public enum YMChatType
    {
        /// <summary>
        /// The language channels follow room and global, so YMCHAT_KOREAN is 2 and YMCHAT_CHINESE
        /// is 5; YMCHAT_MAX is 6.
        /// </summary>
        YMCHAT_ROOM = 0,
        YMCHAT_GLOBAL,
        YMCHAT_KOREAN, //한국 
        YMCHAT_ENGLISH,//영어
        YMCHAT_JAPANESE,//일어
        YMCHAT_CHINESE,//중국어
        YMCHAT_MAX,

    }

    public enum YMGameServerDisconnectType : byte
    {
        YMGSDT_NONE = 0,

        YMGSDT_NOT_CONNECT,
        YMGSDT_EXIT_GAME,
        YMGSDT_TIME_OUT,
        YMGSDT_SERVER_FORCE_DISCONNECT,
        YMGSDT_USER_FORCE_DISCONNECT,
    }//GameServer 끊기는 이유.

    // UMMC_REWARD_ITEMS[].ItemType 과 동일하게 매칭해주세요!! 파싱때 아이템 타입으로 들어감.
    public enum YMItemType
    {
        /// <summary>
        /// Values run from 0 to YMIT_PERIOD_ITEM at 18, with YMIT_MONEY at 10; appending after the
        /// last member keeps every existing number.
        /// </summary>
        YMITEM_TYPE_NONE = 0,
        YMIT_RESOURCES_PIECE,
        YMIT_CHARACTER_PIECE,
        YMIT_MINERAL,
        YMIT_CHARACTER,
        YMIT_USE_ITEM,
        YMIT_MATERIAL_ITEM,
        YMIT_EXCAVATOR_ITEM,
        YMIT_REPAIR_ITEM, 
        YMIT_RANDOM_BOX, //아이템 추가 

        YMIT_MONEY,
        YMIT_CASH,
        YMIT_MINERAL_PIECE,
        YMIT_RECHARGE_ITEM, //산소
        YMIT_MONSTER_GOLD_WAREHOUSE,
        YMIT_RESURRECTION,              //부활
        YMIT_BOSS_ROOM_KEY,
        YMIT_CHANGE_NICKNAME,
        YMIT_PERIOD_ITEM,
    }

    public enum YMBuyCountLimitResetType
    {
        YMBCLRT_NONE = 0,
        YMBCLRT_DAILY,      //날짜 넘어가면
        YMBCLRT_NO_DELETE,   //삭제 되기전까지는 데이터 들고있음.
    }

    public enum YMEffectType : byte
    {
        YMET_NONE = 0,
        YMET_HP,
        YMET_BOMB,
        YMET_DYNAMITE,
        YMET_RESURRECTION,

        //버프
        YMET_POWERUP,
        /// <summary>
        /// The buff members run from YMET_POWERUP (5) to YMET_POSION (10), and YMET_MAX is 15.
        /// </summary>
        YMET_SPEEDUP,
        YMET_O2_UP,
        YMET_DEFENCE_UP,
        YMET_DEFENCE_DOWN,
        YMET_POSION,

        YMET_BAG,
        YMET_TELEPORT,
        YMET_PORTAL,
        YMET_JUMPER,

        YMET_MAX,
    }

    //Item DB에 직접 접근. 변경 금지.
    // queryItem.Select(o => o.EquipInvenType == "Head" ? 1 : o.EquipInvenType == "Weapon" ? 2 : o.EquipInvenType == "Boots" ? 3 : 0) 이곳 확인
    public enum YMCharacterEquipType : byte
    {
        YMCET_EQUIP_NONE = 0,

        /// <summary>
        /// HEAD, WEAPON and BOOTS are 1, 2 and 3, the numbers in the query above;
        /// YMCET_EQUIP_TYPE_MAX is 7.
        /// </summary>
        YMCET_HEAD,
        YMCET_WEAPON,
        YMCET_BOOTS,
        YMCET_O2,
        YMCET_GLOVE,
        YMCET_RINGLEFT,

        YMCET_EQUIP_TYPE_MAX,
    }

    public enum YMEquipType : byte
    {
        YMUET_EQUIP_NONE = 0,

        YMUET_WEAPON,
        YMUET_O2,                       //방어구- 머리
        YMUET_DEFENSE,
        YMUET_USE_ITEM_O2,              //소모품 산소
        YMUET_USE_ITEM_BOMB,            //소모품 폭탄
        YMUET_USE_ITEM_DYNAMITE,        //소모품 다이나마이트
        /// <summary>
        /// YMUET_EFFECT_ITEM1 is 7 and YMUET_EFFECT_ITEM2 is 8, while YMEffectEquipType numbers
        /// effect slots from 0, so the two enums cannot be cast into each other.
        /// </summary>
        YMUET_EFFECT_ITEM1,             //소모품 효과아이템
        YMUET_EFFECT_ITEM2,             //소모품 효과아이템
        YMUET_EQUIP_TYPE_MAX,
    }

    public enum YMEffectEquipType : byte
    {
        YMEET_EFFECT_ITEM0 = 0,
        YMEET_EFFECT_ITEM1 = 1,
        /// <summary>
        /// YMEET_EFFECT_ITEM_MAX is 2, the slot count.
        /// </summary>
        YMEET_EFFECT_ITEM_MAX,
    }

    public enum YMChangeBuyItemType : byte
    {
        /// <summary>
        /// With no NONE member, the 0 value YMCBIT_GAME_MONEY is also what
        /// default(YMChangeBuyItemType) yields.
        /// </summary>
        YMCBIT_GAME_MONEY = 0,
        YMCBIT_CASH,
        YMCBIT_BAG,
        YMCBIT_ITEM,
        YMCBIT_BANK_TYPE, //은행 슬롯 확장 
        YMCBIT_MONSTER_SLOT, //몬스터 슬롯 초과시 오픈.
    };

    //도트 혼용 방지.
    public enum YMBuffType
    {
        YMBT_NONE = 0,

        YMBT_STRONG,    //공격력 증가
        YMBT_O2,        //산소 증가
        YMBT_SPEED,     //이동속도
        YMBT_STAMINA,        //피로도 감소
    }

    public enum YMComposeType : byte
    {
        /// <summary>
        /// YMCOT_MINERAL_PIECE is 0, so default(YMComposeType) selects it; the five members run 0
        /// to 4.
        /// </summary>
        YMCOT_MINERAL_PIECE = 0,
        YMCOT_CHARACTER,
        YMCOM_MINERAL,
        YMCOT_UPGRADE,
        YMCOT_PROCESSING,

    } //제작 : YMComposeType //YM_YL_COMPOSE

    public enum YMCharacterEffectType
    {
        YMCEFEECTT_NONE = 0,
        YMCEFEECTT_EXP,
        YMCEFEECTT_O2,
        YMCEFEECTT_DEFENCE,
    }


    public enum YMCounterType : byte
    {
        YMCT_NONE = 0,

        YMCT_TILE_BG,
        YMCT_DIE,
        YMCT_USE_ITEM,
        YMCT_BUY_ITEM,
        YMCT_SELL_ITEM,
        YMCT_MINERAL,
        YMCT_MONSTER,
        YMCT_BG_COIN,
        YMCT_MONSTER_GOLD,
        YMCT_BUFF,

        //카운터 테이블 타입 추가 
        YMCT_TILE_ITEM,

        //카운터 테이블 타입 추가 2
        YMCT_BUY_CASH,
        YMCT_BG_CASH,//캐쉬
        YMCT_MAX,
    }

    public enum YMBuddyType
    {
        /// <summary>
        /// YMBUDDY_FRIEND is 0, so a default value reads as friend.
        /// </summary>
        YMBUDDY_FRIEND = 0,
        YMBUDDY_BLOCK,
        YMBUDDY_FRIEND_REQUEST,
        YMBUDDY_FRIEND_WAITING,
    }

    public enum YMLoginType
    {
        YMLT_NONE = 0,

        YMLT_GOOGLE,
        YMLT_FACEBOOK,
        YMLT_KAKAO,
    }
}
