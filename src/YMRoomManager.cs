/*
 * Keeps the client's copy of one game room: its settings from the create or join result, four
 * fixed player slots and the last chat line of each slot. A create or join result fills the state
 * through InitializeRoom, later server packets change single slots (insert, update, ready, exit),
 * and TerminateRoom clears it. Slots are changed in place through CopyUserInfo and never replaced,
 * so an object returned by GetRoomUserInfo stays tied to its slot. A slot counts as occupied only
 * when its USN is above zero.
 */
using UnityEngine;
using System.Text;
using Shared;

/// <summary>
/// 게임 매칭에 관한 데이터를 간리한며 역활을 하는 매니져입니다.
/// </summary>
class YMRoomManager : YMManager
{
    private int _RoomIndex = 0;
    private int _MapIndex = 0;
    private bool _IsTutorial = false;
    public int NextMapIndex = 100;
    private int _MaxUser = 0;
    private int _LevelLimit = 0;
    private bool _IsSecretRoom = false;
    private YMPacket.YMRoomType _RoomType = YMPacket.YMRoomType.YMRT_SINGLE;
    private YMPacket.YMUSN _RoomMasterUSN = 0;
    private static YMRoomManager instance;
    /// <summary>
    /// Four slot objects created once in the constructor and reused for the life of the manager;
    /// the array index equals each slot's SlotIndex.
    /// </summary>
    private YMPacket.YMPacketRoomUserInfo[] _RoomUserInfos = new YMPacket.YMPacketRoomUserInfo[4];	// 방에 얼마나 있는지
    /// <summary>
    /// Template of default values copied over a slot to empty it; nothing in this class writes to
    /// it.
    /// </summary>
    private YMPacket.YMPacketRoomUserInfo _ResetUserInfo = new YMPacket.YMPacketRoomUserInfo();
    /// <summary>
    /// Starts as empty strings; TerminateRoom does not clear these texts.
    /// </summary>
    private string[] _UserChat = new string[4];	// 해당 유저가 보낸 채팅

    /// <summary>
    /// Registers the singleton and stamps each slot with its fixed index; CopyUserInfo never copies
    /// SlotIndex, so these indices survive every reset and update.
    /// </summary>
    public YMRoomManager()
    {
        instance = this;

        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            _RoomUserInfos[nLoop] = new YMPacket.YMPacketRoomUserInfo();
            _RoomUserInfos[nLoop].SlotIndex = (byte)nLoop;
            _UserChat[nLoop] = string.Empty;
        }
    }

    /// <summary>
    /// Returns the last constructed instance; if none exists yet it logs an error and still returns
    /// null.
    /// </summary>
    public static YMRoomManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMRoomManager() Error!!");
        }

        return instance;
    }

    public bool IsTutorial()
    {
        return _IsTutorial;
    }

    public int GetRoomIndex()
    {
        return _RoomIndex;
    }

    public int GetMapIndex()
    {
        return _MapIndex;
    }

    public int GetMaxUser()
    {
        return _MaxUser;
    }

    public int GetLevelLimit()
    {
        return _LevelLimit;
    }

    public YMPacket.YMRoomType GetRoomType()
    {
        return _RoomType;
    }

    public bool GetIsSecretRoom()
    {
        return _IsSecretRoom;
    }

    public YMPacket.YMUSN GetRoomMasterUSN()
    {
        return _RoomMasterUSN;
    }
    
    /// <summary>
    /// 방을 생성
    /// </summary>
    /// <param name="PacketCreateRoomResult">방을 생성</param>
    public void InitializeRoom(YMPacket.YMMMPacketCreateRoomResult PacketCreateRoomResult)
    {
        // Creating a room: all slots are emptied first, then the room settings come from the
        // result and slot 0 is filled with the local player as master.
        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            RestUserInfo(_RoomUserInfos[nLoop]);
        }

        // An index missing from the map table leaves the previous map and tutorial flag in place.
        SetMapIndex(PacketCreateRoomResult.m_MapIndex);
        _RoomIndex = PacketCreateRoomResult.m_RoomIndex;
        _MaxUser = PacketCreateRoomResult.m_MaxUser;
        _LevelLimit = PacketCreateRoomResult.m_LevelLimit;
        _RoomType = (YMPacket.YMRoomType)PacketCreateRoomResult.m_RoomType;
        _IsSecretRoom = PacketCreateRoomResult.m_IsSecretRoom;
        
        // The creator takes slot 0 on team 0, not ready; the slot is then passed to the user data
        // manager to fill, and the master USN is read from it only after that call returns.
        _RoomUserInfos[0].SlotIndex = 0;
        _RoomUserInfos[0].TeamIndex = 0;
        _RoomUserInfos[0].IsReady = false;
        _RoomUserInfos[0].IsRoomMaster = true;
        YMUserDataManager.GetInstance().GetRoomUserInfo(_RoomUserInfos[0]);
        _RoomMasterUSN = _RoomUserInfos[0].USN;
    }

    /// <summary>
    /// 방에 참여
    /// </summary>
    /// <param name="PacketInsertRoomResult">방에 참여</param>
    public void InitializeRoom(YMPacket.YMMMPacketInsertRoomResult PacketInsertRoomResult)
    {
        // Joining: slots are cleared, then each user listed in the result is copied into the slot
        // named by its own SlotIndex; slots not listed stay empty.
        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            RestUserInfo(_RoomUserInfos[nLoop]);
        }

        SetMapIndex(PacketInsertRoomResult.m_MapIndex);
        _RoomIndex = PacketInsertRoomResult.m_RoomIndex;
        _MaxUser = PacketInsertRoomResult.m_MaxUser;
        _LevelLimit = PacketInsertRoomResult.m_LevelLimit;
        _RoomType = (YMPacket.YMRoomType)PacketInsertRoomResult.m_RoomType;
        _IsSecretRoom = PacketInsertRoomResult.m_IsSecretRoom;

        for (int nLoop = 0; nLoop < PacketInsertRoomResult.m_RoomUserInfo.Count; nLoop++)
        {
            byte SlotIndex = PacketInsertRoomResult.m_RoomUserInfo[nLoop].SlotIndex;
            CopyUserInfo(_RoomUserInfos[SlotIndex], PacketInsertRoomResult.m_RoomUserInfo[nLoop]);

            // The master USN comes from whichever listed user is flagged master; if none is
            // flagged, the value from before is kept.
            if (_RoomUserInfos[SlotIndex].IsRoomMaster)
			{
                _RoomMasterUSN = _RoomUserInfos[SlotIndex].USN;
            }
        }
    }

    /// <summary>
    /// Looks the index up in the map table; an unknown index is ignored, otherwise the map index
    /// and its tutorial flag are set together so they stay consistent.
    /// </summary>
    public void SetMapIndex(int InMapIndex)
    {
        YMMapTable MapTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;

        if (!MapTable.TableData.ContainsKey(InMapIndex))
        {
            return;
        }

        _MapIndex = InMapIndex;
        _IsTutorial = MapTable.TableData[_MapIndex].IsTutorial;
    }

    /// <summary>
    /// Clears the room settings and all slots when the room ends; _IsTutorial, _IsSecretRoom,
    /// NextMapIndex and the chat texts are not touched here.
    /// </summary>
    public void TerminateRoom()
    {
        _RoomIndex = 0;
        _MapIndex = 0;
        _MaxUser = 0;
        _LevelLimit = 0;
        _RoomType = YMPacket.YMRoomType.YMRT_SINGLE;

        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            RestUserInfo(_RoomUserInfos[nLoop]);
        }

        _RoomMasterUSN = 0;
    }

    /// <summary>
    /// Copies a newly arrived user into the slot the packet names; that SlotIndex must be 0 to 3 or
    /// the array access throws.
    /// </summary>
    public void InsertUserRoom(YMPacket.YMMMPacketInsertUserRoom MMPacketInsertUserRoom)
    {
        YMPacket.YMPacketRoomUserInfo UserInfo = MMPacketInsertUserRoom.m_RoomUserInfo;
        byte SlotIndex = UserInfo.SlotIndex;

        CopyUserInfo(_RoomUserInfos[SlotIndex], UserInfo);
    }

    /// <summary>
    /// A user left: the leaving user's slot is emptied and the slot holding the given master USN is
    /// flagged master and unready. Example: slots hold USN 5 (master) and 9; ExitUserRoom(5, 9)
    /// empties the slot of 5 and makes 9 master. If both USNs are equal, that slot is only emptied,
    /// because the first branch wins.
    /// </summary>
    public void ExitUserRoom(YMPacket.YMUSN USN, YMPacket.YMUSN RoomMasterUSN)
    {
        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            if (_RoomUserInfos[nLoop].USN == USN)
            {
                RestUserInfo(_RoomUserInfos[nLoop]);
            }
            else if (_RoomUserInfos[nLoop].USN == RoomMasterUSN)
            {
                _RoomMasterUSN = RoomMasterUSN;
                _RoomUserInfos[nLoop].IsRoomMaster = true;
                _RoomUserInfos[nLoop].IsReady = false;
            }
        }
    }

    /// <summary>
    /// Overwrites a slot with the server's version of that user; the same 0 to 3 slot rule as
    /// InsertUserRoom applies.
    /// </summary>
    public void UpdateUserRoom(YMPacket.YMMMPacketUpdateUserRoom MMPacketUpdateUserRoom)
    {
        YMPacket.YMPacketRoomUserInfo UserInfo = MMPacketUpdateUserRoom.m_RoomUserInfo;
        byte SlotIndex = UserInfo.SlotIndex;

        CopyUserInfo(_RoomUserInfos[SlotIndex], UserInfo);
    }

    public void UpdateUserReadyRoom(YMPacket.YMMMPacketUpdateUserReadyRoom MMPacketUpdateUserReadyRoom)
    {
        // The cast to long selects the USN-search overload instead of the slot-index one; an
        // unknown USN changes nothing.
        YMPacket.YMPacketRoomUserInfo UserInfo = GetRoomUserInfo((long)MMPacketUpdateUserReadyRoom.m_USN);
        if (UserInfo != null)
        {
            UserInfo.IsReady = MMPacketUpdateUserReadyRoom.m_IsReady;
        }
    }

    /// <summary>
    /// Empties a slot by copying the reset template over it; the slot keeps its SlotIndex.
    /// </summary>
    private void RestUserInfo(YMPacket.YMPacketRoomUserInfo UserInfo)
    {
        CopyUserInfo(UserInfo, _ResetUserInfo);
    }

    /// <summary>
    /// Field-by-field copy into an existing object; SlotIndex is not copied, so the destination
    /// keeps its own index.
    /// </summary>
    private void CopyUserInfo(YMPacket.YMPacketRoomUserInfo DestUserInfo, YMPacket.YMPacketRoomUserInfo SrcUserInfo)
    {
        DestUserInfo.USN = SrcUserInfo.USN;
        DestUserInfo.TeamIndex = SrcUserInfo.TeamIndex;
        DestUserInfo.CharacterItemID = SrcUserInfo.CharacterItemID;
        DestUserInfo.Level = SrcUserInfo.Level;
        DestUserInfo.Exp = SrcUserInfo.Exp;
        DestUserInfo.NickName = SrcUserInfo.NickName;
        DestUserInfo.Strong = SrcUserInfo.Strong;
        DestUserInfo.Speed = SrcUserInfo.Speed;
        DestUserInfo.Defense = SrcUserInfo.Defense;
        DestUserInfo.O2 = SrcUserInfo.O2;
        DestUserInfo.Weight = SrcUserInfo.Weight;
        DestUserInfo.Luck = SrcUserInfo.Luck;
        DestUserInfo.WinCount = SrcUserInfo.WinCount;
        DestUserInfo.LoseCount = SrcUserInfo.LoseCount;
        DestUserInfo.EquipHeadItemID = SrcUserInfo.EquipHeadItemID;
        DestUserInfo.EquipWeaponItemID = SrcUserInfo.EquipWeaponItemID;
        DestUserInfo.EquipBootsItemID = SrcUserInfo.EquipBootsItemID;
        DestUserInfo.EquipO2ItemID = SrcUserInfo.EquipO2ItemID;
        DestUserInfo.EquipGloveItemID = SrcUserInfo.EquipGloveItemID;
        DestUserInfo.EquipRingLeftItemID = SrcUserInfo.EquipRingLeftItemID;
        DestUserInfo.EquipRingRightItemID = SrcUserInfo.EquipRingRightItemID;
        DestUserInfo.WinCount = SrcUserInfo.WinCount;
        DestUserInfo.LoseCount = SrcUserInfo.LoseCount;
        DestUserInfo.IsReady = SrcUserInfo.IsReady;
        DestUserInfo.IsRoomMaster = SrcUserInfo.IsRoomMaster;
        DestUserInfo.IsPlaying = SrcUserInfo.IsPlaying;
    }

    /// <summary>
    /// Sets the playing flag on the first slot whose USN matches; with no match nothing changes.
    /// </summary>
    public void SetPlaying(YMPacket.YMUSN USN, bool Playing)
    {
        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            if (_RoomUserInfos[nLoop].USN == USN)
            {
                _RoomUserInfos[nLoop].IsPlaying = Playing;
                break;
            }
        }
    }

    /// <summary>
    /// Clears ready on all four slots, occupied or not.
    /// </summary>
    public void ResetReady()
    {
        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            _RoomUserInfos[nLoop].IsReady = false;
        }
    }

    public void SetAllPlaying(bool IsPlaying)
    {
        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            _RoomUserInfos[nLoop].IsPlaying = IsPlaying;
        }
    }

    /// <summary>
    /// Returns the slot only when the index is 0 to 3 and the slot holds a USN above zero;
    /// otherwise null.
    /// </summary>
    public YMPacket.YMPacketRoomUserInfo GetRoomUserInfo(int SlotIndex)
    {
        if (SlotIndex < 0 || SlotIndex >= 4)
        {
            return null;
        }

        if (_RoomUserInfos.Length <= 0)
        {
            return null;
        }
        
        if (_RoomUserInfos[SlotIndex].USN > 0)
        {
            return _RoomUserInfos[SlotIndex];
        }

        return null;
    }

    /// <summary>
    /// Linear search over the four slots by USN, returning the live slot object or null.
    /// </summary>
    public YMPacket.YMPacketRoomUserInfo GetRoomUserInfo(long USN)
    {
        for (int nLoop = 0; nLoop < 4; nLoop++)
        {
            if (_RoomUserInfos[nLoop].USN == USN)
            {
                return _RoomUserInfos[nLoop];
            }
        }

        return null;
    }

    /// <summary>
    /// An out-of-range index gives an empty string instead of throwing.
    /// </summary>
    public string GetUserChat(int SlotIndex)
    {
        if (SlotIndex < 0 || SlotIndex >= 4)
        {
            return string.Empty;
        }

        return _UserChat[SlotIndex];
    }

    /// <summary>
    /// Finds the sender's slot from its USN and stores the text there; chat from a USN not in the
    /// room is dropped.
    /// </summary>
    public void SetUserChat(YMPacket.YMUSN USN, string Chat)
    {
        YMPacket.YMPacketRoomUserInfo UserInfo = GetRoomUserInfo((long)USN);
        if (UserInfo == null)
        {
            return;
        }

        SetUserChat(UserInfo.SlotIndex, Chat);
    }

    public void SetUserChat(int SlotIndex, string Chat)
    {
        if (SlotIndex < 0 || SlotIndex >= 4)
        {
            return;
        }

        _UserChat[SlotIndex] = Chat;
    }

    /// <summary>
    /// Builds one "Name: value" line per room setting, e.g. RoomIndex 3 and MapIndex 101 give
    /// "RoomIndex: 3\nMapIndex: 101\n..."; RoomType prints as its enum name.
    /// </summary>
    public string GetDebugString()
    {
        StringBuilder SBString = new StringBuilder();

        SBString.Append("RoomIndex: ");
        SBString.Append(_RoomIndex);
        SBString.Append("\n");

        SBString.Append("MapIndex: ");
        SBString.Append(_MapIndex);
        SBString.Append("\n");

        SBString.Append("MaxUser: ");
        SBString.Append(_MaxUser);
        SBString.Append("\n");

        SBString.Append("LevelLimit: ");
        SBString.Append(_LevelLimit);
        SBString.Append("\n");

        SBString.Append("RoomType: ");
        SBString.Append(_RoomType);
        SBString.Append("\n");

        return SBString.ToString();
    }
}
