namespace Shared
{
    /// <summary>
    /// The texts of one localization entry per language; YMMenu_Max is their count.
    /// </summary>
    public enum YMNGUILabelType
    {
        YMMenu_Name = 0,
        YMMenu_Desc,
        YMMenu_ExDesc,
        YMMenu_Max,
    }
}
