/// <summary>
/// Monster states; each name is the coroutine YMMonsterObject runs for it, and Idle, the default,
/// is the first.
/// </summary>
public enum YMMonsterAction
{
    Idle = 0,
    Move,
    Skill,
}
