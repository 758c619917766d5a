/*
 * Models one map cell: its terrain and item table rows, hit points, hit counters and the pooled
 * sprites that draw it. A drill hit enters through the public AttackTile and a bomb through
 * AttackTileDynamite. Both lead into the private AttackTile overload, which lowers HP and calls
 * Remove when HP reaches zero. Remove releases the sprites and hands out rewards (item-tile drops,
 * random money and random terrain items), then asks the game scene to refresh its tiles. Sprites
 * are borrowed from YMTileDataManager only while SetTileSpriteVisible marks the tile visible, and
 * SetSpritePos caches the position they are placed at.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Shared;

/// <summary>
///  타일에 대한 정보
///  만약에 타일의 터치가 시작되었을 때 ActiveTileSlot 클래스에 할당되어진다. 
/// </summary>
public class YMTile
{
    #region 데이터
    #region 삭제관련 속성
    private bool _IsRemove;
    /// <summary>
    /// Set by Remove from DateTime.Now.Ticks, so it is in 100-nanosecond units of local time.
    /// </summary>
    public long _RemoveTime;
    #endregion

    public YMPoint Point;
    public int TileIndex;

    public int CellMaxHP;
    /// <summary>
    /// Reaches 0 only once through the private AttackTile, which clamps it and then ignores further
    /// hits, so rewards are handed out a single time.
    /// </summary>
    public int CellHP;

    public YMTileBGTable.YMTileBGTableData BGTileData;
    public YMTileItemTable.YMTileItemTableData ItemTileData;

    /// <summary>
    /// Counts drill hits that passed the defense and level checks, even on a tile already at 0 HP.
    /// HitCount counts only hits that actually lowered HP, including dynamite.
    /// </summary>
    public short TotalHitCount;
    public short HitCount;

    /// <summary>
    /// Multiplier applied to drill damage in AttackTile before the weapon and critical bonuses; 1
    /// leaves damage unchanged.
    /// </summary>
    public float Penalty = 1f;

    #region 타일 스프라이트
    private bool _TileSpriteVisible;
    /// <summary>
    /// Last position given to SetSpritePos; sprites fetched later in SetTileSpriteVisible are
    /// placed here.
    /// </summary>
    private Vector3 _TileDataPos;
    private YMBaseTileData _TileSpriteData;
    private YMBaseTileData _ItemTileSpriteData;
    #endregion

    #region 지형 ID
    private int _BGTileID;
    #endregion

    #region 스태미너 ItemUniqueID
    /// <summary>
    /// 0 means no recharge item has been looked up yet; see the stamina step in the private
    /// AttackTile.
    /// </summary>
    private long _StaminaUniqueID = 0;
    #endregion

    /// <summary>
    /// Opaque yellow, used for the money text shown when coins drop.
    /// </summary>
    private Color _MoneyColor = new Color32((byte)255, (byte)255, (byte)0, (byte)255);
    #endregion

    #region 메서드
    #region 캐릭터에 의해 타일이 파괴되었을 때
    /// <summary>
    /// Applies a drill hit. Defense is subtracted first, and if the tile can't be drilled or the
    /// hit is left at zero or less, the camera shakes hard and nothing else happens. Remote
    /// characters get the lighter shake and stop there, so only the local player changes HP. For
    /// example, Damage 30 against Defense 10 leaves 20; with Penalty 1, a weapon StrRate of 0.5
    /// raises it to 30, and a critical doubles it to 60, which is subtracted from CellHP.
    /// </summary>
    public void AttackTile(int Damage, bool IsCritical, YMCharacterObject CharacterObject)
    {
        Damage -= BGTileData.Defense;
        if (false == BGTileData.DrillBreak ||
            0 >= Damage)
        {
            YMCameraManager.GetInstance().SetCameraShake(4f);
            return;
        }
        YMCameraManager.GetInstance().SetCameraShake(2.2f);

        if (false == CharacterObject.GetIsLocalPlayer())
        {
            return;
        }
        // Each tile level above the character's Dex lowers the hit chance by 10%. A gap of 3 gives
        // Percent 0.7, so rolls in 0..99999 above 70000 miss, and a gap of 10 or more always
        // misses. Misses show a zero damage text.
        int DiffLevel = (int)BGTileData.TileLevel - (int)CharacterObject.CharacterDex;
        if (0 < DiffLevel)
        {
            if (10 <= DiffLevel)
            {
                ShowDamageText(CharacterObject, 0, false, true);
                return;
            }
            float Percent = 1.0f - (float)DiffLevel * 0.1f;
            int RandomValue = UnityEngine.Random.Range(0, 100000);
            int PercentValue = (int)(Percent * 100000.0f);
            if (RandomValue > PercentValue)
            {
                ShowDamageText(CharacterObject, 0, false, true);
                return;
            }
        }
        TotalHitCount++;
        float TileDamage = ((float)Damage * Penalty);
        if (null != CharacterObject.WeaponItemTableData)
        {
            TileDamage += (TileDamage * CharacterObject.WeaponItemTableData.StrRate);
        }

        if (true == IsCritical)
        {
            TileDamage *= 2.0f;
        }
        // The cast truncates, so 14.9 damage removes 14 HP.
        int NewHP = CellHP - (int)TileDamage;

        AttackTile(NewHP, (int)TileDamage, IsCritical, CharacterObject, false);
    }

    /// <summary>
    /// Damage text appears only for the local player and only while the tile has a sprite; it is
    /// drawn at the sprite with z set to 0.
    /// </summary>
    private void ShowDamageText(YMCharacterObject CharacterObject, int Damage, bool IsCritical, bool IsMiss)
    {
        if (null == CharacterObject)
        {
            return;
        }
        if (null == _TileSpriteData)
        {
            return;
        }
        YMLocalPlayerObject LocalPlayerObject = CharacterObject as YMLocalPlayerObject;
        if (null == LocalPlayerObject)
        {
            return;
        }
        Vector3 SpritePos = _TileSpriteData.transform.position;
        SpritePos.z = 0.0f;
        LocalPlayerObject.PlayDamageText(SpritePos, Damage, IsCritical, IsMiss);
    }
    #endregion

    #region 다이너마이트에 의해 파괴되었을 때
    /// <summary>
    /// Applies a bomb hit. Only the BombBreak flag and the local-player check apply here; defense,
    /// level gap, Penalty and critical play no part.
    /// </summary>
    public void AttackTileDynamite(int Damage, YMCharacterObject CharacterObject)
    {
        if (false == BGTileData.BombBreak)
        {
            return;
        }

        if (false == CharacterObject.GetIsLocalPlayer())
        {
            return;
        }
        int NewHP = CellHP - Damage;
        AttackTile(NewHP, Damage, false, CharacterObject, true);
    }
    #endregion

    #region 타일에 대한 경고 표시
    /// <summary>
    /// Does nothing while the tile holds no sprite, as when it is hidden or removed.
    /// </summary>
    public void UpdateWarning(bool IsWarning)
    {
        if (_TileSpriteData == null)
        {
            return;
        }
        _TileSpriteData.UpdateTileWarning(IsWarning);
    }
    #endregion

    #region 캐릭터와 지형레벨 거리에 의한 페널티 적용
    public void UpdatePanalty(YMCharacterObject CharacterObject)
    {
        if (null == BGTileData)
        {
            return;
        }
    }
    #endregion

    #region 타일 HP 감소
    /// <summary>
    /// Shared end of both attack paths. The damage text is shown first, and then a tile already at
    /// 0 HP is left alone. If this hit brings HP to 0, the tile is removed and one recharge item is
    /// used from the bag. Outside the tutorial the local player then gets score, experience and
    /// tile counters for the terrain and any item tile. If HP stays above 0, both sprites play
    /// their hit reaction.
    /// </summary>
    private void AttackTile(int NewHP, int Damage, bool IsCritical, YMCharacterObject CharacterObject, bool IsBomb)
    {
        ShowDamageText(CharacterObject, Damage, IsCritical, false);
        if (0 >= CellHP)
        {
            return;
        }

        CellHP = NewHP;
        HitCount++;

        if (0 >= CellHP)
        {
            CellHP = 0;
            Remove(CharacterObject, false);

            #region 스태미너 아이템 사용
            // Caches the recharge item's unique ID and looks it up again when it is missing from
            // the bag. If no recharge item is left, GetBagItem returns null and no item is used.
            if (0 >= _StaminaUniqueID ||
                null == YMBagManager.GetInstance().GetBagItem(_StaminaUniqueID))
            {
                _StaminaUniqueID = YMBagManager.GetInstance().GetItemUniqueIDToItemType(YMPacket.YMItemType.YMIT_RECHARGE_ITEM, 1);
            }
            YMBagItemObject StaminaItem = YMBagManager.GetInstance().GetBagItem(_StaminaUniqueID);
            if (null != StaminaItem)
            {
                YMSaveItemManager.GetInstance().UsedItem(StaminaItem.ItemUniqueID, 1);
            }
            #endregion

            YMLocalPlayerObject LocalPlayerObject = CharacterObject as YMLocalPlayerObject;
            if (null != LocalPlayerObject)
            {
                #region 점수, 경험치 획득
                if (false == YMRoomManager.GetInstance().IsTutorial())
                {
                    LocalPlayerObject.AddScore(BGTileData.Score);
                    LocalPlayerObject.AddExp(BGTileData.Exp);
                    YMUserCounterManager.GetInstance().IncreaseCount(YMPacket.YMCounterType.YMCT_TILE_BG, BGTileData.TileID);

                    if (null != ItemTileData)
                    {
                        LocalPlayerObject.AddScore(ItemTileData.Score);
                        LocalPlayerObject.AddExp(ItemTileData.Exp);
                        YMUserCounterManager.GetInstance().IncreaseCount(YMPacket.YMCounterType.YMCT_TILE_ITEM, ItemTileData.TileID);
                    }
                }
                #endregion

                // Bomb breaks skip TileBareak, so DecrementHP is passed only for drill breaks.
                if (false == IsBomb)
                {
                    LocalPlayerObject.TileBareak(BGTileData.DecrementHP);
                }
            }
        }
        else
        {
            if (null != _TileSpriteData)
            {
                _TileSpriteData.Hit();
            }
            if (null != _ItemTileSpriteData)
            {
                _ItemTileSpriteData.Hit();
            }
        }
    }
    #endregion

    #region 캐릭터와 타일렙의 차에 의한 드릴 페널티
    /// <summary>
    /// Maps a level gap to a multiplier: 0 or less gives 1, gaps 1 to 7 give 0.75, 0.5, 0.3, 0.25,
    /// 0.1, 0.05 and 0.01, and 8 or more gives 0.
    /// </summary>
    private float GetDrillPenalty(int DiffItemLevel)
    {
        if (DiffItemLevel <= 0)
        {
            return 1.0f;
        }
        if (DiffItemLevel <= 1)
        {
            return 0.75f;
        }
        if (DiffItemLevel <= 2)
        {
            return 0.5f;
        }
        if (DiffItemLevel <= 3)
        {
            return 0.3f;
        }
        if (DiffItemLevel <= 4)
        {
            return 0.25f;
        }
        if (DiffItemLevel <= 5)
        {
            return 0.1f;
        }
        if (DiffItemLevel <= 6)
        {
            return 0.05f;
        }
        if (DiffItemLevel <= 7)
        {
            return 0.01f;
        }
        if (DiffItemLevel <= 8)
        {
            return 0.0f;
        }
        if (DiffItemLevel <= 9)
        {
            return 0.0f;
        }
        return 0.0f;
    }
    #endregion

    #region 특정타일 지우기
    /// <summary>
    /// Marks the tile removed, stamps the time and hands both sprites back through their own Remove
    /// with Delete. The terrain sprite's position is saved before it is released, because every
    /// effect and drop below is placed there; with no sprite it stays Vector3.zero. Item rewards
    /// and random money and items follow, and then the game scene is told to refresh its tiles.
    /// </summary>
    public void Remove(YMCharacterObject CharacterObject, bool Delete = false)
    {
        _IsRemove = true;
        _RemoveTime = DateTime.Now.Ticks;

        Vector3 SpritePos = Vector3.zero;
        if (null != _TileSpriteData)
        {
            SpritePos = _TileSpriteData.transform.position;
            _TileSpriteData.Remove(Delete);
            _TileSpriteData = null;
        }

        if (null != _ItemTileSpriteData)
        {
            _ItemTileSpriteData.Remove(Delete);
            _ItemTileSpriteData = null;
        }

        #region 아이템 타일
        if (null != ItemTileData &&
            0 < ItemTileData.ReceiveItemID)
        {
            YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
            YMItemTable.ItemTableData ItemData = ItemTable.TableData[ItemTileData.ReceiveItemID];
            // Resource pieces go straight into saved minerals, and the text, sound and mineral
            // counter follow only when AddNewMineral returns true. Any other item type spawns a
            // drop box at the tile.
            if (YMPacket.YMItemType.YMIT_RESOURCES_PIECE == ItemData.ItemType)
            {
                #region 조각 아이템 저장
                if (true == YMSaveItemManager.GetInstance().AddNewMineral(ItemTileData.ReceiveItemID, 1))
                {
                    YMLocalPlayerObject LocalPlayerObject = CharacterObject as YMLocalPlayerObject;
                    if (null != LocalPlayerObject)
                    {
                        #region 사운드 출력
                        LocalPlayerObject.PlayReceiveItemIDText(ItemTileData.ReceiveItemID);
                        LocalPlayerObject.PlaySound(YMGlobalUI.GetInstance().SoundPickupMineral, 1.0f);
                        #endregion
                    }
                    YMUserCounterManager.GetInstance().IncreaseCount(YMPacket.YMCounterType.YMCT_MINERAL, ItemTileData.ReceiveItemID);
                }
                #endregion
            }
            else
            {
                #region 타일 터진 위치에 드랍 아이템모양출력
                YMParticleManager.GetInstance().PlayEffect(ParticlePath.PickupItem, SpritePos);
                #endregion

                #region 드랍 아이템 생성
                YMDropItemBoxInfo DropItemBoxInfo = new YMDropItemBoxInfo();
                DropItemBoxInfo.ItemID = ItemTileData.ReceiveItemID;
                DropItemBoxInfo.ItemCount = 1;
                DropItemBoxObject(CharacterObject, SpritePos, DropItemBoxInfo);
                #endregion
            }
        }
        #endregion

        RandomGold(CharacterObject, SpritePos);
        RandomItem(CharacterObject, SpritePos);

        YMGameScene GameScene = YMSceneManager.GetInstance().GetScene(YMScenes.YMS_GAME) as YMGameScene;
        if (null != GameScene)
        {
            GameScene.SetForceUpdateTile();
        }
    }

    /// <summary>
    /// 지형에 의한 재화 드랍
    /// </summary>
    private void RandomGold(YMCharacterObject CharacterObject, Vector3 SpritePos)
    {
        YMLocalPlayerObject LocalPlayerObject = CharacterObject as YMLocalPlayerObject;
        if (null == LocalPlayerObject)
        {
            return;
        }

        // One roll in 0..99999 serves both chances, and table percents are scaled by 1000, so 100
        // means certain. With ReceiveMoneyPercent 5 and Luck 3, rolls up to 5000 give the normal
        // drop and rolls 5001..8000 give the luck drop, which adds an effect on the player. The
        // amount is the same either way.
        int TotalRandom = UnityEngine.Random.Range(0, 100000);
        float TilePercent = (float)BGTileData.ReceiveMoneyPercent;
        int TileMoney = (int)BGTileData.ReceiveMoney;
        // Luck is truncated to a whole number before scaling.
        int UserLuck = (int)YMUserDataManager.GetInstance().UserInfo.Luck;

        int TilePercentValue = (int)(TilePercent * 1000);
        int UserLuckValue = (int)(UserLuck * 1000f);

        #region 랜덤
        // 지형기본 드랍
        if (TotalRandom <= TilePercentValue)
        {
            if (0 < TileMoney)
            {
                YMParticleManager.GetInstance().PlayEffect(ParticlePath.PickupCoin, SpritePos);
                DropMoneyObject(CharacterObject, SpritePos, TileMoney);
                YMSaveItemManager.GetInstance().AddUINewMoney(TileMoney);
                YMUserCounterManager.GetInstance().IncreaseTargetCount(YMPacket.YMCounterType.YMCT_BG_COIN, TileMoney);
            }
        }
        // 유저의 행운력에 의한 추가 드랍
        else if (TotalRandom <= (TilePercentValue + UserLuckValue))
        {
            if (0 < TileMoney)
            {
                YMParticleManager.GetInstance().PlayEffect(ParticlePath.PickupCoin, SpritePos);
                YMParticleManager.GetInstance().PlayEffect(ParticlePath.PickupLuckCoin, LocalPlayerObject.gameObject);
                DropMoneyObject(CharacterObject, SpritePos, TileMoney);
                YMSaveItemManager.GetInstance().AddUINewMoney(TileMoney);
                YMUserCounterManager.GetInstance().IncreaseTargetCount(YMPacket.YMCounterType.YMCT_BG_COIN, TileMoney);
            }
        }

        #endregion
    }

    /// <summary>
    /// 지형에 의한 아이템 드랍
    /// </summary>
    private void RandomItem(YMCharacterObject CharacterObject, Vector3 SpritePos)
    {
        YMLocalPlayerObject LocalPlayerObject = CharacterObject as YMLocalPlayerObject;
        if (null == LocalPlayerObject)
        {
            return;
        }
        // Random.value lies in 0..1, and the same roll is used both for the gate and for picking
        // an entry. With a total of 0.3 and entries of 0.1 and 0.2, a roll of 0.15 passes the
        // gate, skips the first entry (cumulative 0.1) and picks the second (cumulative 0.3). If
        // the entries sum to less than the total, rolls in the gap drop nothing.
        float Random = UnityEngine.Random.value;
        float TotalDropChance = (float)BGTileData.ReceiveItemTotalPercent;

        if (Random <= TotalDropChance)
        {
            float DropChanceCheck = 0.0f;
            for (int i = 0; i < BGTileData.ReveiveItems.Count; ++i)
            {
                float DropPercent = (float)BGTileData.ReveiveItems[i].ReceiveItemPercent;
                DropChanceCheck += DropPercent;
                if (Random <= DropChanceCheck)
                {
                    if (0 < BGTileData.ReveiveItems[i].ReceiveItemID &&
                        0 < BGTileData.ReveiveItems[i].ReceiveItemCount)
                    {
                        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
                        YMItemTable.ItemTableData ItemData = ItemTable.TableData[BGTileData.ReveiveItems[i].ReceiveItemID];

                        #region 타일 터진 위치에 드랍 아이템모양출력
                        YMParticleManager.GetInstance().PlayEffect(ParticlePath.PickupItem, SpritePos);
                        #endregion

                        #region 드랍 아이템 생성
                        YMDropItemBoxInfo DropItemBoxInfo = new YMDropItemBoxInfo();
                        DropItemBoxInfo.ItemID = BGTileData.ReveiveItems[i].ReceiveItemID;
                        DropItemBoxInfo.ItemCount = BGTileData.ReveiveItems[i].ReceiveItemCount;

                        DropItemBoxObject(CharacterObject, SpritePos, DropItemBoxInfo);
                        #endregion
                    }
                    // The first entry reached ends the search even when its ID or count is 0, so
                    // such an entry acts as an empty slot.
                    break;
                }
            }
        }
    }

    // 재화의 갯수만큼 오브젝트를 생성시켜준다.
    private void DropMoneyObject(YMCharacterObject CharacterObject, Vector3 SpritePos, int Money)
    {
        // Spawns three coin objects whatever Money is, 20 units below the tile. They are launched
        // up and right, up and left, and nearly straight up, and z steps of 0.1 keep them at
        // separate depths. Money only sets the number in the text.
        Vector3 NewPos = SpritePos;
        NewPos.y -= 20.0f;

        Vector3 Direction;
        Direction = new Vector3();
        Direction.z = 0.0f;

        List<Vector3> DirectionList = new List<Vector3>();
        Direction.y = UnityEngine.Random.Range(1000, 1500);
        Direction.x = UnityEngine.Random.Range(120, 450);
        DirectionList.Add(Direction);

        Direction.y = UnityEngine.Random.Range(500, 1000);
        Direction.x = UnityEngine.Random.Range(-120, -450);
        DirectionList.Add(Direction);

        Direction.y = UnityEngine.Random.Range(500, 1000);
        Direction.x = UnityEngine.Random.Range(-100, 100);
        DirectionList.Add(Direction);

        for (int i = 0; i < DirectionList.Count; ++i)
        {
            NewPos.z = i * 0.1f;
            YMMineralObject MineralObject = YMDropItemManager.GetInstance().CreateMineral(NewPos, DirectionList[i], 1, 1, 1f, false, false, null);
            MineralObject.StartAlphaTime = 0f;
        }

        YMCameraManager.GetInstance().SetCameraShake(6.0f);

        YMLocalPlayerObject LocalPlayerObject = CharacterObject as YMLocalPlayerObject;
        // Unity's bool conversion is false for a null or destroyed object.
        if ((bool)LocalPlayerObject)
        {
            LocalPlayerObject.PlayReceiveMoneyText(Money, _MoneyColor);
        }
    }

    // 아이템 오브젝트 생성
    private void DropItemBoxObject(YMCharacterObject CharacterObject, Vector3 SpritePos, YMDropItemBoxInfo DropItemBoxInfo)
    {
        Vector3 NewPos = SpritePos;
        NewPos.y -= 20.0f;

        Vector3 Direction;
        Direction = new Vector3();
        Direction.z = 0.0f;
        Direction.y = UnityEngine.Random.Range(1200, 1500);

        // A single object with no sideways motion carries DropItemBoxInfo, so the item ID and
        // count travel with the drop.
        YMMineralObject MineralObject = YMDropItemManager.GetInstance().CreateMineral(NewPos, Direction, 100, 1, 300f, false, true, DropItemBoxInfo);

        YMCameraManager.GetInstance().SetCameraShake(6.0f);
    }
    #endregion

    #region 타일스프라이트 On/Off
    /// <summary>
    /// Acts only when the requested state differs from the current one. Hiding hands both sprites
    /// back to the YMTileDataManager pool. Showing borrows them by their table's TileDataID, places
    /// them at the cached position and links them to this tile. Obstacles are set up with the
    /// BGTileID argument and 1, other terrain with its TileDataParam and 0, so BGTileID matters
    /// only for obstacles.
    /// </summary>
    public void SetTileSpriteVisible(int BGTileID, bool Visible)
    {
        if (_TileSpriteVisible == Visible)
        {
            return;
        }

        if (true == _TileSpriteVisible)
        {
            _TileSpriteVisible = false;

            #region 타일 스프라이트 삭제
            if (null != _TileSpriteData)
            {
                _TileSpriteData.Remove(true);
                YMTileDataManager.GetInstance().RemoveTileData(_TileSpriteData);
                _TileSpriteData = null;
            }
            #endregion

            #region 아이템 타일 스프라이트 삭제
            if (null != _ItemTileSpriteData)
            {
                _ItemTileSpriteData.Remove(true);
                YMTileDataManager.GetInstance().RemoveTileData(_ItemTileSpriteData);
                _ItemTileSpriteData = null;
            }
            #endregion
        }
        else
        {
            _TileSpriteVisible = true;
            #region 타일 스프라이트 생성
            if (null == _TileSpriteData &&
                null != BGTileData)
            {
                // GetTileData returns null for an ID of 0 or less, which leaves the tile with no
                // terrain sprite.
                _TileSpriteData = YMTileDataManager.GetInstance().GetTileData(BGTileData.TileDataID);
            }
            if (null != _TileSpriteData)
            {
                _TileSpriteData.transform.position = _TileDataPos;
                _TileSpriteData.SetTile(this);
                if (true == IsObstacle())
                {
                    _TileSpriteData.Setup(BGTileID, 1);
                }
                else
                {
                    _TileSpriteData.Setup(BGTileData.TileDataParam, 0);
                }
            }
            #endregion

            #region 아이템 타일 스프라이트 생성
            // An item sprite that is already held is kept as it is and not set up again.
            if (null == _ItemTileSpriteData)
            {
                if (null != ItemTileData)
                {
                    _ItemTileSpriteData = YMTileDataManager.GetInstance().GetTileData(ItemTileData.TileDataID);
                }

                if (null != _ItemTileSpriteData)
                {
                    _ItemTileSpriteData.transform.position = _TileDataPos;
                    _ItemTileSpriteData.SetTile(this);
                    _ItemTileSpriteData.Setup(ItemTileData.TileDataParam, 0);
                }
            }
            #endregion
        }
    }
    #endregion
    

    #region SetSpritePos
    /// <summary>
    /// Caches the position so that sprites borrowed later start there, and moves any sprites held
    /// now.
    /// </summary>
    public void SetSpritePos(Vector3 Pos)
    {
        _TileDataPos = Pos;

        if (null != _TileSpriteData)
        {
            _TileSpriteData.transform.position = Pos;
        }
        if (null != _ItemTileSpriteData)
        {
            _ItemTileSpriteData.transform.position = Pos;
        }
    }
    #endregion

    #region GetSpritePos
    public Vector3 GetSpritePos()
    {
        return _TileDataPos;
    }
    #endregion

    #region 타일 정보 반환

    public YMBaseTileData GetTileSpriteData()
    {
        return _TileSpriteData;
    }

    public YMBaseTileData GetItemTileSpriteData()
    {
        return _ItemTileSpriteData;
    }
    #endregion

    #region 삭제 확인
    public bool GetIsRemove()
    {
        return _IsRemove;
    }
    #endregion


    #region 지형 ID GetSet
    public int GetBGTileID()
    {
        return _BGTileID;
    }
    #endregion

    #region IsObstacle
    public bool IsObstacle()
    {
        //틈
        if (null == BGTileData)
        {
            return false;
        }

        return BGTileData.IsObstacle;
    }
    #endregion

    #region SetBGTileID
    public void SetBGTileID(int BGTileID, bool ConnerLeftUp, bool ConnerLeftDown, bool ConnerRightUp, bool ConnerRightDown)
    {
        _BGTileID = BGTileID;

        if (null != _TileSpriteData)
        {
            _TileSpriteData.UpdateBGTileID();
        }
    }
    #endregion

    #region 타일 스프라이트 보임 여부 확인
    public bool GetTileSpriteVisible()
    {
        return _TileSpriteVisible;
    }
    #endregion

    #region 타일 파괴 사운드
    /// <summary>
    /// Does nothing once Remove has released the sprite.
    /// </summary>
    public void PlayRemoveSound()
    {
        if (_TileSpriteData != null)
        {
            _TileSpriteData.RemoveSound();
        }
    }
    #endregion
    #endregion
}
