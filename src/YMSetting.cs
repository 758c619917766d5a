/// <summary>
/// An on/off option, kept in the setting ini as an int (1, on, when absent).
/// </summary>
public enum YMSetting
{
    YM_OFF = 0,
    YM_ON = 1,
}
