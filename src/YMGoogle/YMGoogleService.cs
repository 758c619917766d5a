/*
 * Holds five achievement ID string constants, each set to a fixed upper-case key; being const, the
 * strings are compiled into every caller.
 */
namespace YMGoogle
{
    public static class YMGoogleService
    {
        //업적 ID
        public const string achievement_dig = "ACHIEVEMENT_ID_DIG";
        public const string achievement_score = "ACHIEVEMENT_ID_SCORE";
        public const string achievement_test1 = "ACHIEVEMENT_ID_TEST1";
        public const string achievement_monster = "ACHIEVEMENT_ID_MONSTER";
        public const string achievement_mineral = "ACHIEVEMENT_ID_MINERAL";
    }
}
