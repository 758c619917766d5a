/// <summary>
/// Map entities the map manager keeps by type.
/// </summary>
public enum YMGameEntityType
{
    CAVE = 0,
}
