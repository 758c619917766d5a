/*
 * Prepares the file-based debug log when the manager is constructed and keeps display toggles for
 * other code to read and set. The constructor names the log file after the current date as
 * "[yyyy_MM_dd] Log.txt" in the documents folder. It then initializes YMDebug with that path and
 * turns on three log types.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using YMPacket;
using YMDebugDLL;

public class YMLogManager : YMManager
{
    bool _IsDebug = false;

    bool _ShowDebugLog = false;
    bool _ShowTileLog = false;

    string _StateLog;

    static YMLogManager instance;

    #region Constructor
    public YMLogManager()
    {
        instance = this;

        // Path 객체 생성
        string today = System.DateTime.Now.ToString("yyyy_MM_dd");
        StringBuilder FileName = new StringBuilder();
        FileName.Append("[");
        FileName.Append(today);
        FileName.Append("] ");
        FileName.Append("Log.txt");
        
        string Path = YMGlobalFunc.GetInstance().PathForDocumentsFile(FileName.ToString());

        // _IsDebug is still false at this point, since nothing earlier in the constructor changes
        // it.
        YMDebugDLL.YMDebug.Initialize(Path, true, _IsDebug);
        YMDebugDLL.YMDebug.SetLogFlag(YMDebugDLL.YMLogType.YMNetDebug, true);
        YMDebugDLL.YMDebug.SetLogFlag(YMDebugDLL.YMLogType.YMMMDebug, true);
        YMDebugDLL.YMDebug.SetLogFlag(YMDebugDLL.YMLogType.YMMMPacket, true);
    }
    #endregion Constructor


    #region Public Methods
    /// <summary>
    /// Returns null after logging an error if no YMLogManager has been constructed.
    /// </summary>
    public static YMLogManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMLogManager() Error!!");
        }
        return instance;
    }


        /// <summary> 상태 로그 수정 </summary>
    public void SetStateLog(string StateLog)
    {
        _StateLog = StateLog;
    }
    
    public override void OnGUI()
    {
        if (_ShowDebugLog == false)
            return;
    }

    public bool GetShowDebugLog(){ return _ShowDebugLog;}
    public void SetShowDebugLog(bool Value){ _ShowDebugLog = Value;}

    public bool GetShowTileLog() { return _ShowTileLog; }
    public void SetShowTileLog(bool Value) { _ShowTileLog = Value; }
    #endregion // Public Methods
}
