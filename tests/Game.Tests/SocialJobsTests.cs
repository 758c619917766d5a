using System;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using YMPacket;
using YMStandIn;
using Object = UnityEngine.Object;

/// <summary>
/// Mail, quests, achievements, nickname, ranking, chat, blocking, options and account deletion, used
/// as the Player uses them: a tutorial-cleared account logs in to the town, closes the tips and
/// presses the buttons of the popups; the results are read from the popups' labels, the game's
/// managers and the account on the stand-in server. Tiles broken in a map are counted by the game's
/// counter manager (as YMTile does) and reach the server with the menu's save.
/// </summary>
public class SocialJobsTests
{
    const int RandomBox = 3001;

    [Fact]
    public void MailListTakeAndDelete()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, 1, 0);

            // The list of the data load: the welcome mail; taking it puts its stamina in the bag.
            YMUIMailPopup Popup = OpenFromMenu<YMUIMailPopup>("MenuMailClick");
            YMUIMailItemObject[] Rows = Popup.gameObject.GetComponentsInChildren<YMUIMailItemObject>();
            Assert.Single(Rows);
            Assert.StartsWith("Stamina (" + YMAccount.WelcomeMailStamina + ")", Rows[0].MailDescTextLabel.text);
            Rows[0].GetItemClick();
            Assert.True(GameBoot.RunUntil(() => YMMailManager.GetInstance().GetMails().Count == 0, 5f), "the taken mail stayed");
            Assert.Equal(YMAccount.StartStamina + YMAccount.WelcomeMailStamina, (int)YMBagManager.GetInstance().GetSameItem(YMAccount.StaminaItemID).ItemCount);
            Assert.Equal(0, OnServer(Session, () => Account.Mails.Count));
            Close(Popup);

            // An achievement done (100 tiles, saved) is rewarded by a mail the server pushes.
            BreakTiles(100);
            SaveFromMenu();
            Assert.True(GameBoot.RunUntil(() => YMMailManager.GetInstance().GetMails().Count == 1, 5f), "no mail was pushed");
            Popup = OpenFromMenu<YMUIMailPopup>("MenuMailClick");
            Rows = Popup.gameObject.GetComponentsInChildren<YMUIMailItemObject>();
            Assert.Single(Rows);
            Assert.StartsWith("Random Box (1)", Rows[0].MailDescTextLabel.text);

            // A mail marked for deletion goes when the popup closes; the server's answer removes it.
            Rows[0].DeleteClick();
            Assert.False(Rows[0].UIButtonObject.Button.isEnabled);
            Assert.Equal(1, OnServer(Session, () => Account.Mails.Count));
            Close(Popup);
            Assert.True(GameBoot.RunUntil(() => YMMailManager.GetInstance().GetMails().Count == 0, 5f), "the deleted mail stayed");
            Assert.Equal(0, OnServer(Session, () => Account.Mails.Count));
            Assert.Null(YMBagManager.GetInstance().GetSameItem(RandomBox));
        }
    }

    [Fact]
    public void QuestsListUpdateAndReward()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, 1, 0);

            // The list from QuestTable: the normal and the daily quest, nothing done.
            YMUIQuestPopup Popup = OpenFromMenu<YMUIQuestPopup>("MenuMissionClick");
            YMUIQuestItemObject Tiles = QuestRow(Popup.QuestParentObject);
            Assert.Equal("[Lv. 1] Break tiles (0 / 10)", Tiles.NameTextLabel.text);
            Assert.Equal("[Lv. 1] Defeat monsters (0 / 3)", QuestRow(Popup.DailyQuestParentObject).NameTextLabel.text);
            Assert.False(Tiles.UIButtonObject.Button.isEnabled);
            Close(Popup);

            // Ten tiles saved: the server's push completes the quest, its reward can be taken.
            BreakTiles(10);
            SaveFromMenu();
            Popup = OpenFromMenu<YMUIQuestPopup>("MenuMissionClick");
            Tiles = QuestRow(Popup.QuestParentObject);
            Assert.True(GameBoot.RunUntil(() => Tiles.NameTextLabel.text == "[Lv. 1] Break tiles (10 / 10)" && Tiles.UIButtonObject.Button.isEnabled, 5f), "the quest update was not shown");
            Tiles.GetItemClick();
            Assert.True(GameBoot.RunUntil(() => Tiles.NameTextLabel.text == "[Lv. 2] Break tiles (0 / 10)", 5f), "the chain's next quest was not listed");
            Assert.Equal(YMAccount.StartMoney + 100, (int)YMUserDataManager.GetInstance().UserInfo.Money);
            Assert.Equal(10, (int)YMUserDataManager.GetInstance().UserInfo.EXP);
            Assert.Equal(2, (int)YMUserDataManager.GetInstance().UserInfo.Level);
            Assert.Equal(YMAccount.StartMoney + 100, OnServer(Session, () => Account.Money));
            Assert.True(OnServer(Session, () => Account.Quests[1].IsReceivedItem));
            Close(Popup);

            // Each next quest of the chain, ten tiles more, gives the exp of the next level, up to 8;
            // there the chain ends.
            for (int Level = 3; Level <= 8; ++Level)
            {
                BreakTiles(10);
                Popup = OpenFromMenu<YMUIQuestPopup>("MenuMissionClick");
                Tiles = QuestRow(Popup.QuestParentObject);
                Assert.True(GameBoot.RunUntil(() => Tiles.UIButtonObject.Button.isEnabled, 5f), "quest of level " + (Level - 1) + " was not completed");
                Tiles.GetItemClick();
                Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.Level == Level, 5f), "no level " + Level);
                Close(Popup);
            }
            Assert.Null(QuestRow(OpenFromMenu<YMUIQuestPopup>("MenuMissionClick").QuestParentObject));
            Assert.Equal(8, OnServer(Session, () => (int)Account.Level));

            // Exp past the last row of the level table is the top level, and that player enters the
            // town too.
            StartInTown(Session, 10, 10000);
            Assert.NotNull(YMObjectManager.GetInstance().GetLocalPlayer());
        }
    }

    [Fact]
    public void AchievementBecomesTheTitleAndIsCleared()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, 1, 0);
            BreakTiles(100);
            SaveFromMenu();
            Assert.True(GameBoot.RunUntil(() => YMQuestManager.GetInstance().GetCompletedQuests().ContainsKey(3), 5f), "the achievement was not completed");
            ViewFile.Call("YMUIMenu.MenuCloseClick");

            ViewFile.Call("YMUIGameScene.UserInfoClick");
            YMUIUserInfoPopup UserInfo = WaitFor<YMUIUserInfoPopup>();
            Assert.Equal("-", UserInfo.AchievementLabel.text);

            // The done achievement is listed as complete; picked and closed, it is the title.
            ViewFile.Call("YMUIUserInfoPopup.ChangeTitle");
            YMUIAchivementObject[] Rows = WaitFor<YMUIAchivementsPopup>().gameObject.GetComponentsInChildren<YMUIAchivementObject>();
            Assert.Equal(2, Rows.Length);
            Assert.Equal("[Lv. 1] Break 100 tiles (100 / 100)", Rows[1].DescLabel.text);
            Rows[1].ChangeChangeAppellationClick();
            ViewFile.Call("YMUIAchivementsPopup.CloseClick");
            Assert.True(GameBoot.RunUntil(() => UserInfo.AchievementLabel.text == "[FFFF00]Miner[-]", 5f), "the title was not shown");
            Assert.Equal(1, OnServer(Session, () => Account.SelectAchivementID));

            // Opened and closed with no row picked, the title stays.
            ViewFile.Call("YMUIUserInfoPopup.ChangeTitle");
            WaitFor<YMUIAchivementsPopup>();
            ViewFile.Call("YMUIAchivementsPopup.CloseClick");
            Assert.False(GameBoot.RunUntil(() => UserInfo.AchievementLabel.text == "-", 3f), "closing the list cleared the title");
            Assert.Equal(1, OnServer(Session, () => Account.SelectAchivementID));

            // The "not used" row clears it.
            ViewFile.Call("YMUIUserInfoPopup.ChangeTitle");
            WaitFor<YMUIAchivementsPopup>().gameObject.GetComponentsInChildren<YMUIAchivementObject>()[0].ChangeChangeAppellationClick();
            ViewFile.Call("YMUIAchivementsPopup.CloseClick");
            Assert.True(GameBoot.RunUntil(() => UserInfo.AchievementLabel.text == "-", 5f), "the title was not cleared");
            Assert.Equal(0, OnServer(Session, () => Account.SelectAchivementID));
        }
    }

    [Fact]
    public void NicknameChangeRefusesAsAccountCreationAndCharges()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, 1, 0, 15);
            AddRival(Session);
            ViewFile.Call("YMUIGameScene.UserInfoClick");
            YMUIUserInfoPopup UserInfo = WaitFor<YMUIUserInfoPopup>();
            ViewFile.Call("YMUIUserInfoPopup.ChangeNickname");
            YMUIChangeNicknamePopup Popup = WaitFor<YMUIChangeNicknamePopup>();

            // Empty, filtered and taken names are refused, and nothing is paid.
            string[] Names = { "", "admin", "Rival" };
            string[] Errors = { "닉네임을 입력하세요.", "사용할 수 없는 문자가 포함되어 있습니다.", "이미 사용중 입니다." };
            for (int i = 0; i < Names.Length; ++i)
            {
                Popup.NickNameInput.value = Names[i];
                ViewFile.Call("YMUIChangeNicknamePopup.OKClick");
                Assert.True(GameBoot.RunUntil(() => Popup.ErrorLabel.text == Errors[i], 5f), "'" + Names[i] + "' was not refused");
            }
            Assert.Equal(15, OnServer(Session, () => Account.Cash));

            // A good one costs the ticket's price and shows in the user info.
            Popup.NickNameInput.value = "Digger";
            ViewFile.Call("YMUIChangeNicknamePopup.OKClick");
            Assert.True(GameBoot.RunUntil(() => Popup == null && UserInfo.NickNameLabel.text == "Digger", 5f), "the new nickname was not shown");
            Assert.Equal(5, (int)YMUserDataManager.GetInstance().UserInfo.Cash);
            Assert.Equal("Digger", OnServer(Session, () => Account.NickName));
            Assert.Equal(5, OnServer(Session, () => Account.Cash));

            // Without the price's cash left the change is refused before it is sent.
            ViewFile.Call("YMUIUserInfoPopup.ChangeNickname");
            Popup = WaitFor<YMUIChangeNicknamePopup>();
            Popup.NickNameInput.value = "Miner";
            ViewFile.Call("YMUIChangeNicknamePopup.OKClick");
            Assert.True(GameBoot.RunUntil(() => IsShown("금액이 부족합니다."), 5f), "the price was not checked");
            Assert.Equal("Digger", OnServer(Session, () => Account.NickName));
        }
    }

    [Fact]
    public void RankingTotalWeekDetailAndRewards()
    {
        using (GameSession Session = new GameSession())
        {
            StartInTown(Session, 1, 0);
            AddRival(Session);

            // The ranking building: the total list, then the weekly one.
            ViewFile.Call("Ranking(Clone):YMPickingObject.OnPicking");
            YMUIRankPopup Popup = WaitFor<YMUIRankPopup>();
            YMUIRankItemObject[] Rows = null;
            Assert.True(GameBoot.RunUntil(() => (Rows = Popup.RankParentObject.gameObject.GetComponentsInChildren<YMUIRankItemObject>()).Length == 2, 5f), "no total list");
            Assert.Equal("Lv.1  Rival", Rows[0].NameTextLabel.text);
            Assert.Equal("500", Rows[0].ScoreLabel.text);
            Assert.Equal("2", Popup.MyRankItemObject.RankTextLabel.text);
            ViewFile.Call("YMUIRankPopup.WeekRankClick");
            Assert.True(GameBoot.RunUntil(() => (Rows = Popup.WeekRankParentObject.gameObject.GetComponentsInChildren<YMUIRankItemObject>()).Length == 2, 5f), "no weekly list");
            Assert.Equal("200", Rows[0].ScoreLabel.text);
            Assert.False(Popup.TotalRankItems.activeSelf);

            // A player's detail.
            Rows[0].ButtonClick();
            YMUIRankDetailPopup Detail = WaitFor<YMUIRankDetailPopup>();
            Assert.Equal("Rival 님의 캐릭터 정보", Detail.TitleLabel.text);
            Assert.Equal("전체 랭크 1위", Detail.TotalRankLabel.text);
            Close(Detail);

            // The reward list from the RankReward table.
            ViewFile.Call("YMUIRankPopup.RankRewardClick");
            YMUIRankRewardItemObject[] Rewards = WaitFor<YMUIRankRewardPopup>().gameObject.GetComponentsInChildren<YMUIRankRewardItemObject>();
            Assert.Equal(2, Rewards.Length);
            Assert.Equal("1 ~ 10위 Gem 10개", Rewards[0].RewardDescLabel.text);
        }
    }

    [Fact]
    public void ChatChecksSendsAndShowsTheEcho()
    {
        using (GameSession Session = new GameSession())
        {
            // Level 7, ten exp short of 8: chat is refused until the quest reward's exp.
            YMAccount Account = StartInTown(Session, 7, 270);
            YMUIChat Chat = Object.FindObjectOfType<YMUIChat>();
            ViewFile.Call("YMUIChat.ActiveClick");
            Say("hello");
            Assert.True(GameBoot.RunUntil(() => LastChatLine().Contains("유저 레벨 8미만의 유저는"), 5f), "the level was not checked");
            Assert.Equal(string.Empty, Chat.Input.value);

            BreakTiles(10);
            SaveFromMenu();
            YMUIQuestPopup Quests = OpenFromMenu<YMUIQuestPopup>("MenuMissionClick");
            Assert.True(GameBoot.RunUntil(() => QuestRow(Quests.QuestParentObject).UIButtonObject.Button.isEnabled, 5f), "the quest was not completed");
            QuestRow(Quests.QuestParentObject).GetItemClick();
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.Level == 8, 5f), "no level up");
            Close(Quests);

            // A line is sent through the word filter and shown as the server's echo; a second one
            // within a second is refused.
            Say("hello admin");
            Say("again");
            Assert.True(GameBoot.RunUntil(() => LastChatLine() == "Tester(Lv.8) : hello *****", 5f), "the line was not echoed");
            Assert.True(IsShown("채팅을 빠르게 반복하였습니다."), "the flood was not checked");

            // A master command goes to the server as the text it is.
            GameBoot.RunUntil(() => false, 1.1f);
            Say("/notice hi");
            Assert.True(GameBoot.RunUntil(() => LastChatLine() == "Tester(Lv.8) : /notice hi", 5f), "the command was not sent as text");

            // A bought colour is sent with the line.
            ViewFile.Call("YMUIChat.ChangeChatColorClick");
            YMUIChangeChatColorPopup Colors = WaitFor<YMUIChangeChatColorPopup>();
            ViewFile.Call("YMUIChangeChatColorPopup.BuyItemClick");
            WaitFor<YMUIMessageBox>();
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Assert.True(GameBoot.RunUntil(() => Colors.ColorToggles[2].gameObject.activeSelf, 5f), "the colours were not offered after buying");
            Assert.Equal(YMAccount.StartCash - 10, OnServer(Session, () => Account.Cash));
            Colors.ColorToggles[2].Set(true);
            Assert.False(Colors.ColorToggles[0].value);
            Close(Colors);
            GameBoot.RunUntil(() => false, 1.1f);
            Say("in colour");
            Assert.True(GameBoot.RunUntil(() => LastChatLine() == "Tester(Lv.8) : [60FF60]in colour[-]", 5f), "the colour was not sent");
        }
    }

    [Fact]
    public void BlockHidesAPlayersChatUntilUnblockedInOptions()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, 1, 0);
            YMAccount Rival = AddRival(Session);
            using (RivalClient Client = new RivalClient(Session, Rival))
            {
                Client.Say("hello from rival");
                Assert.True(GameBoot.RunUntil(() => LastChatLine() == "Rival(Lv.1) : hello from rival", 5f), "the other player's line was not shown");

                // The line's name opens the user info: friends are not ready, block is.
                LastChatItem().ClickItem();
                YMUIChatUserInfoPopup UserInfo = Object.FindObjectOfType<YMUIChatUserInfoPopup>();
                Assert.Equal("Rival", UserInfo.UserName.text);
                ViewFile.Call("YMUIChatUserInfoPopup.FriendClick");
                Assert.True(IsShown("준비중입니다."), "friends are offered");
                ViewFile.Call("YMUIChatUserInfoPopup.BlockUserClick");
                Assert.True(GameBoot.RunUntil(() => UserInfo.BlockLabel.text == "차단 해제", 5f), "the block was not shown");
                Assert.True(YMBuddyManager.GetInstance().IsBlockUser(Rival.USN));
                Assert.Equal((byte)YMBuddyType.YMBUDDY_BLOCK, OnServer(Session, () => Account.Buddies[Rival.USN].m_BuddyType));
                ViewFile.Call("YMUIChatUserInfoPopup.ClosePopup");

                Client.Say("blocked line");
                GameBoot.RunUntil(() => false, 1f);
                Assert.Equal("Rival(Lv.1) : hello from rival", LastChatLine());

                // The options' block list unblocks when it closes.
                YMUIOptionPopup Options = OpenFromMenu<YMUIOptionPopup>("MenuOptionClick");
                ViewFile.Call("YMUIOptionPopup.BlockUsersClick");
                YMUIBlockUserItemObject[] Blocked = WaitFor<YMUIBlockUserPopup>().gameObject.GetComponentsInChildren<YMUIBlockUserItemObject>();
                Assert.Single(Blocked);
                Assert.Equal("1. Rival", Blocked[0].DescLabel.text);
                Blocked[0].DeleteButtonClick();
                ViewFile.Call("YMUIBlockUserPopup.ClosePopup");
                Assert.True(GameBoot.RunUntil(() => YMBuddyManager.GetInstance().IsBlockUser(Rival.USN) == false, 5f), "the unblock did not come back");
                Assert.Equal(0, OnServer(Session, () => Account.Buddies.Count));

                Client.Say("seen again");
                Assert.True(GameBoot.RunUntil(() => LastChatLine() == "Rival(Lv.1) : seen again", 5f), "the unblocked player's line was not shown");
            }
        }
    }

    [Fact]
    public void OptionsAreKeptAndTheServicesAnswer()
    {
        using (GameSession Session = new GameSession())
        {
            StartInTown(Session, 8, 280);
            YMUIOptionPopup Options = OpenFromMenu<YMUIOptionPopup>("MenuOptionClick");
            Assert.True(Options.BGMToggleON.value && Options.ChatToggleON.value && Options.RightControllerToggleOFF.value);
            // Not signed in to Google or Facebook: no logout is offered.
            Assert.False(Options.UILoginObjects.activeSelf);

            // Each switch turned, as its toggle's change calls.
            Switch(Options.BGMToggleOFF, "BGMChange");
            Switch(Options.EffectToggleOFF, "EffectSoundChange");
            Switch(Options.ChatToggleOFF, "ChatChange");
            Switch(Options.RightControllerToggleON, "RightControllerChange");
            Switch(Options.RlarmToggleOFF, "RlarmChange");
            Assert.False(Options.BGMToggleON.value);
            Assert.Equal(0, PlayerPrefs.GetInt("Option_UserChat", 1));
            Assert.Equal(1, PlayerPrefs.GetInt(SettingNames.RightController, 0));
            Assert.Equal(1, PlayerPrefs.GetInt(SettingNames.RlarmOff, 0));
            Close(Options);

            // Opened again, the popup shows what was set.
            Options = OpenFromMenu<YMUIOptionPopup>("MenuOptionClick");
            Assert.True(Options.BGMToggleOFF.value && Options.EffectToggleOFF.value && Options.ChatToggleOFF.value
                && Options.RightControllerToggleON.value && Options.RlarmToggleOFF.value);

            // The tooltip and the terms texts.
            ViewFile.Call("YMUIOptionPopup.ShowTooltipClick");
            YMUITooltipPopup Tips = WaitFor<YMUITooltipPopup>();
            string Page = Tips.PageLabel.text;
            ViewFile.Call("NextButton:UIButton.OnClick");
            Assert.NotEqual(Page, Tips.PageLabel.text);
            ViewFile.Call("PrevButton:UIButton.OnClick");
            Assert.Equal(Page, Tips.PageLabel.text);
            Close(Tips);
            ViewFile.Call("YMUIOptionPopup.ShowUserClick");
            YMUITermsOfUseMessagePopup Terms = WaitFor<YMUITermsOfUseMessagePopup>();
            Assert.Equal("User terms", Terms.MessageLabel.text);
            Close(Terms);
            ViewFile.Call("YMUIOptionPopup.ShowGameServiceClick");
            Terms = WaitFor<YMUITermsOfUseMessagePopup>();
            Assert.Equal("Game service terms", Terms.MessageLabel.text);
            Close(Terms);

            // The coupon service answers failure and the game shows it.
            ViewFile.Call("YMUIOptionPopup.ShowCouponClick");
            YMUICouponPopup Coupon = WaitFor<YMUICouponPopup>();
            Coupon.Input.value = "ab12cd34";
            ViewFile.Call("YMUICouponPopup.OnChange");
            Assert.Equal("AB12-CD34", Coupon.Input.value);
            ViewFile.Call("YMUICouponPopup.OKButtonClick");
            Assert.True(GameBoot.RunUntil(() => IsShown("Coupon service is not available."), 5f), "the coupon's failure was not shown");
            Close(Coupon);
            Close(Options);

            // Chat switched off keeps the line back.
            ViewFile.Call("YMUIChat.ActiveClick");
            Say("hello");
            Assert.True(IsShown("옵션에서 채팅창 사용이 중지 되어 있습니다."), "the chat option was not checked");

            // Back (closing what is open first) leaves the game, and the sound switches are in
            // Setting.txt.
            for (int i = 0; i < 10 && Application.isQuitRequested == false; ++i)
            {
                PressBack();
            }
            Assert.True(GameBoot.RunUntil(() => Application.isQuitRequested, 10f), "back did not leave the game");
            string Setting = File.ReadAllText(Path.Combine(GameBoot.DataFolder, "Setting.txt"));
            Assert.Contains("BGM=0", Setting);
            Assert.Contains("Effect=0", Setting);
        }
    }

    [Fact]
    public void DeleteAccountResetsTheDeviceAndExits()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, 1, 0);
            Assert.Equal(1, PlayerPrefs.GetInt(SettingNames.IsTermsOfUse, 0));
            OpenFromMenu<YMUIOptionPopup>("MenuOptionClick");
            ViewFile.Call("YMUIOptionPopup.DeleteAccountClick");
            WaitFor<YMUIDeleteAccountBox>();
            ViewFile.Call("YMUIDeleteAccountBox.OkButtonClick");

            YMUIMessageBox Message = null;
            Assert.True(GameBoot.RunUntil(() => (Message = Object.FindObjectOfType<YMUIMessageBox>()) != null, 5f), "the deletion was not answered");
            Assert.StartsWith("계정이 삭제 대기열에 추가되었습니다.", Message.MessageLable.text);
            Assert.True(OnServer(Session, () => Account.IsDeleting));
            Assert.Equal(0, PlayerPrefs.GetInt(SettingNames.IsTermsOfUse, 1));
            Assert.Equal(0, PlayerPrefs.GetInt(SettingNames.LoginType, 1));

            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Assert.True(GameBoot.RunUntil(() => Application.isQuitRequested, 10f), "the game did not exit");
        }
    }

    #region Helpers
    /// <summary>
    /// A tutorial-cleared account of this level, exp and cash logs in to the town and closes the tips.
    /// </summary>
    static YMAccount StartInTown(GameSession Session, short Level, int EXP, int Cash = YMAccount.StartCash)
    {
        string DeviceID = "test-device-" + Guid.NewGuid().ToString("N");
        YMAccount Account;
        lock (Session.Host.Accounts)
        {
            Account = Session.Host.Accounts.Create(DeviceID, GameSession.NickName, Session.Host.Tables);
            Account.IsClearTutorial = true;
            Account.Level = Level;
            Account.EXP = EXP;
            Account.Cash = Cash;
        }
        Session.Boot(DeviceID);
        Session.Login();
        Session.WaitInGame(100);
        Close(WaitFor<YMUITooltipPopup>());
        return Account;
    }

    /// <summary>
    /// Another player on the server, ahead in both rankings.
    /// </summary>
    static YMAccount AddRival(GameSession Session)
    {
        lock (Session.Host.Accounts)
        {
            YMAccount Rival = Session.Host.Accounts.Create("rival-device", "Rival", Session.Host.Tables);
            Rival.IsClearTutorial = true;
            Rival.Score = 500;
            Rival.WeekScore = 200;
            return Rival;
        }
    }

    static void Close(YMUIPopup Popup)
    {
        Popup.ClosePopup();
        Assert.True(GameBoot.RunUntil(() => Popup == null, 5f), Popup.GetType().Name + " did not close");
    }

    static T OnServer<T>(GameSession Session, Func<T> Read)
    {
        lock (Session.Host.Accounts)
        {
            return Read();
        }
    }

    static T WaitFor<T>() where T : Object
    {
        T Found = null;
        Assert.True(GameBoot.RunUntil(() => (Found = Object.FindObjectOfType<T>()) != null, 5f), "no " + typeof(T).Name);
        return Found;
    }

    /// <summary>
    /// What breaking tiles in a map counts (YMTile).
    /// </summary>
    static void BreakTiles(int Count)
    {
        for (int i = 0; i < Count; ++i)
        {
            YMUserCounterManager.GetInstance().IncreaseCount(YMCounterType.YMCT_TILE_BG, 1);
        }
    }

    /// <summary>
    /// The menu button: once the game is no longer paused, it saves the map, then opens.
    /// </summary>
    static void SaveFromMenu()
    {
        YMUIMenu Menu = Object.FindObjectOfType<YMUIMenu>();
        if (Menu.IsOpen)
        {
            ViewFile.Call("YMUIMenu.MenuCloseClick");
        }
        // The pause of the last save lifts once no menu or middle popup is up.
        Assert.True(GameBoot.RunUntil(() => !YMUIPopupManager.GetInstance().GetIsShowPopup(YMUIPopupLayer.MIDDLE), 5f), "a popup stayed up");
        GameBoot.RunUntil(() => false, 0.2f);
        ViewFile.Call("YMUIMenu.MenuClick");
        Assert.True(GameBoot.RunUntil(() => Menu.IsOpen, 10f), "the menu did not open after the save");
    }

    static T OpenFromMenu<T>(string Button) where T : YMUIPopup
    {
        SaveFromMenu();
        ViewFile.Call("YMUIMenu." + Button);
        return WaitFor<T>();
    }

    static YMUIQuestItemObject QuestRow(UIGrid Grid)
    {
        YMUIQuestItemObject[] Rows = Grid.gameObject.GetComponentsInChildren<YMUIQuestItemObject>();
        return Rows.Length > 0 ? Rows[0] : null;
    }

    static void Switch(UIToggle Toggle, string Change)
    {
        Toggle.Set(true);
        ViewFile.Call("YMUIOptionPopup." + Change);
    }

    static void Say(string Text)
    {
        Object.FindObjectOfType<YMUIChat>().Input.value = Text;
        ViewFile.Call("YMUIChat.OnSubmit");
    }

    static YMUIChatItemObject LastChatItem()
    {
        YMUIChatItemObject[] Lines = Object.FindObjectOfType<YMUIChatList>().gameObject.GetComponentsInChildren<YMUIChatItemObject>();
        return Lines[Lines.Length - 1];
    }

    static string LastChatLine()
    {
        return LastChatItem().UIChatText.text;
    }

    /// <summary>
    /// A label with this text is on the screen (the Player's show).
    /// </summary>
    static bool IsShown(string Text)
    {
        return ViewFile.Show().Contains("\"" + Text + "\"");
    }

    static void PressBack()
    {
        Input.SetKey(KeyCode.Escape, true);
        ViewFile.Frame();
        Input.SetKey(KeyCode.Escape, false);
        GameBoot.RunUntil(() => false, 0.2f);
    }

    /// <summary>
    /// Another player's game on the lobby server: it logs in with its account's token and chats.
    /// </summary>
    sealed class RivalClient : IDisposable
    {
        TcpClient _Client;

        public RivalClient(GameSession Session, YMAccount Rival)
        {
            lock (Session.Host.Accounts)
            {
                Rival.Token = "rival-token";
            }
            _Client = new TcpClient("127.0.0.1", Session.Host.MMPort);
            YMMMPacketRelocationServerReq Req = new YMMMPacketRelocationServerReq();
            Req.m_USN = Rival.USN;
            Req.m_Tocken = "rival-token";
            Send(Req);
        }

        public void Say(string Text)
        {
            YMMMPacketChatReq Chat = new YMMMPacketChatReq();
            Chat.m_ChatType = 1;
            Chat.m_Chat = Text;
            Send(Chat);
        }

        void Send(YMPacketBase Packet)
        {
            byte[] Frame = Packet.GetSendBuffer();
            _Client.GetStream().Write(Frame, 0, Frame.Length);
        }

        public void Dispose()
        {
            _Client.Close();
        }
    }
    #endregion
}
