/*
 * Counts user events by counter type and tracks the part of each count not yet saved to the
 * server. Initialize registers each type as either a single value (YMUserCounterDefault) or a
 * per-TypeID map (YMUserMultiItemCounter). Both store YMCounterInfo rows with a total TypeCount
 * and an unsent NewTypeCount. Each increase outside a tutorial marks a save as needed and queues
 * the changed row once. GetSaveNewCounter moves the queued rows into a save request and records
 * the amounts sent. SaveSuccessNewCounter subtracts those amounts, while SaveFailedNewCounter
 * queues the rows again. SetCounterList loads server totals and zeroes the unsent parts.
 */
using System;
using System.Collections.Generic;
using YMDebugDLL;
using YMPacketDLL;
using KakaoFriends;

/// <summary>
/// One counter row. The counts are YMEncryptVar&lt;int&gt; values, read with an int cast and
/// changed with int arithmetic.
/// </summary>
public class YMCounterInfo
{
    public Byte CounterType;        //YMCounterType
    public int  TypeID;             //타입ID
    public YMEncryptVar<int> TypeCount;     //현재 타입을 몇개 갯수에 해당되는지 체크 클라이언트/서버 동일 - 여러번 겹칠수 있슴
    public YMEncryptVar<int> NewTypeCount;     //초기화 안된 새로추가된 갯수 ( 서버 전송용)
}

/// <summary>
/// Every default here reports failure (false, -1 or null). Each subclass overrides only its own
/// overloads, so calling the wrong overload on a counter fails instead of counting.
/// </summary>
public class YMUserCounterBase
{
    public virtual YMPacket.YMCounterType GetCountType() { return YMPacket.YMCounterType.YMCT_NONE; }
    public virtual void ResetCount() { }

    //카운트를 얻어옴
    public virtual int GetCount() { return -1; }

    //1씩 증가시킴 - 실패시 false
    public virtual bool IncreaseCount() { return false; }

    //카운트 Count 만큼 증가
    public virtual bool IncreaseTargetCount(int Count) { return false; }

    //카운터정보를 얻어옴
    public virtual YMCounterInfo GetCounterInfo() { return null; }
    /// <summary>
    /// Returning false here makes SetCounterList log a warning.
    /// </summary>
    public virtual bool SetCounterInfo(YMPacket.YMPacketCounterInfo CounterInfo) { return false;  }

    public virtual bool IncreaseCount(int TypeID) { return false; }
    public virtual int GetCount(int TypeID) { return -1; }
    public virtual YMCounterInfo GetCounterInfo(int TypeID) { return null; }
    public virtual Dictionary<int, YMCounterInfo> GetCounterInfos() { return null; }

    
}

//기본 카운트
public class YMUserCounterDefault : YMUserCounterBase
{
    /// <summary>
    /// A single row whose TypeID stays 0.
    /// </summary>
    YMCounterInfo Counter = new YMCounterInfo();

    public YMUserCounterDefault(YMPacket.YMCounterType CounterType)
    {
        Counter.CounterType = (Byte)CounterType;
    }

    public override YMPacket.YMCounterType GetCountType()
    {
        return (YMPacket.YMCounterType)Counter.CounterType;
    }	

    public override int GetCount()
    {
        return (int)Counter.TypeCount;
    }

    /// <summary>
    /// Raises the total and the unsent amount together so the next save sends the increase.
    /// </summary>
    public override bool IncreaseCount()
    {
        Counter.TypeCount += 1;
        Counter.NewTypeCount += 1;
        return true;
    }
	/// <summary>
	/// Count is not checked, so a negative value lowers both fields.
	/// </summary>
	public override bool IncreaseTargetCount(int Count) 
	{
        Counter.TypeCount += Count;
        Counter.NewTypeCount += Count;
        return true;
	}
    /// <summary>
    /// Resets only the total. NewTypeCount is kept, so an unsent increase is still sent.
    /// </summary>
    public override void ResetCount()
    {
        Counter.TypeCount = 0;
    }
    public override YMCounterInfo GetCounterInfo()
    {
        return Counter;
    }
    /// <summary>
    /// The server total replaces the local one and the unsent amount becomes zero.
    /// </summary>
    public override bool SetCounterInfo(YMPacket.YMPacketCounterInfo CounterInfo)
    { 
        Counter.TypeCount = CounterInfo.TypeCount;
        Counter.NewTypeCount = 0;
        return true;
    }
}

////타입별 아이템 여러개 카운트
public class YMUserMultiItemCounter : YMUserCounterBase
{
    YMPacket.YMCounterType _CounterType;
    /// <summary>
    /// Keyed by TypeID. Entries appear on the first increase or the first server row for that ID.
    /// </summary>
    Dictionary<int, YMCounterInfo> _ItemCounter = new Dictionary<int, YMCounterInfo>();

    public YMUserMultiItemCounter(YMPacket.YMCounterType CounterType)
    {
        _CounterType = CounterType;
    }

    public override YMPacket.YMCounterType GetCountType()
    {
        return _CounterType;
    }

    /// <summary>
    /// -1 marks a TypeID never counted, which tells it apart from a stored 0.
    /// </summary>
    public override int GetCount(int TypeID)
    {
        //해당 타입 아이템 카운팅 갯수를 리턴
        if (_ItemCounter.ContainsKey(TypeID))
            return (int)_ItemCounter[TypeID].TypeCount;

        return -1;
    }

    public override bool IncreaseCount(int TypeID)
    {
        //해당 타입 아이템 카운팅 갯수 증가
        if (_ItemCounter.ContainsKey(TypeID))
        {
            _ItemCounter[TypeID].TypeCount += 1;
            _ItemCounter[TypeID].NewTypeCount += 1;
        }
        else
        {
            // The first increase for a TypeID starts both counts at 1.
            YMCounterInfo UserCounter = new YMCounterInfo();
            UserCounter.CounterType = (Byte)_CounterType;
            UserCounter.TypeID = TypeID;
            UserCounter.TypeCount = 1;
            UserCounter.NewTypeCount = 1;
            _ItemCounter.Add(TypeID, UserCounter);
        }

        return true;
    }

    public override void ResetCount()
    {
        // Drops every row, including unsent amounts. Rows already queued in the manager's lists
        // stay referenced there.
        _ItemCounter.Clear();
    }

    //해당 ItemID에 해당하는 CounterInfo
    public override YMCounterInfo GetCounterInfo(int TypeID)
    {
        if (_ItemCounter.ContainsKey(TypeID))
        {
            return _ItemCounter[TypeID];
        }
        return null;
    }

    /// <summary>
    /// Creates or overwrites the row for the server's TypeID, with nothing left unsent.
    /// </summary>
    public override bool SetCounterInfo(YMPacket.YMPacketCounterInfo CounterInfo)
    {
        if (_ItemCounter.ContainsKey(CounterInfo.TypeID))
        {
            _ItemCounter[CounterInfo.TypeID].TypeCount = CounterInfo.TypeCount;
            _ItemCounter[CounterInfo.TypeID].NewTypeCount = 0;
        }
        else
        {
            YMCounterInfo UserCounter = new YMCounterInfo();
            UserCounter.CounterType = (Byte)_CounterType;
            UserCounter.TypeID = CounterInfo.TypeID;
            UserCounter.TypeCount = CounterInfo.TypeCount;
            UserCounter.NewTypeCount = 0;
            _ItemCounter.Add(CounterInfo.TypeID, UserCounter);
        }

        return true;
    }
    
    public override Dictionary<int, YMCounterInfo> GetCounterInfos()
    {
        // Returns the live dictionary, so changes a caller makes alter the counter itself.
        return _ItemCounter;
    }
}

public class YMUserCounterManager : YMManager
{
    static YMUserCounterManager instance = null;

    public YMUserCounterManager()
    {
        instance = this;
    }

    public static YMUserCounterManager GetInstance()
    {
        if (instance == null)
            UnityEngine.Debug.LogError("New YMUserCounterManager()");

        return instance;
    }

    /// <summary>
    /// Set by every increase call, even for an unregistered type, because it is set before the type
    /// lookup.
    /// </summary>
    bool _IsNeedSave = false;

    Dictionary<YMPacket.YMCounterType, YMUserCounterBase> _CounterInfos = new Dictionary<YMPacket.YMCounterType, YMUserCounterBase>();
    /// <summary>
    /// Rows changed since the last request was built. Each row appears at most once.
    /// </summary>
    List<YMCounterInfo> _UpdateServerCounterInfos = new List<YMCounterInfo>();
    /// <summary>
    /// Rows in the request awaiting a result. _SaveServerCounterCounts holds, at the same index,
    /// the NewTypeCount sent for each.
    /// </summary>
    List<YMCounterInfo> _SaveServerCounterInfos = new List<YMCounterInfo>();
    List<int> _SaveServerCounterCounts = new List<int>();

    public bool IsNeedSave()
    {
        return _IsNeedSave;
    }

    /// <summary>
    /// Registers ten counter types. Dictionary.Add throws if a type is registered twice, and
    /// increases for types missing here are ignored.
    /// </summary>
    public override bool Initialize()
    {
        AddCounter(new YMUserMultiItemCounter(YMPacket.YMCounterType.YMCT_TILE_BG));
        AddCounter(new YMUserCounterDefault(YMPacket.YMCounterType.YMCT_DIE));
        AddCounter(new YMUserMultiItemCounter(YMPacket.YMCounterType.YMCT_USE_ITEM));
        AddCounter(new YMUserCounterDefault(YMPacket.YMCounterType.YMCT_BUY_ITEM));
        AddCounter(new YMUserCounterDefault(YMPacket.YMCounterType.YMCT_SELL_ITEM));
        AddCounter(new YMUserMultiItemCounter(YMPacket.YMCounterType.YMCT_MINERAL));
        AddCounter(new YMUserMultiItemCounter(YMPacket.YMCounterType.YMCT_MONSTER));
        AddCounter(new YMUserCounterDefault(YMPacket.YMCounterType.YMCT_BG_COIN));
        AddCounter(new YMUserMultiItemCounter(YMPacket.YMCounterType.YMCT_TILE_ITEM));
		AddCounter(new YMUserCounterDefault(YMPacket.YMCounterType.YMCT_BUY_CASH));


        return true;
    }

    public override void Terminate()
    {
    }

    public void SetCounterList(YMPacket.YMMMPacketUserCounterListAck MMPacketUserCounterListAck)
    {
        for (int i = 0; i < MMPacketUserCounterListAck.m_CounterInfos.Count; i++)
        {
            YMPacket.YMPacketCounterInfo CounterInfo = MMPacketUserCounterListAck.m_CounterInfos[i];
            // The packet carries the type as a byte, which is cast back to the enum.
            YMPacket.YMCounterType CounterType = (YMPacket.YMCounterType)CounterInfo.CounterType;

            // Server rows for types not registered here are skipped without a message.
            if (_CounterInfos.ContainsKey(CounterType) == true)
            {
                if (_CounterInfos[CounterType].SetCounterInfo(CounterInfo) == false)
                {
                    YMDebug.Log(YMLogType.YMLOG_WARNING, "SetCounterList Error!! CounterType: " + CounterType);
                }
            }
        }
    }

    void AddCounter(YMUserCounterBase Counter)
    {
        _CounterInfos.Add(Counter.GetCountType(), Counter);
    }

    // 1씩 증가시킴
    public void IncreaseCount(YMPacket.YMCounterType CountType)
    {
        // Tutorial play neither counts nor marks a save as needed.
        if (YMRoomManager.GetInstance().IsTutorial())
            return;

        _IsNeedSave = true;

        if (_CounterInfos.ContainsKey(CountType))
        {
            if (_CounterInfos[CountType].IncreaseCount() == false)
            {
                UnityEngine.Debug.LogError("카운트를 할수 없음. CounterType: " + CountType);
                return;
            }

            // Queued only after a successful increase.
            AddUpdateServerCounterInfo(_CounterInfos[CountType].GetCounterInfo());
        }
    }

    // Count 만큼 증가시킴
    public void IncreaseTargetCount(YMPacket.YMCounterType CountType, int Count)
    {
        if (YMRoomManager.GetInstance().IsTutorial())
            return;

        _IsNeedSave = true;

        if (_CounterInfos.ContainsKey(CountType))
        {
            if (_CounterInfos[CountType].IncreaseTargetCount(Count) == false)
            {
                UnityEngine.Debug.LogError("카운트를 할수 없음. CounterType: " + CountType);
                return;
            }

            AddUpdateServerCounterInfo(_CounterInfos[CountType].GetCounterInfo());
        }

    }

    public YMUserCounterBase GetCounter(YMPacket.YMCounterType CounterType)
    {
        if (_CounterInfos.ContainsKey(CounterType) == true)
            return _CounterInfos[CounterType];

        return null;
    }

    /// <summary>
    /// Per-TypeID overload. Used on a single-value counter, the base returns false and an error is
    /// logged.
    /// </summary>
    public void IncreaseCount(YMPacket.YMCounterType CountType, int TypeID)
    {
        if (YMRoomManager.GetInstance().IsTutorial())
            return;

        _IsNeedSave = true;

        if (_CounterInfos.ContainsKey(CountType))
        {
            if (_CounterInfos[CountType].IncreaseCount(TypeID) == false)
            {
                UnityEngine.Debug.LogError("카운트를 할수 없음. CounterType: " + CountType + " TypeID: " + TypeID);
                return;
            }

            AddUpdateServerCounterInfo(_CounterInfos[CountType].GetCounterInfo(TypeID));
        }
    }

    void AddUpdateServerCounterInfo(YMCounterInfo CounterInfo)
    {
        // The base GetCounterInfo returns null, which is ignored here.
        if (CounterInfo == null)
            return ;

        for (int i = 0, iEnd = _UpdateServerCounterInfos.Count; i < iEnd; i++)
        {
            // Compares by reference, so a row changed several times is sent once with its latest
            // NewTypeCount.
            if (_UpdateServerCounterInfos[i] == CounterInfo)
                return;
        }

        _UpdateServerCounterInfos.Add(CounterInfo);
    }

    /// <summary>
    /// Sends each row's unsent amount, not its total. Example: TypeCount 12 and NewTypeCount 3 send
    /// TypeCount 3, and 3 is recorded as sent. The request list is replaced. The save lists are
    /// appended to, so two builds before a result leave both batches pending.
    /// </summary>
    public void GetSaveNewCounter(YMPacket.YMMMPacketSaveMapReq MMPacketSaveMapReq)
    {
        //New만 갱신한다 (_NewTypeCount > 0)
        MMPacketSaveMapReq.m_CounterInfos = new List<YMPacket.YMPacketCounterInfo>();

        for (int i = 0, iEnd = _UpdateServerCounterInfos.Count; i < iEnd; i++)
        {
            YMPacket.YMPacketCounterInfo CounterInfo = new YMPacket.YMPacketCounterInfo();
            CounterInfo.CounterType = _UpdateServerCounterInfos[i].CounterType;
            CounterInfo.TypeID = _UpdateServerCounterInfos[i].TypeID;
            CounterInfo.TypeCount = _UpdateServerCounterInfos[i].NewTypeCount;
            MMPacketSaveMapReq.m_CounterInfos.Add(CounterInfo);

            _SaveServerCounterInfos.Add(_UpdateServerCounterInfos[i]);
            _SaveServerCounterCounts.Add((int)_UpdateServerCounterInfos[i].NewTypeCount);
        }

        _UpdateServerCounterInfos.Clear();
    }

    /// <summary>
    /// NewTypeCount is reduced only on success, by the amount that was sent; increases made after the
    /// request was built stay for the next save.
    /// </summary>
    public void SaveSuccessNewCounter()
    {
        // Stays true only if increases have been queued since the request was built.
        _IsNeedSave = _UpdateServerCounterInfos.Count > 0;

        for (int i = 0; i < _SaveServerCounterInfos.Count; i++)
        {
            // Example: 3 was sent and 2 more arrived meanwhile, so NewTypeCount 5 minus 3 leaves
            // 2. Those 2 are already queued for the next save.
            _SaveServerCounterInfos[i].NewTypeCount = (int)_SaveServerCounterInfos[i].NewTypeCount - _SaveServerCounterCounts[i];
        }

        _SaveServerCounterInfos.Clear();
        _SaveServerCounterCounts.Clear();
    }

    /// <summary>
    /// Nothing was subtracted, so each requeued row sends its full NewTypeCount, including the
    /// failed amount. The reference check keeps rows that are already queued from being added
    /// twice.
    /// </summary>
    public void SaveFailedNewCounter()
    {
        for (int i = 0, iEnd = _SaveServerCounterInfos.Count; i < iEnd; i++)
        {
            AddUpdateServerCounterInfo(_SaveServerCounterInfos[i]);
        }

        _SaveServerCounterInfos.Clear();
        _SaveServerCounterCounts.Clear();
    }
}
