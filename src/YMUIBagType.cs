/// <summary>
/// Kind of an in-game bag UI (YMUIBag.UIBagType); nothing reads it.
/// </summary>
public enum YMUIBagType
{
}
