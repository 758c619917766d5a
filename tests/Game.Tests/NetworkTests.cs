/*
 * These tests drive a YMNetworkBase subclass, and the MM server's request schedule, against a TCP
 * listener the test owns on a loopback port. The engine advances only through EngineLoop.RunFrame,
 * called by Pump with a chosen frame time. TestServer reads client frames with PeekFrame and
 * answers with packets built by GetSendBuffer, so both ends use the same framing. A frame time of
 * 0 lets no game time pass, so a wait can then end only through network traffic. Larger frame
 * times move the ack timeout and the schedule's retry delay forward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Shared;
using UnityEngine;
using Xunit;
using YMPacket;

/// <summary>
/// YMNetworkBase against a TCP listener of the test on a loopback port, and the MM request
/// schedule against the same kind of listener.
/// </summary>
public class NetworkTests
{
    public class TestNetwork : YMNetworkBase<TestNetwork>
    {
    }

    /// <summary>
    /// Records each call in Log, so a test can assert what reached OnNetworkMsg, OnDisconnection
    /// and NetEvent, and in what order.
    /// </summary>
    public class TestHandler : YMNetworkHandler
    {
        public List<string> Log = new List<string>();
        /// <summary>
        /// Until a test sets a real packet type, OnNetworkMsg answers YMR_NOT_PROCESSED for every
        /// type other than -1.
        /// </summary>
        public int HandledPacketType = -1;

        public override void OnDisconnection()
        {
            Log.Add("disconnect");
        }

        public override YMResult OnNetworkMsg(int InPacketType, byte[] InBuffer)
        {
            Log.Add("msg " + InPacketType);
            // YMR_SUCCEEDED marks the packet as handled. In the unsolicited-packet test, the
            // handled packet then never reaches NetEvent, while the one answered with
            // YMR_NOT_PROCESSED does.
            return InPacketType == HandledPacketType ? YMResult.YMR_SUCCEEDED : YMResult.YMR_NOT_PROCESSED;
        }
    }

    /// <summary>
    /// The server end: accepts one client, reads its frames without blocking, writes packets.
    /// </summary>
    private sealed class TestServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port; the constructor reads the actual port
        /// back from LocalEndpoint.
        /// </summary>
        private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
        private TcpClient _Client;
        /// <summary>
        /// Room for several frames that arrive between two TryRead calls.
        /// </summary>
        private readonly byte[] _Buffer = new byte[YMPacketDefine.MAX_PACKET_SIZE * 4];
        /// <summary>
        /// Number of received bytes at the front of _Buffer that no frame has consumed yet.
        /// </summary>
        private int _Count;

        public int Port { get; private set; }

        public TestServer()
        {
            _Listener.Start();
            Port = ((IPEndPoint)_Listener.LocalEndpoint).Port;
        }

        public bool Accept()
        {
            // Pending guards the call, so AcceptTcpClient never blocks the pump loop, and only the
            // first client is accepted.
            if (_Client == null && _Listener.Pending())
            {
                _Client = _Listener.AcceptTcpClient();
            }
            return _Client != null;
        }

        public bool TryRead(out int PacketType)
        {
            while (_Client.Available > 0)
            {
                // Math.Min keeps the read within the space left after the _Count bytes already
                // held.
                _Count += _Client.GetStream().Read(_Buffer, _Count, Math.Min(_Client.Available, _Buffer.Length - _Count));
            }

            int FrameSize;
            // Returns false while no whole frame starts at offset 0; the partial bytes stay for a
            // later call.
            if (YMPacketBase.PeekFrame(_Buffer, 0, _Count, out PacketType, out FrameSize) == false)
            {
                return false;
            }
            // Moves the bytes after the frame to the front. With _Count 30 and FrameSize 20, 10
            // bytes move to offset 0 and _Count becomes 10.
            Buffer.BlockCopy(_Buffer, FrameSize, _Buffer, 0, _Count - FrameSize);
            _Count -= FrameSize;
            return true;
        }

        public void Write(YMPacketBase Packet)
        {
            byte[] Frame = Packet.GetSendBuffer();
            _Client.GetStream().Write(Frame, 0, Frame.Length);
        }

        public void Drop()
        {
            // Closing the accepted socket is what the client side sees as a lost connection.
            _Client.Close();
        }

        public void Dispose()
        {
            if (_Client != null)
            {
                _Client.Close();
            }
            _Listener.Stop();
        }
    }

    /// <summary>
    /// Runs frames of DeltaTime until Done, for at most 5 seconds of real time.
    /// </summary>
    private static bool Pump(Func<bool> Done, float DeltaTime)
    {
        // Done is checked after each frame, and the 2 ms sleep gives socket I/O time between
        // frames. After 5 seconds of real time Pump returns false, which callers assert against.
        Stopwatch Watch = Stopwatch.StartNew();
        while (Watch.Elapsed < TimeSpan.FromSeconds(5))
        {
            EngineLoop.RunFrame(DeltaTime);
            if (Done())
            {
                return true;
            }
            Thread.Sleep(2);
        }
        return false;
    }

    private static int ReadRequest(TestServer Server, float DeltaTime)
    {
        int PacketType = 0;
        // The lambda writes TryRead's out value into the captured local, so the type of the frame
        // that ended the pump is returned. That frame is removed from the server buffer.
        Assert.True(Pump(() => Server.TryRead(out PacketType), DeltaTime));
        return PacketType;
    }

    private static TestNetwork Connect(TestServer Server, TestHandler Handler)
    {
        TestNetwork Network = TestNetwork.Instance;
        Network.Initialize(Handler, "Test", "127.0.0.1", Server.Port);
        Network.Connect();
        // The && means the server tries Accept only once the client reports a connection.
        Assert.True(Pump(() => Network.IsConnected() && Server.Accept(), 0f));
        return Network;
    }

    [Fact]
    public void SendWithAckGetsTheFilledAck()
    {
        // Clears engine state left over from an earlier test before anything is connected.
        EngineLoop.Reset();
        using TestServer Server = new TestServer();
        TestHandler Handler = new TestHandler();
        TestNetwork Network = Connect(Server, Handler);

        YMMMPacketSelectMap Req = new YMMMPacketSelectMap();
        Req.m_MapIndex = 100;
        YMMMPacketSelectMapResult Ack = new YMMMPacketSelectMapResult();
        bool IsCalled = false;
        bool IsTimeOut = true;
        YMPacketBase Received = null;
        // The Ack object handed to Send is the one the reply is read into and passed back to the
        // callback.
        Assert.True(Network.Send(Req, Ack, (bool TimeOut, YMPacketBase PacketBase) => { IsCalled = true; IsTimeOut = TimeOut; Received = PacketBase; }));

        Assert.Equal(Req.GetPacketType(), ReadRequest(Server, 0f));
        YMMMPacketSelectMapResult Reply = new YMMMPacketSelectMapResult();
        Reply.m_Result = YMMMPacketSelectMapResult.YMMMPacketResultType.SUCCESS;
        Reply.m_MapIndex = 100;
        Server.Write(Reply);

        Assert.True(Pump(() => IsCalled, 0f));
        Assert.False(IsTimeOut);
        Assert.Same(Ack, Received);
        Assert.Equal(100, Ack.m_MapIndex);
        Assert.Equal(YMMMPacketSelectMapResult.YMMMPacketResultType.SUCCESS, Ack.m_Result);
        // An awaited ack reaches only its callback.
        Assert.Empty(Handler.Log);
    }

    [Fact]
    public void NoAckWithinTheWaitGivesTimeOut()
    {
        EngineLoop.Reset();
        using TestServer Server = new TestServer();
        TestNetwork Network = Connect(Server, new TestHandler());

        bool IsCalled = false;
        bool IsTimeOut = false;
        Network.Send(new YMMMPacketStartGame(), new YMMMPacketStartGameResult(), (bool TimeOut, YMPacketBase PacketBase) => { IsCalled = true; IsTimeOut = TimeOut; });

        // After one 1-second frame the callback has still not run, so the wait is longer than one
        // second. Further 1-second frames end it with TimeOut true, and the connection stays up.
        EngineLoop.RunFrame(1.0f);
        Assert.False(IsCalled);
        Assert.True(Pump(() => IsCalled, 1.0f));
        Assert.True(IsTimeOut);
        Assert.True(Network.IsConnected());
    }

    [Fact]
    public void UnsolicitedPacketReachesOnNetworkMsgThenNetEvent()
    {
        EngineLoop.Reset();
        using TestServer Server = new TestServer();
        TestHandler Handler = new TestHandler();
        TestNetwork Network = Connect(Server, Handler);

        YMMMPacketChatError HandledPacket = new YMMMPacketChatError();
        Handler.HandledPacketType = HandledPacket.GetPacketType();
        YMMMPacketMasterCommandResult EventPacket = new YMMMPacketMasterCommandResult();
        EventPacket.m_Message = "done";
        string EventMessage = null;
        Handler.NetEvent += (int InPacketType, byte[] InBuffer) =>
        {
            Handler.Log.Add("event " + InPacketType);
            YMMMPacketMasterCommandResult Packet = new YMMMPacketMasterCommandResult();
            Assert.True(Packet.ReadPacket(InBuffer));
            EventMessage = Packet.m_Message;
            return YMResult.YMR_SUCCEEDED;
        };

        // Both frames are written back to back, so they can reach the client in a single read.
        Server.Write(HandledPacket);
        Server.Write(EventPacket);

        Assert.True(Pump(() => EventMessage != null, 0f));
        Assert.Equal("done", EventMessage);
        // The handled packet stops after OnNetworkMsg; the other one goes on to NetEvent after
        // OnNetworkMsg.
        Assert.Equal(new[] { "msg " + HandledPacket.GetPacketType(), "msg " + EventPacket.GetPacketType(), "event " + EventPacket.GetPacketType() }, Handler.Log);
    }

    [Fact]
    public void DroppedConnectionReachesOnDisconnection()
    {
        EngineLoop.Reset();
        using TestServer Server = new TestServer();
        TestHandler Handler = new TestHandler();
        TestNetwork Network = Connect(Server, Handler);

        bool IsCalled = false;
        bool IsTimeOut = false;
        Network.Send(new YMMMPacketStartGame(), new YMMMPacketStartGameResult(), (bool TimeOut, YMPacketBase PacketBase) => { IsCalled = true; IsTimeOut = TimeOut; });
        Server.Drop();

        // No frame time passes, so the waiting Send can only end through the loss.
        Assert.True(Pump(() => Handler.Log.Contains("disconnect") && IsCalled, 0f));
        // A Send ended by the lost connection reports TimeOut true, the same as one that ran out
        // of time.
        Assert.True(IsTimeOut);
        Assert.False(Network.IsConnected());
    }

    [Fact]
    public void ScheduleRunsItsStepsInOrderAndRetriesAFailedOne()
    {
        EngineLoop.Reset();
        ScriptableObject.CreateInstance<YMUserCounterManager>();
        using TestServer Server = new TestServer();
        YMMMServer MMServer = MonoSingleton<YMMMServer>.Instance;
        MMServer.Initialize();
        MMServer.ChangeServer("127.0.0.1", Server.Port);
        MMServer.Connect();
        Assert.True(Pump(() => MMServer.IsConnected() && Server.Accept(), 0f));
        // This listener never exchanges a login, so the flag is set by hand before any schedule
        // step is queued.
        MMServer.IsLoginCompletion = true;

        // Three steps are queued, and the same step kind appears twice. The server must see them
        // one at a time, in queue order.
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UnusedItem);
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UserCounterList);
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UnusedItem);
        int UnusedItemReq = new YMMMPacketUnusedItemReq().GetPacketType();
        int CounterListReq = new YMMMPacketUserCounterListReq().GetPacketType();

        // Frames of 0.25 seconds let the schedule's 3-second retry delay pass in about 12 frames.
        Assert.Equal(UnusedItemReq, ReadRequest(Server, 0.25f));
        YMMMPacketGoogleUnusedItemAck UnusedItemAck = new YMMMPacketGoogleUnusedItemAck();
        UnusedItemAck.m_Result = YMMMPacketGoogleUnusedItemAck.YMMMPacketResultType.SUCCESS;
        Server.Write(UnusedItemAck);

        Assert.Equal(CounterListReq, ReadRequest(Server, 0.25f));
        YMMMPacketUserCounterListAck CounterListAck = new YMMMPacketUserCounterListAck();
        // A NONE result counts as a failed step.
        CounterListAck.m_Result = YMMMPacketUserCounterListAck.YMMMPacketResultType.NONE;
        Server.Write(CounterListAck);
        // Game time at the failure, used below to check that the resend waited the full delay.
        float FailedTime = Time.time;

        // The failed step is sent again after its 3 second delay, and only then the next one.
        Assert.Equal(CounterListReq, ReadRequest(Server, 0.25f));
        Assert.True(Time.time - FailedTime >= 3.0f);
        CounterListAck.m_Result = YMMMPacketUserCounterListAck.YMMMPacketResultType.SUCCESS;
        Server.Write(CounterListAck);

        // The third step is sent only after the retried step has succeeded.
        Assert.Equal(UnusedItemReq, ReadRequest(Server, 0.25f));
    }
}
