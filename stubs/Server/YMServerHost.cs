// Stand-in for the game's servers: the login server, the lobby (MM) server and the patch web server
// together, on 127.0.0.1. Start(...) runs them in this process (the program, or a test); port 0 takes
// a free port, and the bound ports are read back from LoginPort, MMPort and HttpPort.

namespace YMStandIn
{
    public class YMServerHost
    {
        public YMServerTables Tables { get; private set; }
        public YMAccountStore Accounts { get; private set; }

        private YMLoginService _Login;
        private YMMMService _MM;
        private YMPatchService _Patch;

        /// <summary>
        /// While set, the login server answers every login with this maintenance notice.
        /// </summary>
        public string MaintenanceMessage;

        /// <summary>
        /// The lowest level the lobby server lets in (0: any); a lower account's server selection is
        /// refused.
        /// </summary>
        public short MinLevelLimit;

        /// <summary>
        /// While set (not NONE), the lobby server refuses every map save with this result and keeps
        /// the account as it was.
        /// </summary>
        public YMPacket.YMMMPacketSaveMapAck.YMMMPacketResultType SaveMapError;

        public int LoginPort { get { return _Login.Port; } }
        public int MMPort { get { return _MM.Port; } }
        public int HttpPort { get { return _Patch.Port; } }

        public void Start(int InLoginPort, int InMMPort, int InHttpPort)
        {
            Tables = new YMServerTables();
            Tables.Load();
            Accounts = new YMAccountStore();

            _MM = new YMMMService(this);
            _MM.Start(InMMPort);
            _Login = new YMLoginService(this);
            _Login.Start(InLoginPort);
            _Patch = new YMPatchService(this);
            _Patch.Start(InHttpPort);
        }

        /// <summary>
        /// Stops what Start started, also after a Start that failed part way.
        /// </summary>
        public void Stop()
        {
            _Patch?.Stop();
            _Login?.Stop();
            _MM?.Stop();
        }
    }
}
