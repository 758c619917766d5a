// Stand-in for the game's login server: login by device id, account creation with a nickname the
// word filter accepts (answered, then the login ack the client waits for is pushed), cancelling an
// account's deletion (then the login ack is pushed too), the server list (one lobby server: this
// machine and the MM port) and the server selection (key and token for the lobby server). A
// maintenance notice or a lobby level limit set on the host is answered as the login server would.
using System;
using System.Collections.Generic;
using YMPacket;

namespace YMStandIn
{
    public class YMLoginService : YMTcpService
    {
        private const int ServerIndex = 0;

        public YMLoginService(YMServerHost Host) : base(Host)
        {
            On<YMLSPacketLoginReq>(LoginReq);
            On<YMLSPacketCreateAccountReq>(CreateAccountReq);
            On<YMLSPacketCancelDeleteAccountReq>(CancelDeleteAccountReq);
            On<YMLSPacketServerListReq>(ServerListReq);
            On<YMLSPacketSelectServerReq>(SelectServerReq);
        }

        private void LoginReq(YMConnection Connection, YMLSPacketLoginReq Req)
        {
            Connection.LoginID = Req.m_ID;
            YMAccount Account = _Host.Accounts.Find(Req.m_ID);
            if (Account != null)
            {
                Account.ApkHash = Req.m_ApkHash;
            }

            YMLSPacketLoginAck Ack = new YMLSPacketLoginAck();
            if (_Host.MaintenanceMessage != null)
            {
                Ack.m_Result = YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_MAINTAINANCE;
                Ack.m_Message = _Host.MaintenanceMessage;
            }
            else if (Account == null)
            {
                Ack.m_Result = YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_NONE_USER_ACCOUNT;
            }
            else if (Account.IsDeleting)
            {
                Ack.m_Result = YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_USER_DELETING;
                Connection.Account = Account;
            }
            else
            {
                Ack.m_Result = YMLSPacketLoginAck.YMLSPacketLoginResultType.NONE;
                Ack.m_USN = Account.USN;
                Connection.Account = Account;
            }
            Connection.Send(Ack);
        }

        private void CreateAccountReq(YMConnection Connection, YMLSPacketCreateAccountReq Req)
        {
            YMLSPacketCreateAccountAck Ack = new YMLSPacketCreateAccountAck();
            string NickName = Req.m_NickName ?? string.Empty;
            if (string.IsNullOrEmpty(Connection.LoginID) || _Host.Accounts.Find(Connection.LoginID) != null)
            {
                Ack.m_Result = YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_ID;
            }
            else if (NickName.Length == 0 || _Host.Tables.WordFiltering.IsFilteringWorld(NickName))
            {
                Ack.m_Result = YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_NICK_NAME;
            }
            else if (_Host.Accounts.IsNickNameUsed(NickName))
            {
                Ack.m_Result = YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_SAME_NICK_NAME;
            }
            else
            {
                Connection.Account = _Host.Accounts.Create(Connection.LoginID, NickName, _Host.Tables);
                Ack.m_Result = YMLSPacketCreateAccountAck.YMLSPacketResultType.NONE;
            }
            Connection.Send(Ack);

            if (Ack.m_Result == YMLSPacketCreateAccountAck.YMLSPacketResultType.NONE)
            {
                YMLSPacketLoginAck LoginAck = new YMLSPacketLoginAck();
                LoginAck.m_Result = YMLSPacketLoginAck.YMLSPacketLoginResultType.NONE;
                LoginAck.m_USN = Connection.Account.USN;
                Connection.Send(LoginAck);
            }
        }

        private void CancelDeleteAccountReq(YMConnection Connection, YMLSPacketCancelDeleteAccountReq Req)
        {
            if (Connection.Account == null || Connection.Account.IsDeleting == false)
            {
                return;
            }

            // Restored: the login ack the client waits for follows, as after a new account.
            Connection.Account.IsDeleting = false;
            YMLSPacketLoginAck LoginAck = new YMLSPacketLoginAck();
            LoginAck.m_Result = YMLSPacketLoginAck.YMLSPacketLoginResultType.NONE;
            LoginAck.m_USN = Connection.Account.USN;
            Connection.Send(LoginAck);
        }

        private void ServerListReq(YMConnection Connection, YMLSPacketServerListReq Req)
        {
            YMPacketServerListInfo Info = new YMPacketServerListInfo();
            Info.m_ServerIndex = ServerIndex;
            Info.m_ServerName = "Local";
            Info.m_ServerDesc = "127.0.0.1";
            Info.m_IP = "127.0.0.1";
            Info.m_Port = _Host.MMPort;
            Info.m_MinLevelLimit = _Host.MinLevelLimit;

            YMLSPacketServerListAck Ack = new YMLSPacketServerListAck();
            Ack.m_Result = Connection.Account == null ? YMLSPacketServerListAck.YMLSPacketResultType.NONE : YMLSPacketServerListAck.YMLSPacketResultType.SUCCESS;
            Ack.m_PacketServerListInfos = new List<YMPacketServerListInfo> { Info };
            Connection.Send(Ack);
        }

        private void SelectServerReq(YMConnection Connection, YMLSPacketSelectServerReq Req)
        {
            YMLSPacketSelectServerAck Ack = new YMLSPacketSelectServerAck();
            Ack.m_SelectServerIndex = Req.m_SelectServerIndex;
            if (Connection.Account == null || Req.m_SelectServerIndex != ServerIndex)
            {
                Ack.m_Result = YMLSPacketSelectServerAck.YMLSPacketResultType.ERROR_INVALED_SERVER;
            }
            else if (Connection.Account.Level < _Host.MinLevelLimit)
            {
                Ack.m_Result = YMLSPacketSelectServerAck.YMLSPacketResultType.ERROR_MIN_LEVEL_LIMIT;
            }
            else
            {
                Ack.m_Result = YMLSPacketSelectServerAck.YMLSPacketResultType.SUCCESS;
                Ack.m_PublicKey = Guid.NewGuid().ToByteArray();
                Ack.m_PublicKeySize = (short)Ack.m_PublicKey.Length;
                Ack.m_Tocken = Guid.NewGuid().ToString("N");
                Connection.Account.Token = Ack.m_Tocken;
            }
            Connection.Send(Ack);
        }
    }
}
