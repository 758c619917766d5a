/// <summary>
/// Popup layers from the back to the front; the popup manager keeps one queue per layer and looks
/// for the top popup from MAX - 1 down, so MAX stays last.
/// </summary>
public enum YMUIPopupLayer
{
    MIDDLE = 0,
    MIDDLE_TOP_INFOS,
    DEFAULT,
    MESSAGE,
    MINI_MESSAGE,
    TOPMOST,
    MAX,
}
