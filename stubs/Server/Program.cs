// Stand-in for the game's servers: the program. Starts the login, lobby (MM) and patch web servers on
// 127.0.0.1 with the ports of its arguments (--login <port> --mm <port> --http <port>; 0 or absent
// takes a free port), prints the bound ports, and runs until it is interrupted or terminated.
// YM_MAINTENANCE=<text> answers every login with that maintenance notice; YM_MIN_LEVEL=<level> refuses
// the server selection of a lower account; YM_SAVE_ERROR=<result> (e.g. ERROR_DB) refuses every map save.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace YMStandIn
{
    public static class Program
    {
        public static int Main(string[] Args)
        {
            int LoginPort = 0;
            int MMPort = 0;
            int HttpPort = 0;
            for (int i = 0; i + 1 < Args.Length; i += 2)
            {
                int Port;
                if (int.TryParse(Args[i + 1], out Port) == false)
                {
                    Console.Error.WriteLine("usage: Server [--login <port>] [--mm <port>] [--http <port>]");
                    return 2;
                }
                switch (Args[i])
                {
                    case "--login": LoginPort = Port; break;
                    case "--mm": MMPort = Port; break;
                    case "--http": HttpPort = Port; break;
                    default:
                        Console.Error.WriteLine("usage: Server [--login <port>] [--mm <port>] [--http <port>]");
                        return 2;
                }
            }

            // The Assets folder as the Player finds it (Application.dataPath reads YM_ASSETS).
            Environment.SetEnvironmentVariable("YM_ASSETS", UnityEngine.ViewFile.FindAssets());

            YMServerHost Host = new YMServerHost();
            Host.Start(LoginPort, MMPort, HttpPort);
            Host.MaintenanceMessage = Environment.GetEnvironmentVariable("YM_MAINTENANCE");
            short.TryParse(Environment.GetEnvironmentVariable("YM_MIN_LEVEL"), out Host.MinLevelLimit);
            Enum.TryParse(Environment.GetEnvironmentVariable("YM_SAVE_ERROR"), out Host.SaveMapError);
            Console.WriteLine("login " + Host.LoginPort);
            Console.WriteLine("mm " + Host.MMPort);
            Console.WriteLine("http " + Host.HttpPort);
            Console.Out.Flush();

            ManualResetEventSlim Stopped = new ManualResetEventSlim();
            Action<PosixSignalContext> OnSignal = Context =>
            {
                Context.Cancel = true;
                Stopped.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, OnSignal))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, OnSignal))
            {
                Stopped.Wait();
            }

            Host.Stop();
            return 0;
        }
    }
}
