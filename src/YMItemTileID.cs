/// <summary>
/// Item tile sprite IDs that need their own handling.
/// </summary>
public enum YMItemTileID
{
    GreenCarrotBox = 0,
}
