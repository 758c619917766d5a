using UnityEngine;
using Xunit;
using YMPacket;
using YMStandIn;

/// <summary>
/// The game booted as the Player boots it, against the stand-in servers started in this process on
/// free loopback ports, driven through its UI as a user would.
/// </summary>
public class ServerLoginTests
{
    [Fact]
    public void NewDeviceCreatesAccountAndAfterTheTutorialReachesTheTown()
    {
        using (GameSession Session = new GameSession())
        {
            // A new device makes an account; a new account starts in the tutorial map.
            Session.Boot(null);
            string DeviceID = SystemInfo.deviceUniqueIdentifier;
            Session.Login();
            Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUICreateAccountPopup>() != null, 20f), "no account popup");
            ViewFile.TypeText("NickNameInput", GameSession.NickName);
            ViewFile.Call("YMUICreateAccountPopup.OKClick");
            Session.WaitInGame(5000);
            AssertAccountLoaded();

            // The tutorial ends by telling the server; the next login of the device goes to the town.
            MonoSingleton<YMMMServer>.Instance.Send(new YMMMPacketClearTutorial());
            Assert.True(GameBoot.RunUntil(() => IsTutorialCleared(Session.Host, DeviceID), 10f), "the server did not mark the tutorial cleared");
            Session.Boot(DeviceID);
            Session.Login();
            Session.WaitInGame(100);
            AssertAccountLoaded();
        }
    }

    /// <summary>
    /// The account's money, cash, nickname and stamina item are in the game's managers.
    /// </summary>
    static void AssertAccountLoaded()
    {
        Assert.Equal(GameSession.NickName, YMUserDataManager.GetInstance().UserInfo.NickName);
        Assert.Equal(YMAccount.StartMoney, (int)YMUserDataManager.GetInstance().UserInfo.Money);
        Assert.Equal(YMAccount.StartCash, (int)YMUserDataManager.GetInstance().UserInfo.Cash);
        YMBagItemObject Stamina = YMBagManager.GetInstance().GetSameItem(YMAccount.StaminaItemID);
        Assert.NotNull(Stamina);
        Assert.Equal(YMAccount.StartStamina, (int)Stamina.ItemCount);
    }

    static bool IsTutorialCleared(YMServerHost Host, string DeviceID)
    {
        lock (Host.Accounts)
        {
            YMAccount Account = Host.Accounts.Find(DeviceID);
            return Account != null && Account.IsClearTutorial;
        }
    }
}
