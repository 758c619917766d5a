using System;
using System.IO;
using System.Text;

namespace YMDebugDLL
{
    /// <summary>
    /// The game's log: each line goes to the console (stderr) and, once Initialize has opened it,
    /// to the log file. Every type is written except the debug channels (YMNetDebug, YMMMDebug,
    /// YMMMPacket, YMKakaoDebug, YMKakaoMessageDebug), which stay off until SetLogFlag switches
    /// them on; a debug session (Initialize with IsDebug true) writes every type.
    /// Callable from any thread.
    /// </summary>
    public static class YMDebug
    {
        private static readonly object      _Lock           = new object();
        private static readonly bool[]      _LogFlags       = CreateDefaultFlags();
        private static StreamWriter         _LogWriter;
        private static bool                 _IsDebug;

        #region Public Methods
        /// <summary>
        /// Opens FilePath as the log file, appending to it when IsAppend is true (the file is named
        /// per day, so later sessions of the same day add to it). A file that cannot be opened
        /// leaves the log on the console only.
        /// </summary>
        public static void Initialize(string FilePath, bool IsAppend, bool IsDebug)
        {
            lock (_Lock)
            {
                _IsDebug = IsDebug;

                if (_LogWriter != null)
                {
                    _LogWriter.Dispose();
                    _LogWriter = null;
                }

                try
                {
                    _LogWriter = new StreamWriter(FilePath, IsAppend, Encoding.UTF8);
                    _LogWriter.AutoFlush = true;
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Console.Error.WriteLine("[YMDebug] Log file not opened: " + FilePath + " (" + e.Message + ")");
                }
            }
        }

        public static void SetLogFlag(YMLogType LogType, bool IsOn)
        {
            lock (_Lock)
            {
                _LogFlags[(int)LogType] = IsOn;
            }
        }

        public static void Log(YMLogType LogType, string Text)
        {
            lock (_Lock)
            {
                if (_IsDebug == false && _LogFlags[(int)LogType] == false)
                {
                    return;
                }

                string Line = "[" + DateTime.Now.ToString("HH:mm:ss.fff") + "][" + LogType + "] " + Text;

                Console.Error.WriteLine(Line);
                if (_LogWriter != null)
                {
                    _LogWriter.WriteLine(Line);
                }
            }
        }
        #endregion // Public Methods

        private static bool[] CreateDefaultFlags()
        {
            bool[] Flags = new bool[Enum.GetValues(typeof(YMLogType)).Length];
            for (int Index = 0; Index < Flags.Length; Index++)
            {
                Flags[Index] = true;
            }

            Flags[(int)YMLogType.YMNetDebug]            = false;
            Flags[(int)YMLogType.YMMMDebug]             = false;
            Flags[(int)YMLogType.YMMMPacket]            = false;
            Flags[(int)YMLogType.YMKakaoDebug]          = false;
            Flags[(int)YMLogType.YMKakaoMessageDebug]   = false;

            return Flags;
        }
    }
}
