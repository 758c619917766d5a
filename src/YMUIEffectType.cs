/// <summary>
/// UI effects YMUIEffectObjects can play.
/// </summary>
public enum YMUIEffectType
{
    SHIELD_BREAK = 0,
    REVERSE,
    SHIELD,
}
