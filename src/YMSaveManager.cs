/*
 * Coordinates saving and loading of maps. Five save sections, keyed by type, are serialized into a
 * memory stream, written to a temporary file and hashed with MD5. SaveNetworkMap sends that hash
 * to the server with play stats and the pending item and counter changes. A successful
 * acknowledgment commits the returned user data and copies the temp file to a path built from the
 * user and map; any other result makes the item and counter managers restore their pending
 * changes. LoadMapData reads the sections back by type tag and checks the file size stored in the
 * header.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

using System;
using System.IO;
using System.Security.Cryptography; 

public class YMSaveManager : YMManager
{
    /********************************************************************/
    /* Member Variables                                                 */
    /********************************************************************/
    private Dictionary<YMSave.YMSaveType, YMSave.YMSaveFileBase> SaveEntity    = new Dictionary<YMSave.YMSaveType, YMSave.YMSaveFileBase>();

    /// <summary>
    /// When true, the whole buffer goes through YMSaveEncrypt on both save and load. This class
    /// initializes it to false and never changes it.
    /// </summary>
    private bool                                                 _IsFileEncrypt = false;

    /// <summary>
    /// Full documents-folder path of the temp file, set in Initialize, which must run before any
    /// save.
    /// </summary>
    private string                                               _SaveTempFilePath;
    private string                                               _SaveTempFileName = "SaveTemp.bytes";
    private string                                               _LastSaveFileName = "LastSave.bytes";

    /// <summary>
    /// Sequence number sent with each save. After a successful acknowledgment it becomes the
    /// server's returned index plus 1, so an acknowledged index of 7 makes the next request send 8.
    /// </summary>
    private int                                                  m_SaveIndex = 1;

    /// <summary>
    /// True from a sent request until its acknowledgment or timeout arrives.
    /// </summary>
    public bool IsSaving { get; private set; }
    /********************************************************************/
    /* Member Functions                                                 */
    /********************************************************************/
    public YMSaveManager()
    {
        instance = this;
        _IsUpdate = true;
    }

    // 인스턴스 받아오기
    private static YMSaveManager instance;
    public static YMSaveManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMSaveManager()");
        }

        return instance;
    }
     
    /// <summary>
    /// Registers the five sections that SaveMapData and LoadMapData work over. AddSaveEntity logs
    /// and ignores a second section of the same type.
    /// </summary>
    public override bool Initialize()
    {
        AddSaveEntity(new YMSave.YMSaveHader());
        AddSaveEntity(new YMSave.YMSaveMapInfo());
        AddSaveEntity(new YMSave.YMSaveMapData());
        AddSaveEntity(new YMSave.YMSaveMapCounter());
        AddSaveEntity(new YMSave.YMSaveSpwnObjectInfo());

        _SaveTempFilePath = YMGlobalFunc.GetInstance().PathForDocumentsFile(_SaveTempFileName);
        
        IsSaving = false;
        return true;
    }

    public override void Terminate()
    {
    }

    public void Reconnect()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.NETWORK, "YMSaveManager.ResendPacketCompletion");
    }

    public override void Tick(float fDeltaTime)
    {
    }

    /// <summary>
    /// Builds MapData_{USN}_{MapIndex} in the documents folder; USN 12 and map 3 give MapData_12_3.
    /// </summary>
    public string GetSaveFilePath(long USN, int MapIndex)
    {
        StringBuilder FileNameBuilder = new StringBuilder();

        FileNameBuilder.Append("MapData_");
        FileNameBuilder.Append(USN);
        FileNameBuilder.Append("_");
        FileNameBuilder.Append(MapIndex);

        string FilePath = YMGlobalFunc.GetInstance().PathForDocumentsFile(FileNameBuilder.ToString());
        return FilePath;
    }

    private void AddSaveEntity(YMSave.YMSaveFileBase SvaeFileBase)
    {
        if (SaveEntity.ContainsKey(SvaeFileBase.GetSaveType()))
        {
            Debug.LogError("Same Type Entity Error!!");
            return;
        }

        SaveEntity.Add(SvaeFileBase.GetSaveType(), SvaeFileBase);
    }

    public delegate void DelegateMethod(bool IsSuccess);
    /// <summary>
    /// Returns false without sending while disconnected; it first shows a waiting message and
    /// schedules a save and a message hide for later. It also returns false when the temp file
    /// cannot be written or hashed. A true result means a request is in flight and SaveAckEvent
    /// will be called from the acknowledgment. For maps IsSaveFile rejects, the hash stays empty
    /// and no file is written.
    /// </summary>
    public bool SaveNetworkMap(DelegateMethod SaveAckEvent = null)
    {
        if (!MonoSingleton<YMMMServer>.Instance.IsConnected())
        { 
            YMWaitingManager.GetInstance().VisibleWaitingMessageObject(true,YMDataManager.GetInstance().GetString(404, "서버 연결중", YMLanguageType.Language));
            YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.Save);
            YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
            return false;
        }

        string FileHash = string.Empty;
        if (!PreSaveMap(ref FileHash))
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "SaveMap Hash Error!!");
            return false;
        }

        YMPacket.YMMMPacketSaveMapReq MMPacketSaveMapReq = new YMPacket.YMMMPacketSaveMapReq();
        YMLocalPlayerObject LocalPlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
        int AddPlayTime = (int)LocalPlayerObject.GetPlayerInfo().AddPlayTime;

        MMPacketSaveMapReq.m_SaveIndex = m_SaveIndex;
        MMPacketSaveMapReq.m_AddPlayTime = AddPlayTime;
        MMPacketSaveMapReq.m_AddScore = LocalPlayerObject.GetPlayerInfo().AddScore;
        MMPacketSaveMapReq.m_HighDepth = (short)LocalPlayerObject.GetPlayerInfo().HighDepth;
        MMPacketSaveMapReq.m_CharacterSN = YMUserDataManager.GetInstance().UserInfo.SelectCharacterSN;
        MMPacketSaveMapReq.m_AddCharacterEXP = (int)LocalPlayerObject.GetPlayerInfo().AddCharacterExp;
        MMPacketSaveMapReq.m_FileHash = FileHash;
        MMPacketSaveMapReq.m_IsDie = LocalPlayerObject.IsDie();

        // These calls move pending items and counters into the request and into the managers'
        // saving copies. A later SaveSucceed or SaveFailed from the acknowledgment handler must
        // settle those copies.
        YMSaveItemManager.GetInstance().GetSaveNewMineral(MMPacketSaveMapReq);
        YMSaveItemManager.GetInstance().GetSaveUseItem(MMPacketSaveMapReq);
		YMUserCounterManager.GetInstance().GetSaveNewCounter(MMPacketSaveMapReq);
 
        YMPacket.YMMMPacketSaveMapAck MMPacketSaveMapAck = new YMPacket.YMMMPacketSaveMapAck();
        MonoSingleton<YMMMServer>.Instance.Send(MMPacketSaveMapReq, MMPacketSaveMapAck, SaveNetworkMapAck);

        YMWaitingManager.GetInstance().VisibleWaitingMessageObject(true,YMDataManager.GetInstance().GetString(403, "저장중..", YMLanguageType.Language));

        // Stored for SaveNetworkMapAck, which calls it once the result or timeout is known.
        _SaveAckEvent = SaveAckEvent;
        IsSaving = true;
        return true;
    }

    void LocalTestSave()
    {
        YMWaitingManager.GetInstance().VisibleWaitingMessageObject(true, YMDataManager.GetInstance().GetString(403, "저장중..", YMLanguageType.Language));

        YMWaitingManager.GetInstance().VisibleWaitingMessageObject(false, string.Empty);

        PostSaveMap();
    }

    private DelegateMethod _SaveAckEvent = null;
    /// <summary>
    /// On timeout the callback gets false, items and counters are restored for resending, and a
    /// retry save is scheduled. This path returns before the waiting message is hidden.
    /// </summary>
    private void SaveNetworkMapAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        IsSaving = false;
        // 시간 초과
        if (TimeOut)
        {
            if (_SaveAckEvent != null)
            {
                _SaveAckEvent(false);
            }

            YMSaveItemManager.GetInstance().SaveFailed();
            YMUserCounterManager.GetInstance().SaveFailedNewCounter();
            YMMMTimeOut.AddScheduleSave();
            return;
        }

        YMPacket.YMMMPacketSaveMapAck MMPacketSaveMapAck = PacketBase as YMPacket.YMMMPacketSaveMapAck;

        YMWaitingManager.GetInstance().VisibleWaitingMessageObject(false, string.Empty); 

        bool IsSuccess = false;
        // Both SUCCESS and SUCCESS_RELOAD_ITEMS commit; the second also schedules a reload of the
        // user's item list.
        if (MMPacketSaveMapAck.m_Result == YMPacket.YMMMPacketSaveMapAck.YMMMPacketResultType.SUCCESS || MMPacketSaveMapAck.m_Result == YMPacket.YMMMPacketSaveMapAck.YMMMPacketResultType.SUCCESS_RELOAD_ITEMS)
        {
            m_SaveIndex = MMPacketSaveMapAck.m_SaveIndex + 1;

            // 로컬 값 변경
            YMUserDataManager.GetInstance().UserInfo.Money = MMPacketSaveMapAck.m_Money;
            YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketSaveMapAck.m_Cash;

            // Pending item and counter copies are settled before the bag update and before
            // PostSaveMap copies the temp file into the map's save path.
            YMSaveItemManager.GetInstance().SaveSucceed();
			YMUserCounterManager.GetInstance().SaveSuccessNewCounter();
            YMBagManager.GetInstance().UpdateSavedItems(MMPacketSaveMapAck);

            // 로컬 파일에 저장
            PostSaveMap();

            // 로컬 유저정보에 저장
            YMUserDataManager.GetInstance().UserInfo.Score = MMPacketSaveMapAck.m_Score;
            YMUserDataManager.GetInstance().UserInfo.WeekScore = MMPacketSaveMapAck.m_WeekScore;
            YMUserDataManager.GetInstance().UserInfo.PlayTime = MMPacketSaveMapAck.m_PlayTime;
            YMUserDataManager.GetInstance().UserInfo.HighDepth = (short)MMPacketSaveMapAck.m_HighDepth;

            YMPacket.YMPacketCharacterInfo CharacterInfo = YMUserDataManager.GetInstance().GetCharacterInfo(MMPacketSaveMapAck.m_CharacterSN);
            if (CharacterInfo != null)
            {
                CharacterInfo.EXP = MMPacketSaveMapAck.m_CharacterEXP;

                if (YMUserDataManager.GetInstance().GetSelectCharacterSN() == CharacterInfo.CharacterSN)
                {
                    YMCharacterInfo Information = YMUserDataManager.GetInstance().GetCurrentCharacterInfo();
                    if (Information != null)
                    {
                        Information.m_CharacterExp = MMPacketSaveMapAck.m_CharacterEXP;
                    }
                }
            }

            YMLocalPlayerObject LocalPlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
            if (LocalPlayerObject != null)
            {
                LocalPlayerObject.ResetSaved();
            }

            if (MMPacketSaveMapAck.m_Result == YMPacket.YMMMPacketSaveMapAck.YMMMPacketResultType.SUCCESS_RELOAD_ITEMS)
            {
                YMMMTimeOut.AddScheduleUserItemList();
            }

            IsSuccess = true;
        }
        else
        {
            YMSaveItemManager.GetInstance().SaveFailed();
            YMUserCounterManager.GetInstance().SaveFailedNewCounter();
        }

        // The callback runs last, after the user data has been updated on success.
        if (_SaveAckEvent != null)
        {
            _SaveAckEvent(IsSuccess);
        }
    }

    /// <summary>
    /// Resets every section, reads the whole file into memory and walks it section by section: each
    /// type tag selects a registered section, which reads its fields and applies them to MapData at
    /// once. An unknown tag ends the walk, and counts as failure only after a header has set
    /// FileVesion above 1. Once the header is read, its size check against the stream length must
    /// pass. Truncated data makes the reader throw rather than return false.
    /// </summary>
    public bool LoadMapData(string Path, YMMapData MapData)
    {
        // 모든 데이터 리셋
        foreach(KeyValuePair<YMSave.YMSaveType, YMSave.YMSaveFileBase> ObjectEntity in SaveEntity)
        {
            ObjectEntity.Value.Reset();
        }

        // 파일 유효성 검사
        byte[] FileBuffer = File.ReadAllBytes(Path);

        // 파일 데이터 변환
        if (_IsFileEncrypt)
        {
            YMSave.YMSaveEncrypt.Encrypt(ref FileBuffer, FileBuffer.Length);
        }

        MemoryStream MS = new MemoryStream(FileBuffer);
        BinaryReader FileBinaryReader = new BinaryReader(MS);

        bool IsSuccess = true;
        // Starts at 1 so that an unknown tag met before any header ends the walk without failure.
        int FileVesion = 1; // 파일 버젼
        while(FileBinaryReader.BaseStream.Position != FileBinaryReader.BaseStream.Length)
        {
            YMSave.YMSaveType Type = YMSave.YMSaveFileBase.ReadType(FileBinaryReader);
            if (!SaveEntity.ContainsKey(Type))
            {
                if (FileVesion > 1)
                {
                    IsSuccess = false;
                }

                break;
            }

            YMSave.YMSaveFileBase SaveFile = SaveEntity[Type];
            SaveFile.Load(FileBinaryReader);
            SaveFile.LoadSetting(MapData);

            // 헤더는 버전체크와 사이즈 체크를 해야함
            if (Type == YMSave.YMSaveType.YMST_HADER)
            {
                YMSave.YMSaveHader SaveHader = (YMSave.YMSaveHader)SaveFile;
                FileVesion = SaveHader.FileVesion;

                if (!SaveHader.CheckFileSize(FileBinaryReader.BaseStream.Length))
                {
                    IsSuccess = false;
                    break;
                }
            }
        }

        FileBinaryReader.Close();
        MS.Close();

        return IsSuccess;
    }

    /// <summary>
    /// Returns true with FileHash unchanged for maps that IsSaveFile excludes. Otherwise it writes
    /// the temp file and hashes it, and fails if the hash is empty.
    /// </summary>
    public bool PreSaveMap(ref string FileHash)
    {
        if (!IsSaveFile())
        {
            return true;
        }

        if (!SaveMapData(_SaveTempFilePath))
        {
            return false;
        }

        // 파일의 해쉬를 구함
        FileHash = GetMD5HashFromFile(_SaveTempFilePath);

        if (FileHash.Length <= 0)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Replaces the map's save file with a copy of the temp file; IO errors are logged, not thrown.
    /// It skips excluded maps, as PreSaveMap does, so no stale temp file is copied for them.
    /// </summary>
    public void PostSaveMap()
    {
        if (!IsSaveFile())
        {
            return;
        }

        int CurrentMapIndex = YMMapManager.GetInstance().CurrentMapIndex;
        string CurrentMapFilePath = GetSaveFilePath(YMUserDataManager.GetInstance().USN, CurrentMapIndex);

        try
        {
            if (File.Exists(CurrentMapFilePath))
            {
                File.Delete(CurrentMapFilePath);
            }
            File.Copy(_SaveTempFilePath, CurrentMapFilePath);
        }
        catch (IOException IOExceptionUser)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "PostSaveMap Error " + IOExceptionUser);
        }
    }

    /// <summary>
    /// Boss, tutorial and infinity maps, and map indexes with no table entry, get no save file.
    /// </summary>
    bool IsSaveFile()
    {
        int CurrentMapIndex = YMMapManager.GetInstance().CurrentMapIndex;

        YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
        if (!MapTable.TableData.ContainsKey(CurrentMapIndex))
        {
            return false;
        }

        YMMapTable.MapTableData MapData = MapTable.TableData[CurrentMapIndex];
        if (MapData.IsBoss || MapData.IsTutorial || MapData.MapType == Shared.YMMapType.YMMT_INFINITY)
        {
            return false;
        }

        return true;
    }

    void SaveFailed()
    {
        int CurrentMapIndex = YMMapManager.GetInstance().CurrentMapIndex;
        string CurrentMapFilePath = GetSaveFilePath(YMUserDataManager.GetInstance().USN, CurrentMapIndex);

        try
        {
            if (File.Exists(CurrentMapFilePath))
            {
                File.Delete(CurrentMapFilePath);
            }
            File.Move(_SaveTempFilePath, CurrentMapFilePath);
            File.Copy(CurrentMapFilePath, _LastSaveFileName); // 마지막 저장한 데이터는 남겨둠
        }
        catch (IOException IOExceptionUser)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "PostSaveMap Error " + IOExceptionUser);
        }
    }
    /// <summary>
    /// A missing file is ignored; IO errors are logged, not thrown.
    /// </summary>
    public void DeleteMapData(string FilePath)
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.FILE, "Delete MapData: " + FilePath);
        try
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
        catch (IOException IOExceptionUser)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "File Delete Error: " + IOExceptionUser.Message);
        }
    }

    /// <summary>
    /// Returns the lowercase hex MD5 of the file, in the same form that is sent as m_FileHash.
    /// </summary>
    public string PreLoadMap(string FilePath)
    {
        // 파일의 해쉬를 구한다
        string hash = GetMD5HashFromFile(FilePath);

        return hash;
    }

    /// <summary>
    /// Every section is reset, then filled from game state and written in turn to a memory stream,
    /// after which the header writes the total length. FileMode.Create truncates any existing temp
    /// file. GetBuffer can return an array longer than the data, so only MS.Length bytes are
    /// written to the file.
    /// </summary>
    public bool SaveMapData(string Path)
    {
        BinaryWriter FileBinaryWriter = null;
        FileBinaryWriter = new BinaryWriter(File.Open(Path, FileMode.Create, FileAccess.Write));

        if (FileBinaryWriter == null)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.FILE, "FileBinaryWriter == NULL [SaveMapData]");
            return false;
        }

        MemoryStream MS = new MemoryStream();
        BinaryWriter MSBinaryWriter = new BinaryWriter(MS);

        //////////////////////////////////////////////////////////////////////////////////////////
        // Save
        foreach (KeyValuePair<YMSave.YMSaveType, YMSave.YMSaveFileBase> ObjectEntity in SaveEntity)
        {
            ObjectEntity.Value.Reset();
        }

        foreach (KeyValuePair<YMSave.YMSaveType, YMSave.YMSaveFileBase> ObjectEntity in SaveEntity)
        {
            ObjectEntity.Value.SaveSetting();
            ObjectEntity.Value.Save(MSBinaryWriter);
        }

        YMSave.YMSaveHader SaveHader = (YMSave.YMSaveHader)SaveEntity[YMSave.YMSaveType.YMST_HADER];
        if (SaveHader != null)
        {
            // Called after all sections are written, so the length passed covers all of them.
            SaveHader.SaveTotalFileSize(MSBinaryWriter, (int)MS.Length);
        }

        byte[] FileBuffer = MS.GetBuffer();
        if (_IsFileEncrypt)
        {
            YMSave.YMSaveEncrypt.Encrypt(ref FileBuffer, MS.Length);
        }

        FileBinaryWriter.Write(FileBuffer, 0, (int)MS.Length);

        MSBinaryWriter.Close();
        MS.Close();
        //////////////////////////////////////////////////////////////////////////////////////////

        FileBinaryWriter.Close();
        return true;
    }

    protected string GetMD5HashFromFile(string fileName)
    {
        MD5CryptoServiceProvider MD5Crypto = new MD5CryptoServiceProvider();
        if (MD5Crypto == null)
        {
            // MD5 객체 생성 실패
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Create MD5 Hash == NULL");
            return string.Empty;
        }

        using (FileStream file = File.OpenRead(fileName))
        {
            byte[] retVal = MD5Crypto.ComputeHash(file);

            // BitConverter yields byte pairs separated by dashes; removing them gives 32 lowercase
            // hex characters.
            return System.BitConverter.ToString(retVal).Replace("-", string.Empty).ToLower();
        }
    }
};
