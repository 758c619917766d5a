/// <summary>
/// Item IDs the game looks up by meaning rather than from a table.
/// </summary>
public class YMItemManager
{
    public enum ChangeBuySpecial
    {
        YMS_FREEBOSSBOX = 4,    // 무료 보스 소탕권 (재충전 아이템, YMSTRI_FREE_BOSS_BOX)
    }
}
