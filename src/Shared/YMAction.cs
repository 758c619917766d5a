namespace Shared
{
    /// <summary>
    /// Character actions; each picks the sprite animation YMCharacterObject.SetAction plays.
    /// </summary>
    public enum YMAction
    {
        YMA_IDLE = 0,
        YMA_MOVE,
        YMA_ATTACK,
        YMA_ATTACK_DOWN,
        YMA_ROCKET,
        YMA_ROCKET_WATTING,
        YMA_FALLING,
        YMA_LANDING,
        YMA_DIE,
        YMA_HIT,
        YMA_RESURRECT,
    }
}
