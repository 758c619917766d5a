namespace Shared
{
    /// <summary>
    /// The ability icon of an item card, read as an int from the item table.
    /// </summary>
    public enum YMAbilityIconType
    {
        YMAIT_NONE = 0,
        YMAIT_STRONG,
        YMAIT_O2,
        YMAIT_DEFENSE,
        YMAIT_RANDOM,
    }
}
