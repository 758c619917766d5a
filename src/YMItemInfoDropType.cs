/// <summary>
/// Where an item drops, as the item info table's DropType0..5 columns give it; 0 marks an empty
/// slot.
/// </summary>
public enum YMItemInfoDropType
{
    RandomBox = 1,
    Map = 2,
    BossBox = 3,
}
