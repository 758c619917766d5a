/// <summary>
/// Cash shop tabs: the value is the tab's index in the shop popup (3 is the boss box tab).
/// </summary>
public enum YMCashShopTab
{
    CASH = 0,
    COIN = 1,
    STAMINA = 2,
    RANDOM_BOX = 4,
}
