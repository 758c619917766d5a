/// <summary>
/// Which text of a localization entry GetString returns; the value indexes each language's array,
/// so it follows Shared.YMNGUILabelType (name, desc, extra desc).
/// </summary>
public enum YMLanguageType
{
    Language = 0,
    Desc,
    DescEx,
}
