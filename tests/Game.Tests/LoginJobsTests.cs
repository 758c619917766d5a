using System;
using System.Collections.Generic;
using System.IO;
using Shared;
using SimpleJSON;
using UnityEngine;
using Xunit;
using YMStandIn;

/// <summary>
/// The jobs from the start of the game to the first map, as the Player drives them: the logo, the
/// bundles and tables, the terms, the sign-in types, the login server's answers, a new account, a
/// restored account, the data load and the way into the town. (BootTests and ServerLoginTests
/// hold the login scene's managers and the new account's way through the tutorial.)
/// </summary>
public class LoginJobsTests
{
    [Fact]
    public void BootShowsTheLogoSetsUpTheAdsAndMakesTheMainObject()
    {
        // There is no GameSession here, so no servers run; this test checks only the logo scene
        // and its move to the login scene.
        GameBoot.Start();
        Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUILogo>() != null, 2f), "the first scene has no logo");
        YMUILogo Logo = UnityEngine.Object.FindObjectOfType<YMUILogo>();
        // The next scene's name is read while the logo is still up, so the final check compares
        // against the logo's own target rather than a fixed name.
        string LoginSceneName = Logo.NextSceneName;

        // The logo's Start sets up the ad and analytics stand-ins; its YMTestManager made the
        // manager of managers from Prefabs/MainObject.
        Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMGoogleAds>() != null, 2f), "the logo set up no ads");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<YMAdPopcon>());
        // The first scene is still loaded at this point, so the logo has not given way yet.
        Assert.Equal(ViewFile.FirstScene, Application.loadedLevelName);
        // Instantiating a prefab gives the copy the prefab's name with "(Clone)" on the end, so
        // this shows the manager of managers came from a prefab.
        Assert.Equal("MainObject(Clone)", YMManagerOfManager.GetInstance().gameObject.name);

        Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUILoginScene>() != null, 10f), "the logo never gave way to the login scene");
        // The logo is read through the reference taken earlier, after the scene has changed, to
        // show its fill had reached the full value of 1.
        Assert.Equal(1f, Logo.LogoSprite.fillAmount);
        Assert.Equal(LoginSceneName, Application.loadedLevelName);
    }

    [Fact]
    public void EveryListedBundleIsDownloadedAndTheTablesComeFromIt()
    {
        using (GameSession Session = new GameSession())
        {
            // With a null device id no DeviceId.txt is written, so the game picks its own id; no
            // account is needed just to load bundles.
            Session.Boot(null);
            List<string> States = new List<string>();
            Assert.True(GameBoot.RunUntil(() =>
            {
                YMResourceManager Resource = YMResourceManager.GetInstance();
                if (Resource == null)
                    return false;
                // Only changes of StateString are recorded, so a state held over several frames
                // counts once; frames showing A, A, B, A give the list A, B, A.
                if (States.Count == 0 || States[States.Count - 1] != Resource.StateString)
                    States.Add(Resource.StateString);
                return Resource.GetResourceStep() == YMResourceStep.Complete;
            }, 60f), "the resources never completed");

            // One state per bundle of the list, in order, then the tables.
            string ListFile = Path.Combine(Application.streamingAssetsPath, "Android", "assetbundles", "AssetBundleList.txt");
            // FileCount comes from the bundle list file, so the test follows however many bundles
            // that list names.
            int FileCount = JSON.Parse(File.ReadAllText(ListFile))["FileCount"].AsInt;
            Assert.True(FileCount > 0);
            // IndexOf finds the first match, and each bundle's state must come after the one
            // before it; with FileCount 3, the positions of "Loading( 1 / 3 )" through "Loading( 3
            // / 3 )" must rise in order after the version check.
            int At = States.IndexOf("Resource version check.");
            Assert.True(At >= 0, string.Join(" | ", States));
            for (int i = 1; i <= FileCount; i++)
            {
                // This text must match the game's state string exactly, spaces inside the brackets
                // included.
                int Next = States.IndexOf("Loading( " + i + " / " + FileCount + " )");
                Assert.True(Next > At, "bundle " + i + " of " + FileCount + ": " + string.Join(" | ", States));
                At = Next;
            }
            // The poll stops on the frame the step reaches Complete, so the last state recorded is
            // the one shown on that frame.
            Assert.Equal("Loading Tables", States[States.Count - 1]);

            YMMapTable Maps = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;
            // Both map ids must be in the table, so the tables were loaded and not left empty.
            Assert.True(Maps.TableData.ContainsKey(100) && Maps.TableData.ContainsKey(5000));

            // The login screen then shows the finished load and the start prompt.
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUILoginScene>() != null, 10f));
            // The condition is always false, so this only runs about 0.1 s of frames (around three
            // at 30 a second) to let the login scene finish its setup; the false it returns is
            // ignored.
            GameBoot.RunUntil(() => false, 0.1f);
            YMUILoginScene Login = UnityEngine.Object.FindObjectOfType<YMUILoginScene>();
            Assert.True(Login.LoginObjects.activeSelf);
            Assert.False(Login.LoadingObjects.activeSelf);
            // The version label is checked against a fixed value, so it needs updating whenever
            // the shipped bundle version changes.
            Assert.Equal("1.6.0", Login.ResourceVersionLabel.text);
            Assert.Equal(YMDataManager.GetInstance().GetString(550, "시작 버튼을 누르세요."), Login.LoginStateLabel.text);
        }
    }

    [Fact]
    public void TermsNeedBothAgreementsAndClosingThemExits()
    {
        using (GameSession Session = new GameSession())
        {
            // Closing without agreeing leaves the game.
            Session.Boot(null);
            WaitForTerms();
            ViewFile.Call("YMUITermsOfUsePopup.ClosePopup");
            // The game reaches its exit scene instead of the login, and the terms flag is not
            // stored.
            Assert.True(GameBoot.RunUntil(() => YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_EXIT, 5f), "closing the terms did not exit");
            Assert.Equal(0, PlayerPrefs.GetInt(SettingNames.IsTermsOfUse, 0));

            // One agreement is refused with the game's message; both are stored.
            Session.Boot(null);
            WaitForTerms();
            ViewFile.Call("Service:UIToggle.Set", "true");
            ViewFile.Call("YMUITermsOfUsePopup.OKButtonClick");
            // A short run of frames lets the message box appear before it is checked.
            GameBoot.RunUntil(() => false, 0.1f);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<YMUITermsOfUsePopup>());
            Assert.Equal(YMDataManager.GetInstance().GetString(9035, "약관을 동의하지 않으면 게임을 플레이 할 수 없습니다.", YMLanguageType.Language),
                UnityEngine.Object.FindObjectOfType<YMUIMiniMessageBox>().MessageLable.text);
            Assert.Equal(0, PlayerPrefs.GetInt(SettingNames.IsTermsOfUse, 0));
            // The message box closes by itself within three seconds, which the next step needs
            // before it presses OK again.
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIMiniMessageBox>() == null, 3f), "the message stayed");

            ViewFile.Call("User:UIToggle.Set", "true");
            ViewFile.Call("YMUITermsOfUsePopup.OKButtonClick");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUITermsOfUsePopup>() == null, 2f), "the terms stayed open");
            Assert.Equal(1, PlayerPrefs.GetInt(SettingNames.IsTermsOfUse, 0));
            // Once both agreements are given the game stays in the login scene, ready for the
            // login button.
            Assert.Equal(YMScenes.YMS_LOGIN, YMSceneManager.GetInstance().GetCurrentSceneID());
        }
    }

    [Fact]
    public void GoogleAndFacebookSignInFailAndAGuestLogsInToTheTown()
    {
        using (GameSession Session = new GameSession())
        {
            string DeviceID = "test-device-" + Guid.NewGuid().ToString("N");
            // The account is made before the boot, so the login with this device id finds an
            // account that has already done the tutorial.
            YMAccount Account = MakeAccount(Session.Host, DeviceID);
            Session.Boot(DeviceID);
            WaitForTerms();

            // No sign-in service here: each button ends in the game's own failure message and
            // leaves the guest login type.
            ViewFile.Call("YMUILoginScene.GoogleLoginClick");
            AssertMessageBox(YMDataManager.GetInstance().GetString(9021, "", YMLanguageType.Language));
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            ViewFile.Call("YMUILoginScene.FacebookLoginClick");
            AssertMessageBox(YMDataManager.GetInstance().GetString(9020, "", YMLanguageType.Language));
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Assert.Equal(YMPacket.YMLoginType.YMLT_NONE, YMUserDataManager.GetInstance().LoginType);
            // The default of -1 tells a missing key apart from a stored value of none, so this
            // shows the game saved the guest type.
            Assert.Equal((int)YMPacket.YMLoginType.YMLT_NONE, PlayerPrefs.GetInt(SettingNames.LoginType, -1));

            // The guest logs in with the device id, through the loading scene into the town.
            Session.Login();
            List<string> Scenes = new List<string>();
            Assert.True(GameBoot.RunUntil(() =>
            {
                // The scene names are recorded only when they change, as with the states in the
                // bundle test.
                if (Scenes.Count == 0 || Scenes[Scenes.Count - 1] != Application.loadedLevelName)
                    Scenes.Add(Application.loadedLevelName);
                return YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_GAME;
            }, 60f), "the game scene was not reached");
            YMMapTable Maps = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;
            // Exactly three scenes in order: no other scene may come between login, loading and
            // the town's scene from the map table.
            Assert.Equal(new[] { "1_YMLoginScene", "2_YMLoadingScene", Maps.TableData[100].SceneName }, Scenes.ToArray());
            Assert.Equal(100, YMMapManager.GetInstance().CurrentMapIndex);
            // The cast is needed because the game keeps USN in a different type from the server's
            // long.
            Assert.Equal(Account.USN, (long)YMUserDataManager.GetInstance().USN);
            Assert.True(YMObjectManager.GetInstance().GetLocalPlayer() != null, "no local character");
            // The login sent the hash YMHackManager made of the installed package.
            Assert.False(string.IsNullOrEmpty(Account.ApkHash));
            Assert.Equal(YMHackManager.GetInstance().Hash, Account.ApkHash);
        }
    }

    [Fact]
    public void ANewDeviceMakesItsAccountAfterTwoRefusedNicknames()
    {
        using (GameSession Session = new GameSession())
        {
            Session.Boot(null);
            // After a boot with no DeviceId.txt, this is the id the game sends, and so the key
            // under which the server stores the new account.
            string DeviceID = SystemInfo.deviceUniqueIdentifier;
            Session.Login();
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUICreateAccountPopup>() != null, 20f), "no account popup");
            YMUICreateAccountPopup Popup = UnityEngine.Object.FindObjectOfType<YMUICreateAccountPopup>();

            // An empty nickname and one the word filter refuses go no further than the popup.
            ViewFile.Call("YMUICreateAccountPopup.OKClick");
            Assert.Equal(YMDataManager.GetInstance().GetString(509, ""), Popup.ErrorLabel.text);
            ViewFile.TypeText("NickNameInput", "admin");
            ViewFile.Call("YMUICreateAccountPopup.OKClick");
            Assert.Equal(YMDataManager.GetInstance().GetString(506, ""), Popup.ErrorLabel.text);
            // Half a second of frames gives any request time to reach the server before checking
            // that no account was made.
            GameBoot.RunUntil(() => false, 0.5f);
            lock (Session.Host.Accounts)
            {
                Assert.Null(Session.Host.Accounts.Find(DeviceID));
            }

            // A good one makes the account; the popup closes and the login goes on to the lobby server.
            ViewFile.TypeText("NickNameInput", "Miner");
            ViewFile.Call("YMUICreateAccountPopup.OKClick");
            // The lobby server finishing its login marks that the account creation went through.
            Assert.True(GameBoot.RunUntil(() => MonoSingleton<YMMMServer>.Instance.IsLoginCompletion, 20f), "the lobby server login did not complete");
            // The error label is put in the failure message, so a refused nickname shows why.
            Assert.True(UnityEngine.Object.FindObjectOfType<YMUICreateAccountPopup>() == null, "the popup stayed open: " + Popup.ErrorLabel.text);
            lock (Session.Host.Accounts)
            {
                YMAccount Account = Session.Host.Accounts.Find(DeviceID);
                Assert.Equal("Miner", Account.NickName);
                Assert.Equal(Account.USN, (long)MonoSingleton<YMLoginServer>.Instance.USN);
            }
        }
    }

    [Fact]
    public void LoginAndServerSelectErrorsShowTheGamesMessages()
    {
        using (GameSession Session = new GameSession())
        {
            // Maintenance: the server's notice, and OK leaves the game.
            Session.Host.MaintenanceMessage = "Maintenance until 10:00";
            Session.Boot(null);
            Session.Login();
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIMaintainanceBox>() != null, 20f), "no maintenance box");
            Assert.Equal("Maintenance until 10:00", UnityEngine.Object.FindObjectOfType<YMUIMaintainanceBox>().MessageLabel.text);
            ViewFile.Call("YMUIMaintainanceBox.OkButtonClick");
            Assert.True(GameBoot.RunUntil(() => YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_EXIT, 5f), "OK did not exit");

            // A lobby server above the account's level: the selection is refused with the game's
            // message and the lobby server is not joined; once the limit is gone, Start gets in.
            Session.Host.MaintenanceMessage = null;
            // The limit stays on the host across boots and is only cleared further down, within
            // the same running game.
            Session.Host.MinLevelLimit = 5;
            string DeviceID = "test-device-" + Guid.NewGuid().ToString("N");
            MakeAccount(Session.Host, DeviceID);
            Session.Boot(DeviceID);
            Session.Login();
            AssertMessageBox(YMDataManager.GetInstance().GetString(54, ""));
            Assert.False(MonoSingleton<YMLoginServer>.Instance.LoginSucceed);
            Assert.False(MonoSingleton<YMMMServer>.Instance.IsConnected());
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            // The limit is cleared while the game is still at the login scene, so pressing Start
            // again connects without a new boot.
            Session.Host.MinLevelLimit = 0;
            ViewFile.Call("YMUILoginScene.LoginButtonClick");
            Assert.True(GameBoot.RunUntil(() => MonoSingleton<YMMMServer>.Instance.IsConnected(), 20f), "Start did not connect again");
        }
    }

    [Fact]
    public void AnAccountBeingDeletedIsRestoredAndLogsIn()
    {
        using (GameSession Session = new GameSession())
        {
            string DeviceID = "test-device-" + Guid.NewGuid().ToString("N");
            YMAccount Account = MakeAccount(Session.Host, DeviceID);
            // The server reads and writes accounts from its own threads, so changes are made under
            // the same lock.
            lock (Session.Host.Accounts)
            {
                Account.IsDeleting = true;
            }
            Session.Boot(DeviceID);
            Session.Login();
            AssertMessageBox(YMDataManager.GetInstance().GetString(86, ""));
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Session.WaitInGame(100);
            lock (Session.Host.Accounts)
            {
                Assert.False(Account.IsDeleting);
            }
        }
    }

    [Fact]
    public void DataLoadRunsItsStepsWhileTheLoginLabelFollowsThem()
    {
        using (GameSession Session = new GameSession())
        {
            string DeviceID = "test-device-" + Guid.NewGuid().ToString("N");
            YMAccount Account = MakeAccount(Session.Host, DeviceID);
            Session.Boot(DeviceID);
            Session.Login();

            List<string> Labels = new List<string>();
            Assert.True(GameBoot.RunUntil(() =>
            {
                YMUILoginScene Scene = UnityEngine.Object.FindObjectOfType<YMUILoginScene>();
                if (Scene != null && (Labels.Count == 0 || Labels[Labels.Count - 1] != Scene.LoginStateLabel.text))
                    Labels.Add(Scene.LoginStateLabel.text);
                return YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_GAME;
            }, 60f), "the game scene was not reached");

            // The label shows each step's message in turn (user, characters, items, mail, maps,
            // quests, friends).
            int At = -1;
            // Each id is searched for starting just after the last match, which enforces the
            // order; for labels a, x, b, the first id found at 0 has the next searched from 1 and
            // found at 2.
            foreach (int ID in new[] { 43, 45, 47, 49, 50, 96, 102 })
            {
                int Next = Labels.IndexOf(YMDataManager.GetInstance().GetString(ID, "", YMLanguageType.Language), At + 1);
                Assert.True(Next > At, "string " + ID + " not shown in turn: " + string.Join(" | ", Labels));
                At = Next;
            }

            // What the steps brought is in the managers, down to the room of the last three.
            lock (Session.Host.Accounts)
            {
                // Server-side account data is read under the lock, as the server may still be
                // writing it.
                Assert.Equal(Account.NickName, YMUserDataManager.GetInstance().UserInfo.NickName);
                Assert.Equal(Account.Mails.Count, YMMailManager.GetInstance().GetMails().Count);
            }
            // The stamina item the server account holds has reached the bag.
            Assert.NotNull(YMBagManager.GetInstance().GetSameItem(YMAccount.StaminaItemID));
            Assert.Equal(100, YMMapManager.GetInstance().CurrentMapIndex);
        }
    }

    /// <summary>
    /// An account on the server that has done the tutorial, as GameSession.StartInTown makes it.
    /// </summary>
    static YMAccount MakeAccount(YMServerHost Host, string DeviceID)
    {
        // The lock matches the server's own use of the account list while it runs in the
        // background.
        lock (Host.Accounts)
        {
            YMAccount Account = Host.Accounts.Create(DeviceID, GameSession.NickName, Host.Tables);
            Account.IsClearTutorial = true;
            return Account;
        }
    }

    static void WaitForTerms()
    {
        // Both conditions must hold before a test presses the terms toggles, since the popup alone
        // does not mean the bundles are in.
        Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUITermsOfUsePopup>() != null
            && YMResourceManager.GetInstance().GetResourceStep() == YMResourceStep.Complete, 60f), "the bundles or the terms popup never came");
    }

    static void AssertMessageBox(string Message)
    {
        // This keeps polling until a box with exactly this text is open, so a box showing another
        // message does not end the wait.
        Assert.True(GameBoot.RunUntil(() =>
        {
            YMUIMessageBox Box = UnityEngine.Object.FindObjectOfType<YMUIMessageBox>();
            return Box != null && Box.MessageLable.text == Message;
        }, 20f), "no message box \"" + Message + "\"");
    }
}
