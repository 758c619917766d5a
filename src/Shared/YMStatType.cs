namespace Shared
{
    /// <summary>
    /// MAX is the stat count (5) for sizing arrays.
    /// </summary>
    public enum YMStatType //스탯 종류.
    {
        STRONG = 0,     //근력 : 공격력 및 타일 파괴 속도에 영향
        O2,             //체력 (산소) : 최대 산소량 영향
        DEFENCE,        //방어력 : 몬스터의 공격력 감소대비. 현재 상시발동.
        MOVE_SPEED,     //이동 속도 : 기본적인 이동 속도 상승
        ROCKET_SPEED,   //부스터 이동 속도 : 부스터 전용
        MAX,
    }
}
