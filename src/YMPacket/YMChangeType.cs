namespace YMPacket
{
    /// <summary>
    /// ChangeType of a change-buy table row.
    /// </summary>
    public enum YMChangeType
    {
        YMCT_SHOW_ITEM_LIST = 1,
    }
}
