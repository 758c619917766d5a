/*
 * Groups the integer constants for tile size and start position, character heights, gravity,
 * timings, scores, attack power and depth-based O2 values. Because they are const fields, their
 * values are inlined into each assembly that reads them, so a change takes effect there only after
 * that assembly is rebuilt.
 */
namespace Shared
{
    public static class YMShardGameDefine
    {
        public const int TILE_SIZE_HEIGHT = 80;
        public const int TILE_SIZE_WIDTH = 80;

        public const int TILE_HALF_SIZE_HEIGHT = 40;
        public const int TILE_HALF_SIZE_WIDTH = 40;
        /// <summary>
        /// 800 equals ten tile heights of 80.
        /// </summary>
        public const int TILE_START_POS_Y = 800;

        public const int CharacterMoveHeight = 40;
        public const int CharacterDieHeight = 40;
        public const int ResurrectO2 = 30;

        public const int YM_GRAVITY = 800;
        public const int YM_BONUS_TIME_GRAVITY = 400;

        public const int TileWattingTime = 1500;
        public const int TileFallingTime = 1000;
        public const int ResurrectTime = 1000;

        public const int DEFAULT_TILE_SCORE = 10;
        public const int DEFAULT_JOIN_TILE_SCORE = 20; //앞뒤 붙어있는경우 추가 점수

        public const int TILE_BLOCK_ATTACK_POWER = 50;
        public const int TILE_ATTACK_POWER = 10;
        public const int TILE_ATTACK_POWER_UP = 20;
        public const int ITEM_POWER_UP_TIME = 10000;
        public const int MINUS_O2_DEPTH_50 = 1000;
        public const int MINUS_O2_DEPTH_100 = 900;
        public const int MINUS_O2_DEPTH_200 = 800;
        public const int MINUS_O2_DEPTH_300 = 700;
        public const int MINUS_O2_DEPTH_400 = 600;
        /// <summary>
        /// The MINUS_O2 values fall by 100 at each step as the depth in the name grows, from 1000
        /// at depth 50 to 500 at depth 1000.
        /// </summary>
        public const int MINUS_O2_DEPTH_1000 = 500;

        public const int BONUS_TABLE_RANDOM_COUNT = 3;
        public const int MULTI_MAX_LENGTH_LOSE = 50;
	}
}
