/*
 * Keeps the client's link to the message server alive. Initialize wires in the packet handler,
 * Update sends a ping every ten minutes while connected, and quitting sends a terminate packet
 * first. YMPacketEventInfo pairs a packet with a callback.
 */
using System;
using UnityEngine;

using YMPacket;
using System.Net.Sockets;

public class YMMMServer : YMNetworkBase<YMMMServer>
{
    public bool IsConnectFailed = false;
    public bool IsLoginCompletion = false;
    private float _CheckSendPingTime = 0.0f;

    public YMMMServer()
    {
    }

    public YMMMNetworkHandler NetworkHandler { get; private set; }

    public void Initialize()
    {
        
        // Created first because base.Initialize receives it.
        NetworkHandler = new YMMMNetworkHandler();
        base.Initialize(NetworkHandler, "MMServer", string.Empty, 0);
    }

    protected override void OnApplicationQuit()
    {
        if (IsConnected())
        {
            // Sent only while connected, and before the base shutdown runs.
            YMPacketTerminateClient ClientTerminate = new YMPacketTerminateClient();      
            MonoSingleton<YMMMServer>.Instance.Send(ClientTerminate);
        }

        base.OnApplicationQuit();
    }


    public void ChangeServer(string IP, int Port)
    {
        _Host = IP;
        _Port = Port;
    }

    void Update()
    {
        if(IsConnected())
        {
            _CheckSendPingTime += Time.deltaTime;
            float TotalTime = 10.0f * 60.0f;
            if(_CheckSendPingTime >= TotalTime)
            {
                _CheckSendPingTime = 0.0f;
                YMMMPacketPing WSPing = new YMMMPacketPing();
                if (Send(WSPing) == false)
                {
                    // A failed ping sets the timer to 590 of 600 seconds, so the next attempt
                    // comes about ten seconds later instead of ten minutes.
                    _CheckSendPingTime = TotalTime - 10.0f;
                }
            }
        }
    }
}

public class YMPacketEventInfo
{
    public bool IsReceived;
    public YMPacketBase Packet;
    public Action<bool, YMPacketBase> CallBack;
}
