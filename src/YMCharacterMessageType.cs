/// <summary>
/// Who speaks a dialogue line; the value is also the index of the speaker's portrait.
/// </summary>
public enum YMCharacterMessageType
{
    YMS_PLAYER = 0,
    YMCMT_COWBOY,
}
