/// <summary>
/// Sort order of the level-up material list.
/// </summary>
public enum YMSortType
{
    LOW_GRADE = 0,
    HIGH_GRADE,
}
