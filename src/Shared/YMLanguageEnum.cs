namespace Shared
{
    /// <summary>
    /// String table IDs of common words; each value is the ID other callers use for the same text.
    /// </summary>
    public enum YMLanguageEnum
    {
        YMID_NOTICE = 34,
        YMID_IS_QUIT_ROOM = 35,
        YMID_CONFIRM = 114,
        YMID_ALL_SELECT = 1111,
        YMID_CLOSE = 1200,
    }
}
