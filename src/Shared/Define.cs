/*
 * Declares the integer enums shared across the game for results, stores, spawning, maps, items,
 * objects, tiles, collisions, resources, managers, scenes, popups and data tables. A member
 * without an explicit value takes the next number after the one before it. Inserting a member
 * therefore renumbers every later member and changes any value already stored or sent as a number.
 * Each enum that ends in a MAX member starts at 0 and counts up by one, so MAX equals the number
 * of members before it. The YMR_ prefix is shared by YMResult, YMResource and YMTileType, but
 * members are scoped by their enum type, so the names do not clash.
 */
namespace Shared
{
    public enum YMResult
    {
        /// <summary>
        /// Being 0, YMR_SUCCEEDED is also what default(YMResult) yields; the other members follow
        /// as 1, 2 and 3.
        /// </summary>
        YMR_SUCCEEDED = 0,  // 성공
        YMR_ERROR,          // 일반 에러
        YMR_NOT_PROCESSED,  // 처리되지 않음.
        YMR_CONTINUE_PROCESS,
    }

    public enum YMStoreType
    {
        NONE = 0,
        STORE_ITEM,
        STORE_CASH,
        STORE_MONEY,
        STORE_BAG_EXPAND,
        STORE_BOSS_BOX,
        STORE_RANDOM_BOX,
        STORE_BANK_EXPAND,
    };
    
    public enum YMObjectSpawnType
    {
        NONE = 0,
        MONSTER,
    }

    public enum YMMonsterMoveType
    {
        YMMMT_NONE = 0,
        YMMMT_DEFAULT,
    }

    public enum YMMessageBoxType
    {
        YMMBT_OK = 0,
        YMMBT_YES_OR_NO,
        /// <summary>
        /// YMMBT_NONE is 2, not 0, so a zero or default value selects YMMBT_OK rather than no box.
        /// </summary>
        YMMBT_NONE,
    };   

    public enum YMMapType
    {
        YMMT_DEFAULT = 0,
        YMMT_RARE,
        YMMT_INFINITY,
    }

    public enum YMMapLevel
    {
        YMML_EASY = 0,
        YMML_NORMAL,
        YMML_EXPERT,
        YMML_MASTER,
        /// <summary>
        /// YMML_MAX is 4, the count of levels above it.
        /// </summary>
        YMML_MAX,
    }

    public enum YMCreateItemTileType
    {
        YMITT_DEFAULT = 0,
        YMITT_NORMAL,
        YMITT_RARE,
    };

    public enum YMItemTileType
    {
        /// <summary>
        /// YMITT_NORMAL here is 0, while the same name in YMCreateItemTileType is 1, so casting
        /// between the two enums by number changes the meaning.
        /// </summary>
        YMITT_NORMAL = 0,
        YMITT_RANDOM,
        YMITT_RANDOM_UNIQUE,
    }

    public enum YMStoreOpenType
    {
        STORE_ALL = 0,
        STORE_GOOGLE_APPLE, //CBT에서는 GOOGLE Store,  Release 심의후에는 APPLE Store
        STORE_ONESTORE,
    }

    public enum YMItemGrade
    {
        GRADE_NONE = 0,
        /// <summary>
        /// Grades rise in value from GRADE_C (1) to GRADE_SSS (6), so a numeric comparison orders
        /// them by rank.
        /// </summary>
        GRADE_C, // 평범 - 흰색
        GRADE_B, // 보통 - 녹색
        GRADE_A, // 고급 - 파랑
        GRADE_S, // 희귀 - 보라
        GRADE_SS, // 영웅 - 주황
        GRADE_SSS, // 전설 - 빨강
    }

    public enum YMObjectType
    {
        YMOT_NONE = 0,

        YMOT_CHARACTER,
        YMOT_PLAYER,
        YMOT_LOCAL_PLAYER,
        YMOT_SETTING_CHARACTER, //캐릭터 메뉴 화면에서 사용
        YMOT_BOMB, //폭탄 오브젝트
        YMOT_MONSTER,

        /// <summary>
        /// Background objects start at 20, leaving 7 to 19 free after YMOT_MONSTER (6); they run
        /// from 20 to 32, ending at YMOT_BG_ENCHANT.
        /// </summary>
        YMOT_BG_BANK = 20,
        YMOT_BG_RANKING,
        YMOT_BG_SPACESHIP,
        YMOT_BG_CASHSHOP,
        YMOT_BG_STATUE,
        YMOT_BG_EXCAVATOR,
        YMOT_BG_BUFF,
        YMOT_BG_SELL_RESOURCE,
        YMOT_BG_COMMUNITY,
        YMOT_BG_COWBOY,
        YMOT_BG_TUTORIAL_SKIP,
        YMOT_BG_GUILD,
        YMOT_BG_ENCHANT,
    }

    public enum YMTileEffectDir
    {
        /// <summary>
        /// With no explicit value YMTED_DOWN is 0, so default(YMTileEffectDir) means down.
        /// </summary>
        YMTED_DOWN,
        YMTED_LEFT,
        YMTED_RIGHT,
    }

    public enum YMTileEffect
    {
        YMTE_NONE = 0,
        YMTE_EARTH, //흙
        YMTE_ROCK, //바위        
        YMTE_WALL, //돌벽               
        /// <summary>
        /// YMTE_MAX is 4 and includes YMTE_NONE in its count, so only three real effects come
        /// before it.
        /// </summary>
        YMTE_MAX,
    }

    public enum YMCollisionDir
    {
        YMCD_NONE = 0,
        YMCD_UPPER_LEFT,
        YMCD_UPPER_RIGHT,
        YMCD_LOWER_LEFT,
        YMCD_LOWER_RIGHT,
    }
    
    // 자원 흙, 돌, 석탄, 구리, 철광, 은, 금, 루비 
    //for문 순회 연산 시 데이터 스키마 참고 RESULT_ITEMS
    public enum YMResource
    {
        YMR_NONE,
        YMR_ROCK,
        YMR_COAL,
        YMR_COPPER,
        YMR_IRON,
        YMR_SILBER,
        YMR_GOLD,
        YMR_RUBY,
        /// <summary>
        /// YMR_HOLE sits at 255, apart from the run 0 to 7, so a loop bounded by YMR_RUBY never
        /// reaches it and new resources can follow YMR_RUBY without touching it.
        /// </summary>
        YMR_HOLE = 255, //구멍 hole
    }

    public enum YMTileType
    {
        YMR_EARTH = 0,
        YMR_EARTH1,
        YMR_EARTH2,
        YMR_EARTH3,
    }

    public enum YMTileGroupType
    {
        YMTGT_NONE,
        YMTGT_RED,
        YMTGT_GREEN,
        YMTGT_BLUE,
        YMTGT_YELLOW,
        YMTGT_OBSTACLE, // 장애물
    }

    public enum YMTileAddScoreType
    {
        /// <summary>
        /// YMTAST_RED is 0 while YMTGT_RED is 1, so a group colour maps to this type by subtracting
        /// one, not by a plain cast; YMTAST_MAX is 4, one per colour.
        /// </summary>
        YMTAST_RED = 0,
        YMTAST_GREEN,
        YMTAST_BLUE,
        YMTAST_YELLOW,
        YMTAST_MAX,
    };

    public enum YMManagerType
    {
        YMM_DATA = 0,
        YMM_OBJECT,
        YMM_MAP,
        YMM_NETWORK,
        YMM_SCENE,
        YMM_TILE_DATA,
        YMM_INPUT,
        YMM_SETTING,
        YMM_ROOM,
        YMM_USER,
        YMM_BAG,
        YMM_POPUP,
        YMM_LOG,
        YMM_KAKAO,
        YMM_PLUGINS,
        YMM_QUEST,
        YMM_RESOURCE,
        YMM_PARTICLE,
        YMM_SAVE,
        YMM_SAVE_ITEM,
        YMM_USER_COUNTER,
        YMM_SPAWN,
        YMM_BANK,
        YMM_CAMERA,
        YMM_DROP_ITEM,
        YMM_MAIL,
        YMM_RANKING,
        YMM_HACK,
        /// <summary>
        /// YMM_MAX shares this line with YMM_BUDDY and is 29; adding a manager before it keeps
        /// YMM_MAX equal to the count.
        /// </summary>
        YMM_BUDDY,              YMM_MAX,
    }   //YMManagerType

    public enum YMScenes
    {
        YMS_NONE = 0,
        YMS_LOGIN,
        YMS_SERVER_SELECT,
        YMS_SINGLE_ROOM,
        YMS_SINGLE_MAP,
        YMS_LOBBY,
        YMS_ENCHANT,
        YMS_LOADING,
        YMS_GAME,
        YMS_GACHA,
        YMS_EXIT,
        /// <summary>
        /// YMS_MAX is 11, one past YMS_EXIT.
        /// </summary>
        YMS_MAX,
    }	//YMScenes

    public enum YMPopupType
    {
        YMPT_NONE = 0,
        YMPT_MESSAGEBOX,
        YMPT_MINI_MESSAGEBOX,
        YMPT_MINI_MESSAGEBOX_ITEM,
        YMPT_NOTICE,
        YMPT_CHECK_ATTENDANCE_EVENT,
        YMPT_LEVEL_UP,
        YMPT_REWARD,
        YMPT_MAIL_RECEIVED,
        YMPT_TUTORIAL,
        YMPT_BUY,
        YMPT_SELL,
        YMPT_EQUIP,
        YMPT_INVITE,
        YMPT_ENCHANT,
        TMPT_MAP_SELECT,
        YMPT_ITEM_INFO,
        YMPT_SERVICE_CHECK,
        YMPT_BAG_EXTEND,
        YMPT_SELECT,
        YMPT_CARD_SELECT,
        YMPT_BUFF, 
        YMPT_SELL_RESOURCE, 
        YMPT_BUY_CARD,
        YMPT_CARD_INFO,
        YMPT_GAME_OVER,
        YMPT_ACHIVEMENTS,
        YMPT_CREATE_ACCOUNT, 
        YMPT_ASSESSMENTBOX,
        YMPT_MAINTAINANCE,
        YMPT_MAP_RESET,
        YMPT_MAP_INFO,
        YMPT_DELETE_ACCOUNT, 
        YMPT_COUPON, //쿠폰.
        YMPT_TOOLTIP, //아이템 인포 스탯비교 툴팁 
        YMPT_CHANGE_NICKNAME, //닉네임 변경
        YMPT_ITEM_LIST, //아이템 스탯 리스트 팝업
        YMPT_RANK_REWARD,
        YMPT_BLOCK_USER,
        YMPT_FREE_CASH,
        YMPT_EVENT,
        YMPT_TERMS_OF_USE, //0.9.3
        YMPT_TERMS_OF_USE_MESSAGE,
        YMPT_CHANGE_CHAT_COLOR, //0.9.3
        YMPT_HELP, //0.9.3
        YMPT_BANK_EXTEND, //0.9.3
        YMPT_BUY_STAMINA,  
        YMPT_SAMPLE_MIDDLE,
        YMPT_CHARACTER_INFO,
        YMPT_BAG,
        YMPT_ITEM,
        YMPT_COMPOSE,
        YMPT_MINERAL,
        YMPT_MINERAL_ENCHANT,
        YMPT_PROCESSING,
        YMPT_QUEST,
        YMPT_MAIL,
        YMPT_RANK,
        YMPT_RANK_DETAIL,
        YMPT_OPTION,
        YMPT_EXCAVATOR,
        YMPT_MONSTER,
        YMPT_USER_INFO,
        YMPT_MASTER,
        YMPT_NEW_BUFF,
        YMPT_CASH_SHOP,
        YMPT_SPACESHIP,
        YMPT_BANK,
        YMPT_QUESTIONS, //문의
        YMPT_CHARACTER,
        YMPT_CHARACTER_ENCHANT,
        YMPT_ENCHANT_GRADE, 
        YMPT_INVITE_EVENT
    }   //YMPopupType

    public enum YMDataTable
    {
        YMDT_MAP = 0,
        YMDT_BG_TILE,
        YMDT_ITEM_TILE,
        YMDT_TILE_DEPTH,
        YMDT_ITEM,
        YMDT_EXP,
        YMDT_CHARACTER_EXP,
        YMDT_EFFECT,
        YMDT_CHARACTER,
        YMDT_MONSTER,
        YMDT_TILEDATA,
        YMDT_BACKGROUND,
        YMDT_LOCALIZATION, //다국어 기능
        YMDT_ENCHANT, //강화 (커팅기)
        YMDT_TUTORIAL,  
        YMDT_CHANGE_ITEM, //인벤토리 제작
        YMDT_GACHA, //가챠
        YMDT_ITEM_EFFECT,
        YMDT_QUEST,
        YMDT_REWARD,
        YMDT_COMPOSE,
        YMDT_ITEM_EXP, //부품 레벨업
        YMDT_BG_OBJECT,  
        YMDT_RECHARGE_ITEM, //재충전 아이템 (산소)    
        YMDT_ACHIEVEMENTS, 
        YMDT_RANDOM_BOX, //랜덤 박스
        YMDT_WORD_FILTERING,
        YMDT_RANK_REWARD,
        YMDT_ITEM_INFO,
        YMDT_INFINITY_MAP,
        YMDT_ENCHANT_GRADE,
        /// <summary>
        /// YMDT_MAX is 31, the count of tables above it.
        /// </summary>
        YMDT_MAX,
        
    }
}
