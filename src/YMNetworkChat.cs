using UnityEngine;

using Shared;
using YMDebugDLL;

/// <summary>
/// Static handlers for the chat packets the MM server pushes. They go to the chat panel of the
/// current scene; a scene without one drops them.
/// </summary>
public class YMNetworkChat
{
    #region ## Chat part ##
    /// <summary>
    /// A chat line from any player, the sender included, added to the chat list.
    /// </summary>
    public static void ChatAck(YMPacket.YMMMPacketChatAck MMPacketChatAck)
    {
        YMUIChat UIChat = GetUIChat();
        if (UIChat == null)
        {
            return;
        }

        UIChat.AddMessage(MMPacketChatAck);
    }

    /// <summary>
    /// The player's chat is blocked until the packet's delete time; the list shows the seconds
    /// left.
    /// </summary>
    public static void ChatError(YMPacket.YMMMPacketChatError MMPacketChatError)
    {
        if (MMPacketChatError.m_Result != YMPacket.YMMMPacketChatError.YMMMPacketResultType.ERROR_CHAT_LIMIT)
        {
            YMDebug.Log(YMLogType.NETWORK, "ChatError Result: " + MMPacketChatError.m_Result);
            return;
        }

        YMUIChat UIChat = GetUIChat();
        if (UIChat == null)
        {
            return;
        }

        UIChat.AddChatLimit(MMPacketChatError.m_DeleteTime);
    }

    /// <summary>
    /// The server's answer to a master command typed in the chat, shown as a command message.
    /// </summary>
    public static void MasterCommandResult(YMPacket.YMMMPacketMasterCommandResult MMPacketMasterCommandResult)
    {
        if (MMPacketMasterCommandResult.m_Result != YMPacket.YMMMPacketMasterCommandResult.YMMMPacketResultType.SUCCESS)
        {
            YMDebug.Log(YMLogType.NETWORK, "MasterCommandResult Result: " + MMPacketMasterCommandResult.m_Result);
        }

        YMUIChat UIChat = GetUIChat();
        if (UIChat == null)
        {
            return;
        }

        UIChat.AddCommandMessage(MMPacketMasterCommandResult.m_Message);
    }

    private static YMUIChat GetUIChat()
    {
        return Object.FindObjectOfType(typeof(YMUIChat)) as YMUIChat;
    }
    #endregion
}
