namespace YMDebugDLL
{
    /// <summary>
    /// Kind of a log line. Every name the game's files log under is listed, grouped by spelling.
    /// </summary>
    public enum YMLogType
    {
        // Plain names
        Ad,
        DEBUG,
        DebugLogError,
        ERROR,
        ERROR_LOG,
        ETC,
        Error,
        FILE,
        GameError,
        Hack,
        Item,
        LOG,
        LOG_ALL,
        LOG_UI,
        LOG_WARNING,
        NETWORK,
        TABLE,
        Track,
        WARNING,

        // YMDEBUG_ / YMDLT_
        YMDEBUG_LOG_DEFAULT,
        YMDEBUG_LOG_UI,
        YMDLT_ERROR,
        YMDLT_LOG,

        // YMLOGTYPE_ / YMLogType_ / YMLog_
        YMLOGTYPE_DEBUG,
        YMLOGTYPE_ERROR,
        YMLogType_Error,
        YMLogType_Test,
        YMLogType_Warning,
        YMLog_Debug,

        // YMLOG_
        YMLOG_BILLING,
        YMLOG_COMBAT,
        YMLOG_DEBUG,
        YMLOG_ERROR,
        YMLOG_LOG,
        YMLOG_PLUGINS,
        YMLOG_RELEASE,
        YMLOG_START,
        YMLOG_SYSTEM,
        YMLOG_USER,
        YMLOG_USER1,
        YMLOG_WARN,
        YMLOG_WARNING,
        YMLOG_WRITE,

        // YMLT_
        YMLT_ALL,
        YMLT_Alert,
        YMLT_CONNECT,
        YMLT_CQ_LOG,
        YMLT_CRITICAL,
        YMLT_DEBUG,
        YMLT_ERROR,
        YMLT_Error,
        YMLT_GAME,
        YMLT_LOG,
        YMLT_NOTICE,
        YMLT_RANKKING,
        YMLT_RELEASELOG,
        YMLT_TA_DEBUG,
        YMLT_TEST,
        YMLT_UI,
        YMLT_WARNING,

        // YM_LOG_
        YM_LOG_EXCEPTION,
        YM_LOG_WARNING,

        YMFatal,

        // Debug channels: written only once SetLogFlag switches them on (or in a debug session).
        YMKakaoDebug,
        YMKakaoMessageDebug,
        YMMMDebug,
        YMMMPacket,
        YMNetDebug,
    }
}
