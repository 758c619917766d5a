using UnityEngine;

/// <summary>
///  타일의 체결에 대한 정보 클래스 
///  타일에 대한 정보는 YMTile 에게 맡기고
///  타일슬롯에 대한 역활은 타일들의 체결관계를 형성한다. 
///  체결 관계는 상하좌우에 이웃한 형태로 구성
/// </summary>
public class YMTileSlot
{
    #region 데이터
    #region 타일슬롯정보 : 인덱스, 타일인덱스, 지형인덱스, 스프라이트 위치, 타일 정보
    public int Index;
    public YMPoint Point;
    public UnityEngine.Vector3 Pos;
    public YMTile m_Tile;
    #endregion

    #region 이웃한 타일슬롯 정보
    public YMTileSlot m_TileSlotLeft;
    public YMTileSlot m_TileSlotRight;
    public YMTileSlot m_TileSlotUp;
    public YMTileSlot m_TileSlotDown;
    #endregion

    #endregion
}
