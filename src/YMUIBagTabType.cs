/// <summary>
/// Bag tabs: the value is the tab's index in the bag popup, so the first tab is 0. NONE follows
/// the tabs and holds items that show under no tab.
/// </summary>
public enum YMUIBagTabType
{
    PIECE = 0,
    MINERAL,
    ITEM,
    ETC,
    NONE,
}
