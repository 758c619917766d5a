/*
 * A dropped item pickup. It is launched with an initial velocity, falls under Gravity until it
 * settles, fades out near the end of its lifetime, and is collected when a trigger touches it and
 * the bag has room. CreateMineral resets all state and arms it; Update then runs movement,
 * lifetime and deferred collection, in that order. Both collection and expiry deactivate the
 * object, park it at INVALED_POS and unregister it from the drop item manager. Coins that expire
 * also start a UI coin animation.
 */
using UnityEngine;

/// <summary>
/// 광물 오브젝트
/// </summary>
public class YMMineralObject : YMGameObject
{
    /// <summary>
    /// This is how many seconds before removal the fade begins; CreateMineral resets StartAlphaTime
    /// to this value.
    /// </summary>
    const float _InitStartAlphaTime = 2f;
    public float Gravity = 5000f;
    public tk2dSprite MineralSprite;
    public UnityEngine.TextMesh CountTextMesh;
    public float StartAlphaTime;
    public GameObject UICoinAnimationPrefab;

    float _RemoveMineralTime;
    bool _IsRemoved;

    bool _UpdateMove;
    Vector3 _TargetPos;
    Vector3 _Acceleration;
    Vector3 _CurrentPos;
    int _CurrentItemID;
    int _CurrentItemCount;
    YMUICoinAnimation UICoinAnimation;
    static GameObject UIParentObject;
    bool _IsCheckCollision;
    bool _IsCoin;
    bool _IsTriggerEnter;
    bool _IsItemBox;
    /// <summary>
    /// Countdown that limits the bag-full message to once every 3 seconds.
    /// </summary>
    float _BagSizeMessageDelayTime = 0f;
    /// <summary>
    /// Height above the landing tile at which the item rests: 60 for coins and 80 otherwise.
    /// </summary>
    float _OffsetY;

    /// <summary>
    /// Clears the per-drop state so that a reused object carries nothing over. Gravity,
    /// StartAlphaTime, the message delay and _OffsetY are not reset here.
    /// </summary>
    void Reset()
    {
        _RemoveMineralTime = 0f;
        _IsRemoved = false;
        _UpdateMove = false;
        _TargetPos = new Vector3();
        _Acceleration = new Vector3();
        _CurrentPos = new Vector3();
        _CurrentItemID = 0;
        _CurrentItemCount = 0;
        _IsCheckCollision = false;
        _IsCoin = false;
        _IsTriggerEnter = false;
        _IsItemBox = false;
    }
    void Update()
    {
        float DeltaTime = YMManagerOfManager.DeltaTime;
        UpdateMove(DeltaTime);
        UpdateRemove(DeltaTime);
        UpdateCollision(DeltaTime);

        _BagSizeMessageDelayTime -= DeltaTime;
    }

    void UpdateMove(float DeltaTime)
    {
        if (_UpdateMove == false)
        {
            return;
        }
        // _Acceleration works as a velocity: it starts as Dir and gains Gravity times DeltaTime
        // downward each frame. For example, Gravity 5000 at a 0.02 second step adds 100 units per
        // second.
        _Acceleration += -Vector3.up * (Gravity * DeltaTime);
        Vector3 NextPos = _CurrentPos + _Acceleration * DeltaTime;

        // Landing is checked only once the item drops back to its spawn height. If the tile below
        // is at or above that height, the item rests at spawn height; otherwise it rests _OffsetY
        // above that tile. With no tile found it keeps falling.
        if (NextPos.y <= _TargetPos.y)
        {
            YMPoint Point = YMGlobalFunc.YMConvertYMVector3ToPoint(_CurrentPos);
            YMTile Tile = GetReyCastTile(Point, -Vector3.up, 1000);
            if (Tile != null)
            {
                Vector3 TargetPos = YMGlobalFunc.YMConvertYMPointToVector3(Tile.Point, 0f);
                if (TargetPos.y >= _TargetPos.y)
                {
                    NextPos.y = _TargetPos.y;
                    _UpdateMove = false;
                }
                else if (NextPos.y <= TargetPos.y + _OffsetY)
                {
                    NextPos.y = TargetPos.y + _OffsetY;
                    _UpdateMove = false;
                }
            }
        }

        gameObject.transform.localPosition = NextPos;
        _CurrentPos = NextPos;
    }
    void UpdateRemove(float DeltaTime)
    {
        // With RemoveTime 10 and StartAlphaTime 2, the item stays opaque for 8 seconds, then its
        // alpha falls linearly to 0; with 1 second left the alpha is 0.5.
        _RemoveMineralTime -= DeltaTime;
        if (_RemoveMineralTime <= 0f)
        {
            Color FadeColor = Color.white;
            FadeColor.a = 0f;
            MineralSprite.color = FadeColor;
            gameObject.SetActive(false);
            YMDropItemManager.GetInstance().RemoveMineral(this);
            _IsRemoved = true;

            if (_IsCoin == true)
            {
                StartCoinAnimation();
            }
            gameObject.transform.localPosition = Shared.YMGlobalDefine.INVALED_POS;
        }
        else if (_RemoveMineralTime < StartAlphaTime)
        {
            float Alpha = _RemoveMineralTime / StartAlphaTime;
            Color FadeColor = Color.white;
            FadeColor.a = Alpha;
            MineralSprite.color = FadeColor;
        }
    }
    /// <summary>
    /// Finishes a touch that began mid-flight or while the bag was full: once the item has settled
    /// and is still inside the trigger, pickup is retried every frame.
    /// </summary>
    void UpdateCollision(float DeltaTime)
    {
        if (_IsRemoved)
        {
            return;
        }
        if (_UpdateMove)
        {
            return;
        }
        if (_IsTriggerEnter == false)
        {
            return;
        }
        if (CheckBag() == false)
        {
            return;
        }
        ReceiveItemObject();
    }
    void ReceiveItemObject()
    {
        // The item is marked removed first so that later triggers and frames ignore it. The item
        // box popup appears only if AddNewMineral returns true.
        _IsRemoved = true;
        gameObject.transform.localPosition = Shared.YMGlobalDefine.INVALED_POS;
        gameObject.SetActive(false);
        YMDropItemManager.GetInstance().RemoveMineral(this);
        if (YMSaveItemManager.GetInstance().AddNewMineral(_CurrentItemID, _CurrentItemCount) )
        {
            if (_IsItemBox == true)
            {
                YMUIItemBox.ShowItemBox(_CurrentItemID, _CurrentItemCount);
            }
        }
    }
    bool CheckBag()
    {
        // Bag use counts the stored size plus the pending change from the save item manager; at or
        // above the maximum, pickup is refused.
        int CurrentCount = YMBagManager.GetInstance().GetBagSize() + YMSaveItemManager.GetInstance().GetModifyBagSize();
        if (CurrentCount >= YMBagManager.GetInstance().GetMaxBagSize() )
        {
            if (_BagSizeMessageDelayTime <= 0f)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9013, "가방의 공간이 부족합니다.", YMLanguageType.Language), false);
                _BagSizeMessageDelayTime = 3f;
            }
            return false;
        }
        return true;
    }
    void OnTriggerEnter(Collider other)
    {
        // Touches are ignored when the item was created without collision checking. While the item
        // is still moving, the touch is only remembered for UpdateCollision.
        if (_IsCheckCollision == false)
        {
            return;
        }

        if (_IsRemoved)
        {
            return;
        }
        if (_UpdateMove == true )
        {
            _IsTriggerEnter = true;
            return;
        }
        if ( CheckBag() == false )
        {
            return;
        }
        ReceiveItemObject();
    }

    void OnTriggerExit(Collider other)
    {
        // Any exit clears the flag, whichever collider left.
        _IsTriggerEnter = false;
    }
    /// <summary>
    /// Pos is both the start point and the resting reference height, and Dir is the launch
    /// velocity. ItemID 1 marks a coin. ItemID 100 with a YMDropItemBoxInfo as UserData becomes an
    /// item box whose real ID and count come from that info, while the sprite still uses 100.
    /// </summary>
    public void CreateMineral(Vector3 Pos, Vector3 Dir, int ItemID, int Count, float RemoveTime, bool IsCheckCollision, bool VisibleCount, object UserData)
    {
        Reset();
        _IsCheckCollision = IsCheckCollision;
        _RemoveMineralTime = RemoveTime;
        MineralSprite.color = Color.white;
        gameObject.SetActive(true);
        _UpdateMove = true;
        _TargetPos = Pos;
        _CurrentPos = Pos;
        _CurrentItemID = ItemID;
        _CurrentItemCount = Count;
        if (ItemID == 1)
        {
            _IsCoin = true;
            _OffsetY = 60f;
        }
        else
        {
            _OffsetY = 80f;
        }
        if (ItemID == 100)
        {
            YMDropItemBoxInfo DropItemBoxInfo = UserData as YMDropItemBoxInfo;
            if (DropItemBoxInfo != null)
            {
                _IsItemBox = true;
                _CurrentItemID = DropItemBoxInfo.ItemID;
                _CurrentItemCount = DropItemBoxInfo.ItemCount;
            }
        }
        _Acceleration = Dir;
        MineralSprite.spriteId = GetSpriteID(ItemID);

        if (VisibleCount == true)
        {
            CountTextMesh.gameObject.SetActive(true);
            // The shown count is the Count argument, even for item boxes.
            CountTextMesh.text = "+" + Count;
        }
        else
        {
            CountTextMesh.gameObject.SetActive(false);
        }
        StartAlphaTime = _InitStartAlphaTime;
    }
    int GetSpriteID(int ItemID)
    {
        // IDs not listed here fall back to sprite 0.
        switch (ItemID)
        {
            case 1:
                return 24;
            case 100:
                return 25;
            case 800:
                return 1;
            case 801:
                return 4;
            case 802:
                return 7;
            case 803:
                return 10;
            case 804:
                return 13;
            case 805:
                return 16;
            case 850:
                return 2;
            case 851:
                return 5;
            case 852:
                return 8;
            case 853:
                return 11;
            case 854:
                return 14;
            case 855:
                return 17;
            case 900:
                return 0;
            case 901:
                return 3;
            case 902:
                return 6;
            case 903:
                return 9;
            case 904:
                return 12;
            case 905:
                return 15;
        }
        return 0;
    }

    void StartCoinAnimation()
    {
        if (UICoinAnimationPrefab == null)
        {
            return;
        }

        // The parent is static, so every mineral shares one container under the popup root.
        if (UIParentObject == null)
        {
            Transform UIRootTransform = GameObject.Find(YMUIPopup.PopupRootName).transform;
            UIParentObject = new GameObject("UICoinAnimations");
            UIParentObject.transform.parent = UIRootTransform;
            UIParentObject.transform.localScale = Vector3.one;
        }

        // Each mineral creates its own hidden coin animation once and reuses it on later expiries.
        if (UICoinAnimation == null)
        {
            GameObject UIObject = Instantiate(UICoinAnimationPrefab) as GameObject;
            UIObject.transform.parent = UIParentObject.transform;
            UIObject.transform.localScale = Vector3.one;

            UICoinAnimation = UIObject.GetComponent<YMUICoinAnimation>();
            UICoinAnimation.gameObject.SetActive(false);
        }
        
        if (UICoinAnimation == null)
        {
            return;
        }
        UICoinAnimation.StartAnimation(transform.position);
    }
}
