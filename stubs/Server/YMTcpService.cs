// Stand-in for the game's servers (the login and lobby "MM" servers): the TCP side they share. One
// thread per client reads frames (YMPacketBase.TakeFrames) and hands each to the packet handler
// registered for its type; answers and pushes go back as the game's own packets (GetSendBuffer).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using YMPacket;

namespace YMStandIn
{
    /// <summary>
    /// One connected client.
    /// </summary>
    public class YMConnection
    {
        private TcpClient _Client;
        private NetworkStream _Stream;
        private object _SendLock = new object();

        /// <summary>
        /// What the service keeps for this client (the login id, the account).
        /// </summary>
        public YMAccount Account;
        public string LoginID;

        public YMConnection(TcpClient Client)
        {
            _Client = Client;
            _Stream = Client.GetStream();
        }

        public NetworkStream Stream
        {
            get { return _Stream; }
        }

        public void Send(YMPacketBase Packet)
        {
            byte[] Frame = Packet.GetSendBuffer();
            if (Frame == null)
            {
                Console.Error.WriteLine("[Server] packet too large: " + Packet.GetType().Name);
                return;
            }

            lock (_SendLock)
            {
                try
                {
                    _Stream.Write(Frame, 0, Frame.Length);
                }
                catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
                {
                    Close();
                }
            }
        }

        public void Close()
        {
            _Client.Close();
        }
    }

    /// <summary>
    /// A TCP server on 127.0.0.1 that dispatches the frames of each client by packet type.
    /// </summary>
    public abstract class YMTcpService
    {
        private TcpListener _Listener;
        private Thread _AcceptThread;
        private List<YMConnection> _Connections = new List<YMConnection>();
        private Dictionary<int, Action<YMConnection, byte[]>> _Handlers = new Dictionary<int, Action<YMConnection, byte[]>>();
        private volatile bool _IsRunning;

        protected YMServerHost _Host;

        protected YMTcpService(YMServerHost Host)
        {
            _Host = Host;
        }

        public int Port { get; private set; }

        /// <summary>
        /// Registers the handler of one request class; the frame is read into a new TRequest.
        /// </summary>
        protected void On<TRequest>(Action<YMConnection, TRequest> Handler) where TRequest : YMPacketBase, new()
        {
            _Handlers[new TRequest().GetPacketType()] = (Connection, Frame) =>
            {
                TRequest Request = new TRequest();
                if (Request.ReadPacket(Frame) == false)
                {
                    Console.Error.WriteLine("[Server] malformed " + typeof(TRequest).Name);
                    return;
                }
                Handler(Connection, Request);
            };
        }

        public void Start(int InPort)
        {
            _Listener = new TcpListener(IPAddress.Loopback, InPort);
            _Listener.Start();
            Port = ((IPEndPoint)_Listener.LocalEndpoint).Port;
            _IsRunning = true;
            _AcceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = GetType().Name };
            _AcceptThread.Start();
        }

        public void Stop()
        {
            _IsRunning = false;
            _Listener.Stop();
            lock (_Connections)
            {
                foreach (YMConnection Connection in _Connections)
                {
                    Connection.Close();
                }
                _Connections.Clear();
            }
        }

        private void AcceptLoop()
        {
            while (_IsRunning)
            {
                TcpClient Client;
                try
                {
                    Client = _Listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                Client.NoDelay = true;
                YMConnection Connection = new YMConnection(Client);
                lock (_Connections)
                {
                    _Connections.Add(Connection);
                }
                new Thread(() => ReceiveLoop(Connection)) { IsBackground = true, Name = GetType().Name + " client" }.Start();
            }
        }

        private void ReceiveLoop(YMConnection Connection)
        {
            byte[] Buffer = new byte[YMPacketDefine.MAX_PACKET_SIZE * 4];
            int Count = 0;
            try
            {
                while (true)
                {
                    int Read = Connection.Stream.Read(Buffer, Count, Buffer.Length - Count);
                    if (Read <= 0)
                    {
                        break;
                    }
                    Count += Read;

                    if (YMPacketBase.TakeFrames(Buffer, ref Count, (PacketType, Frame) => Dispatch(Connection, PacketType, Frame)) == false)
                    {
                        Console.Error.WriteLine("[Server] bad frame, closing the connection");
                        break;
                    }
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is SocketException)
            {
            }

            Connection.Close();
            lock (_Connections)
            {
                _Connections.Remove(Connection);
            }
            OnDisconnect(Connection);
        }

        private void Dispatch(YMConnection Connection, int PacketType, byte[] Frame)
        {
            Action<YMConnection, byte[]> Handler;
            if (_Handlers.TryGetValue(PacketType, out Handler) == false)
            {
                Console.Error.WriteLine("[Server] " + GetType().Name + " has no handler for " + NetClientDefine.GetTypeToString(PacketType) + " (" + PacketType + ")");
                return;
            }

            try
            {
                lock (_Host.Accounts)
                {
                    Handler(Connection, Frame);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Server] " + NetClientDefine.GetTypeToString(PacketType) + " failed: " + e);
            }
        }

        protected virtual void OnDisconnect(YMConnection Connection)
        {
        }
    }
}
