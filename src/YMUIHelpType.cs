/// <summary>
/// Which help page the help popup shows.
/// </summary>
public enum YMUIHelpType
{
    EnchantLevelUp = 0,
    EnchantCompose,
    EnchantUpgrade,
}
