/// <summary>
/// Which menu icon a YMUIMenuIconObject updates.
/// </summary>
public enum UIMenuIconType
{
    Character = 0,
    Bag,
    Quest,
    Mail,
}
