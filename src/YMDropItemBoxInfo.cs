/// <summary>
/// Carries the item ID and count that one dropped item box hands out.
/// </summary>
public class YMDropItemBoxInfo
{
    public int ItemID;
    public int ItemCount;
}
