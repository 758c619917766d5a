/// <summary>
/// One line of a character message scene: who speaks and the string-table ID of the text.
/// </summary>
[System.Serializable]
public class YMCharacterMessageInfo
{
    public YMCharacterMessageType   CharacterType;
    public int                      LanguageID;
}
