/// <summary>
/// The game language, kept in the setting ini as an int (0, Korean, when absent). The order is the
/// column order of the localization table (Korea, English, Chinese, Japanese) and the index of the
/// login scene's logos; YML_MAX stays last as the wrap-around bound.
/// </summary>
public enum YMLanguage
{
    YML_KOREAN = 0,
    YML_ENGLISH,
    YML_CHINESE,
    YML_JAPANESE,
    YML_MAX,
}
