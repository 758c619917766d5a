/// <summary>
/// Tabs of the mineral enchant popup: the value is the tab's index, and the first is the default.
/// </summary>
public enum YMUIMineralEnchantTabType
{
    MINERAL_LEVEL_UP = 0,
    MINERAL_COMPOSE,
    MINERAL_UPGRADE,
}
