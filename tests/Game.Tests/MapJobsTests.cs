using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using YMPacket;
using YMStandIn;

/// <summary>
/// Moving between maps (stage portals, the spaceship), the two tutorials and their skip, and
/// leaving the game with the Back key, as the Player drives them against the stand-in servers.
/// </summary>
public class MapJobsTests
{
    [Fact]
    public void PortalsLeadToTheNextMapWithItsWarningsAndBackToThePreviousOne()
    {
        using (GameSession Session = new GameSession())
        {
            Start(Session, 100, A => { });
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();

            // The town's next portal stands at its end point (21, 20): down a shaft onto it.
            WalkTo(21);
            Hold(KeyCode.DownArrow, () => Player.GetCurrentPoint().y == 20, 25f, "the player did not reach the town's end");
            YMUIPortalMessage Message = null;
            Assert.True(GameBoot.RunUntil(() => (Message = UnityEngine.Object.FindObjectOfType<YMUIPortalMessage>()) != null, 2f), "no portal message");
            Assert.Equal(Text(1900, "포탈을 사용하시겠습니까?\n클릭시 사용"), Message.MessageLabel.text);
            ViewFile.Call("PortalMessage(Clone):YMUIPortalMessage.UsePortalClick");
            Session.WaitInGame(1);
            CloseTips();

            // A mole killed on an ordinary map counts under its own ID, which the daily quest reads.
            YMObjectManager.GetInstance().GetMonsterObjects()[0].Hit(YMObjectManager.GetInstance().GetLocalPlayer(), 10000000);
            Assert.Equal(1, YMUserCounterManager.GetInstance().GetCounter(YMCounterType.YMCT_MONSTER).GetCount(1));

            // Map 1's next portal leads to the boss cave: below its warning level, and without the
            // bombs for its boss, the player is asked twice.
            Touch(StagePortal(true));
            Message = UnityEngine.Object.FindObjectOfType<YMUIPortalMessage>();
            Assert.Equal(Text(1901, ""), Message.MessageLabel.text);
            ViewFile.Call("PortalMessage(Clone):YMUIPortalMessage.UsePortalClick");
            AssertShown(string.Format(Text(9008, ""), 2));
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            AssertShown(Text(9009, ""));
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Session.WaitInGame(2);
            CloseTips();

            // The previous portal is where the player arrives; stepping off and on again offers
            // the way out, which ends at map 1's end point.
            Player = YMObjectManager.GetInstance().GetLocalPlayer();
            Tap(KeyCode.RightArrow);
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint().x == 3 && !Player.IsMoving(), 3f));
            Tap(KeyCode.LeftArrow);
            Assert.True(GameBoot.RunUntil(() => (Message = UnityEngine.Object.FindObjectOfType<YMUIPortalMessage>()) != null && Message.MessageLabel.text == Text(1903, ""), 3f), "no way out of the boss cave");
            ViewFile.Call("PortalMessage(Clone):YMUIPortalMessage.UsePortalClick");
            Session.WaitInGame(1);
            Assert.True(YMUserDataManager.GetInstance().IsRespawnEndPoint);
            Assert.True(GameBoot.RunUntil(() => YMObjectManager.GetInstance().GetLocalPlayer().GetCurrentPoint() == YMMapManager.GetInstance().GetEndPosition(), 3f));
        }
    }

    [Fact]
    public void SpaceshipChangesMapsShowsMapInfoResetsTheMapAndGivesBossBoxes()
    {
        using (GameSession Session = new GameSession())
        {
            // The boss of the boss cave was beaten once (it opens its boss boxes), and the free
            // ticket is there.
            YMAccount Account = Start(Session, 100, A =>
            {
                A.FindItem(YMAccount.StaminaItemID).ItemCount = 300;
                A.Give((int)YMItemManager.ChangeBuySpecial.YMS_FREEBOSSBOX, 1);
                A.Counters.Add(new YMPacketCounterInfo { CounterType = (byte)YMCounterType.YMCT_MONSTER, TypeID = 2, TypeCount = 1 });
            });
            string MapFile = YMSaveManager.GetInstance().GetSaveFilePath(Account.USN, 100);

            // The building saves the map first. The list: town (here), mine 1, boss cave, mine 2.
            OpenSpaceship();
            Assert.True(File.Exists(MapFile));
            ViewFile.Call("SpaceshipStage(Clone)#1:YMUISpaceshipStageObject.ChangeMapClick");
            AssertShown(Text(4967, ""));
            ViewFile.Call("SpaceshipStage(Clone)#4:YMUISpaceshipStageObject.ChangeMapClick");
            AssertShown(Text(4964, ""));

            ViewFile.Call("SpaceshipStage(Clone)#2:YMUISpaceshipStageObject.MapInfoClick");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIMapInfoPopup>() != null, 3f), "no map info");
            AssertShown("Copper Ore");
            Tap(KeyCode.Escape);
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIMapInfoPopup>() == null, 3f));

            // The free ticket, then a bought box (cash and 200 stamina), each give a boss box.
            ViewFile.Call("SpaceshipStage(Clone)#3:YMUISpaceshipStageObject.UseFreeBossBox");
            Assert.True(GameBoot.RunUntil(() => BagCount(3101) == 1, 5f), "the free ticket gave no boss box");
            ViewFile.Call("SpaceshipStage(Clone)#3:YMUISpaceshipStageObject.BuyBossBoxClick");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Assert.True(GameBoot.RunUntil(() => BagCount(3101) == 2, 5f), "no boss box bought");
            lock (Session.Host.Accounts)
            {
                Assert.Equal(0, Account.FindItem((int)YMItemManager.ChangeBuySpecial.YMS_FREEBOSSBOX).ItemCount);
                Assert.Equal(YMAccount.StartCash - 20, Account.Cash);
                Assert.Equal(100, Account.FindItem(YMAccount.StaminaItemID).ItemCount);
            }

            // Reset: the saved town goes and the town loads again from its default map.
            YMLocalPlayerObject Before = YMObjectManager.GetInstance().GetLocalPlayer();
            ViewFile.Call("SpaceshipStage(Clone)#1:YMUISpaceshipStageObject.ResetMapClick");
            ViewFile.Call("YMUIMapResetBox.OkButtonClick");
            Assert.False(File.Exists(MapFile));
            Assert.True(GameBoot.RunUntil(() => YMObjectManager.GetInstance().GetLocalPlayer() != null && YMObjectManager.GetInstance().GetLocalPlayer() != Before, 10f), "the town did not load again");
            Session.WaitInGame(100);
            CloseTips();

            OpenSpaceship();
            ViewFile.Call("SpaceshipStage(Clone)#2:YMUISpaceshipStageObject.ChangeMapClick");
            Session.WaitInGame(1);
        }
    }

    [Fact]
    public void SpaceshipNeedsThePreviousBossWaitsTenSecondsBetweenMovesAndLandsAtTheStart()
    {
        using (GameSession Session = new GameSession())
        {
            // Level 2 is enough for mine 2, but the boss cave's boss was never beaten.
            Start(Session, 100, A => A.Level = 2);
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();

            // A shaft down to the town's end point first, the way up from it later.
            WalkTo(21);
            Hold(KeyCode.DownArrow, () => Player.GetCurrentPoint().y == 20, 25f, "the player did not reach the town's end");
            FlyOutRight(Player);
            OpenSpaceship();
            ViewFile.Call("SpaceshipStage(Clone)#4:YMUISpaceshipStageObject.ChangeMapClick");
            AssertShown(Text(4965, ""));
            ViewFile.Call("SpaceshipStage(Clone)#2:YMUISpaceshipStageObject.ChangeMapClick");
            Session.WaitInGame(1);
            CloseTips();

            // Straight back to the town through mine 1's previous portal and up its end shaft:
            // the spaceship is not ready yet, whatever the map.
            Player = YMObjectManager.GetInstance().GetLocalPlayer();
            Tap(KeyCode.RightArrow);
            Assert.True(GameBoot.RunUntil(() => !Player.IsMoving(), 3f));
            Tap(KeyCode.LeftArrow);
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIPortalMessage>() != null, 3f), "no way back to the town");
            Assert.Equal(Text(1900, "포탈을 사용하시겠습니까?\n클릭시 사용"), UnityEngine.Object.FindObjectOfType<YMUIPortalMessage>().MessageLabel.text);
            ViewFile.Call("PortalMessage(Clone):YMUIPortalMessage.UsePortalClick");
            Session.WaitInGame(100);
            CloseTips();
            FlyOutRight(YMObjectManager.GetInstance().GetLocalPlayer());
            OpenSpaceship();
            ViewFile.Call("SpaceshipStage(Clone)#4:YMUISpaceshipStageObject.ChangeMapClick");
            string Wait = Text(4963, "");
            AssertShown(Wait.Substring(Wait.IndexOf("}") + 1));
            Assert.Equal(100, YMMapManager.GetInstance().CurrentMapIndex);

            // Ten seconds on, the boss cave: the player lands at its start, not at its end.
            GameBoot.RunUntil(() => false, 10f);
            ViewFile.Call("SpaceshipStage(Clone)#3:YMUISpaceshipStageObject.ChangeMapClick");
            Session.WaitInGame(2);
            Assert.True(GameBoot.RunUntil(() => YMObjectManager.GetInstance().GetLocalPlayer().GetCurrentPoint() == YMMapManager.GetInstance().GetStartPosition(), 3f), "the boss cave was not entered at its start");
        }
    }

    [Fact]
    public void TutorialOneTeachesTheControlsSellingAndBuyingThenTutorialTwoCanBeSkippedForGood()
    {
        using (GameSession Session = new GameSession())
        {
            // Ten stones are already in the bag, so the stone mission needs no mining here.
            YMAccount Account = Start(Session, 5000, A => A.Give(900, 10));
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();

            ClickThrough("CutScene(Clone)", "YMTutorialCutScene");
            ClickThrough("Story(Clone)", "YMCharacterMessageScene");
            ClickThrough("ControllerMove(Clone)", "YMCharacterMessageScene");
            Tap(KeyCode.LeftArrow);
            Assert.True(GameBoot.RunUntil(() => !Player.IsMoving(), 2f));
            Tap(KeyCode.RightArrow);

            ClickThrough("ControllerRocket(Clone)", "YMCharacterMessageScene");
            Hold(KeyCode.UpArrow, () => Player.GetCurrentPoint().y <= 7, 3f, "the rocket did not lift");
            ClickThrough("ControllerDrill(Clone)", "YMCharacterMessageScene");
            Hold(KeyCode.DownArrow, () => Player.GetCurrentPoint().y == 10, 5f, "the drill did not dig");

            // Back up to the surface, home, with the stones.
            ClickThrough("PickupItem(Clone)", "YMCharacterMessageScene");
            FlyOutRight(Player);
            ClickThrough("PickupItemCompletion(Clone)", "YMCharacterMessageScene");
            ViewFile.Call("SellResource(Clone):YMPickingObject.OnPicking");
            WaitClickEffectOn("SellButton");
            ViewFile.Call("YMUISellResourcePopup.SellItemsClick");

            // The O2 potion, through the menu and the character's item slot.
            ClickThrough("BuyItem(Clone)", "YMCharacterMessageScene");
            WaitClickEffectOn("MenuOpenButton");
            ViewFile.Call("YMUIMenu.MenuClick");
            WaitClickEffectOn("CharacterButton");
            ViewFile.Call("YMUIMenu.MenuCharacterClick");
            WaitClickEffectOn("ItemO2Button");
            ViewFile.Call("ItemO2Button:YMUICharacterUserItemIDObject.ItemClick");
            WaitClickEffectOn("BuyButton");
            ViewFile.Call("YMUIItemItemCardObject.BuyItemClick");
            WaitClickEffectOn("CloseButton");
            ViewFile.Call("YMUIItemPopup.ClosePopup");
            WaitClickEffectOn("CloseButton");
            ViewFile.Call("YMUICharacterInfoPopup.ClosePopup");

            Session.WaitInGame(5001);
            Assert.Equal(1, PlayerPrefs.GetInt(SettingNames.IsClearTutorial01 + "_" + Account.USN, 0));
            lock (Session.Host.Accounts)
            {
                Assert.Null(Account.FindItem(900));
                Assert.Equal(1, Account.FindItem(2001).ItemCount);
                Assert.Equal(YMAccount.StartMoney + 10 - 10, Account.Money);
                Assert.False(Account.IsClearTutorial);
            }

            // The skip building leaves tutorial two for the town, and the next login goes there too.
            ViewFile.Call("TutorialSkip(Clone):YMPickingObject.OnPicking");
            AssertShown(Text(9005, ""));
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Session.WaitInGame(100);
            Session.Boot(Account.LoginID);
            Session.Login();
            Session.WaitInGame(100);
        }
    }

    [Fact]
    public void TutorialTwoHuntsComposesEnchantsAndEndsWithTheSpaceshipToTheTown()
    {
        using (GameSession Session = new GameSession())
        {
            // The random box and the stones are in the bag; the monster is still to hunt.
            YMAccount Account = Start(Session, 5001, A => { A.Give(1999, 1); A.Give(900, 10); });
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();

            ClickThrough("UseItemDesc(Clone)", "YMCharacterMessageScene");
            Assert.True(GameBoot.RunUntil(() => GameObject.Find("WorldClickEffect(Clone)") != null, 2f), "the tutorial did not point at the player");
            ViewFile.Call("P_Toto(Clone):YMPickingObject.OnPicking");
            Assert.True(GameBoot.RunUntil(() => GameObject.Find("WorldClickEffect(Clone)") == null, 2f), "the item buttons did not open");
            ViewFile.Call("YMUIPlayerUIButton.CancelClick");

            // Down into the cave below column 8 and bomb the little mole.
            ClickThrough("PickupItem(Clone)", "YMCharacterMessageScene");
            WalkTo(8);
            Hold(KeyCode.DownArrow, () => Player.GetCurrentPoint().y == 15 && !Player.IsFalling(), 10f, "the player did not reach the cave");
            for (int i = 0; i < 3 && YMObjectManager.GetInstance().GetMonsterObjects().Count > 0; ++i)
            {
                WalkTo(Math.Clamp(YMGlobalFunc.YMConvertYMVector3ToPoint(YMObjectManager.GetInstance().GetMonsterObjects()[0].GetRealPosition()).x, 7, 11));
                ViewFile.Call("BombItem:YMUIControlItemButton.ItemClick");
                GameBoot.RunUntil(() => YMObjectManager.GetInstance().GetMonsterObjects().Count == 0, 4f);
            }
            Assert.Empty(YMObjectManager.GetInstance().GetMonsterObjects());
            WalkTo(8);
            FlyOutRight(Player);

            // The random box from the bag.
            ClickThrough("UseRandombox(Clone)", "YMCharacterMessageScene");
            WaitClickEffectOn("MenuOpenButton");
            ViewFile.Call("YMUIMenu.MenuClick");
            WaitClickEffectOn("BagButton");
            ViewFile.Call("YMUIMenu.MenuBagClick");
            WaitClickEffectOn("UIUseButton");
            ViewFile.Call("YMUIBagPopup.MultiButtonClick");
            WaitClickEffectOn("CloseButton");
            ViewFile.Call("YMUIBagPopup.ClosePopup");

            // The gear comes off, its piece makes the tutorial drill, the stones level it up, and
            // it goes on.
            ClickThrough("MakeItem(Clone)", "YMCharacterMessageScene");
            WaitClickEffectOn("MenuOpenButton");
            ViewFile.Call("YMUIMenu.MenuClick");
            WaitClickEffectOn("CharacterButton");
            ViewFile.Call("YMUIMenu.MenuCharacterClick");
            WaitClickEffectOn("EquipDrillButton");
            ViewFile.Call("EquipDrillButton:YMUICharacterUserItemObject.ItemClick");
            WaitClickEffectOn("NewCardButton");
            ViewFile.Call("YMUIMineralPopup.CreateCardClick");
            WaitClickEffectOn("ComposeButton");
            ViewFile.Call("YMUIComposePopup.ComposeItemClick");
            WaitClickEffectOn("CloseButton");
            ViewFile.Call("YMUIComposePopup.ClosePopup");

            ClickThrough("EnchantItem(Clone)", "YMCharacterMessageScene");
            WaitClickEffectOn("EnchantButton");
            ViewFile.Call("YMUIMineralItemCardObject.EnchantItemClick");
            WaitClickEffectOn("BagItem(Clone)");
            ViewFile.Call("BagItem(Clone):YMUIMineralEnchantItemObject.ItemClick");
            WaitClickEffectOn("AllSelectButton");
            ViewFile.Call("YMUISelectPopup.AllSelectCountClick");
            WaitClickEffectOn("OKButton");
            ViewFile.Call("YMUISelectPopup.OKClick");
            WaitClickEffectOn("LevelUpButton");
            ViewFile.Call("YMUIMineralEnchantTabLevelUp.ComposeItemExpClick");
            WaitClickEffectOn("CloseButton");
            ViewFile.Call("YMUIMineralEnchantPopup.ClosePopup");
            WaitClickEffectOn("EquipButton");
            ViewFile.Call("YMUIMineralItemCardObject.EquipItemClick");
            WaitClickEffectOn("CloseButton");
            ViewFile.Call("YMUIMineralPopup.ClosePopup");
            WaitClickEffectOn("CloseButton");
            ViewFile.Call("YMUICharacterInfoPopup.ClosePopup");

            // The spaceship: the tutorial is cleared on the server, and its one stage is the town.
            ClickThrough("SelectSpaceshipMap(Clone)", "YMCharacterMessageScene");
            Assert.True(GameBoot.RunUntil(() => GameObject.Find("WorldClickEffect(Clone)") != null, 2f), "the tutorial did not point at the spaceship");
            OpenSpaceship();
            ClickThrough("ChangeMap(Clone)", "YMCharacterMessageScene");
            WaitClickEffectOn("UIChangeMapButton");
            Assert.True(GameBoot.RunUntil(() => { lock (Session.Host.Accounts) { return Account.IsClearTutorial; } }, 3f), "the server did not mark the tutorial cleared");
            ViewFile.Call("YMUISpaceshipStageObject.ChangeMapClick");
            Session.WaitInGame(100);
            lock (Session.Host.Accounts)
            {
                YMPacketUserItemInfo Drill = Account.FindItem(1998);
                Assert.Equal(Drill.ItemUniqueID, Account.EquipItems[(int)YMUserEquipType.YMUET_ITEM0]);
                Assert.True(Drill.Exp > 0);
                Assert.Null(Account.FindItem(1999));
            }
        }
    }

    [Fact]
    public void BackClosesThePopupThenQuitsSavingTheSettingsThatTheNextRunKeeps()
    {
        using (GameSession Session = new GameSession())
        {
            Start(Session, 100, A => { });

            // Options: music off, the controller on the right; Back closes the popup.
            ViewFile.Call("YMUIMenu.MenuClick");
            ViewFile.Call("YMUIMenu.MenuOptionClick");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIOptionPopup>() != null, 3f), "no options");
            ViewFile.Call("BGMToggleOFF:UIToggle.Set", "true");
            ViewFile.Call("YMUIOptionPopup.BGMChange");
            ViewFile.Call("RightControllerToggleON:UIToggle.Set", "true");
            ViewFile.Call("YMUIOptionPopup.RightControllerChange");
            Tap(KeyCode.Escape);
            Assert.True(GameBoot.RunUntil(() => !YMUIPopupManager.GetInstance().GetIsShowPopup(), 3f), "Back did not close the options");

            // With no popup, Back saves, shows the ending ad, whose finish button leaves: the
            // exit scene tells the server, saves the settings, disconnects and quits.
            Tap(KeyCode.Escape);
            Assert.True(GameBoot.RunUntil(() => Application.isQuitRequested, 5f), "the game did not quit");
            string Folder = GameBoot.DataFolder;
            Assert.Contains("BGM=0", File.ReadAllLines(Path.Combine(Folder, "Setting.txt")));
            Assert.Contains("Application.Quit()", File.ReadAllText(Path.Combine(Folder, "[" + DateTime.Now.ToString("yyyy_MM_dd") + "] Log.txt")));

            // The next run on the device: no terms to agree to, the settings as they were left.
            EngineLoop.Reset();
            ProcessStatics.Restore();
            ViewFile.Boot(ViewFile.FindAssets(), Folder, typeof(YMManagerOfManager).Assembly);
            Assert.True(GameBoot.RunUntil(() => YMResourceManager.GetInstance() != null && YMResourceManager.GetInstance().GetResourceStep() == YMResourceStep.Complete
                && UnityEngine.Object.FindObjectOfType<YMUILoginScene>() != null, 60f), "the bundles did not load");
            ViewFile.Call("YMUILoginScene.LoginButtonClick");
            Session.WaitInGame(100);
            Assert.Null(UnityEngine.Object.FindObjectOfType<YMUITermsOfUsePopup>());
            CloseTips();
            ViewFile.Call("YMUIMenu.MenuClick");
            ViewFile.Call("YMUIMenu.MenuOptionClick");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIOptionPopup>() != null, 3f), "no options");
            Assert.True(GameObject.Find("BGMToggleOFF").GetComponent<UIToggle>().value);
            Assert.True(GameObject.Find("RightControllerToggleON").GetComponent<UIToggle>().value);
        }
    }

    #region Playing
    /// <summary>
    /// A server account on a new device, logged in to Map: the town for a cleared tutorial,
    /// 5001 for one whose device finished tutorial one (its PlayerPrefs flag), else 5000. The
    /// town's tips are closed with Back.
    /// </summary>
    static YMAccount Start(GameSession Session, int Map, Action<YMAccount> Setup)
    {
        string DeviceID = "test-device-" + Guid.NewGuid().ToString("N");
        YMAccount Account;
        lock (Session.Host.Accounts)
        {
            Account = Session.Host.Accounts.Create(DeviceID, GameSession.NickName, Session.Host.Tables);
            Account.IsClearTutorial = Map == 100;
            Setup(Account);
        }
        Session.Boot(DeviceID);
        if (Map == 5001)
        {
            PlayerPrefs.SetInt(SettingNames.IsClearTutorial01 + "_" + Account.USN, 1);
        }
        Session.Login();
        Session.WaitInGame(Map);
        if (Map == 100)
        {
            CloseTips();
        }
        Assert.True(GameBoot.RunUntil(() => YMObjectManager.GetInstance().GetLocalPlayer().GetIsGameStart(), 5f), "the player did not start");
        return Account;
    }

    /// <summary>
    /// The tips a map opens with, closed with Back.
    /// </summary>
    static void CloseTips()
    {
        Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUITooltipPopup>() != null, 5f), "no tips");
        Tap(KeyCode.Escape);
        Assert.True(GameBoot.RunUntil(() => !YMUIPopupManager.GetInstance().GetIsShowPopup(), 3f), "Back did not close the tips");
    }

    static void OpenSpaceship()
    {
        ViewFile.Call("Spaceship(Clone):YMPickingObject.OnPicking");
        Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUISpaceshipPopup>() != null, 5f), "no spaceship popup");
    }

    /// <summary>
    /// Waits for the tutorial's panel Name and clicks it away.
    /// </summary>
    static void ClickThrough(string Name, string Component)
    {
        Assert.True(GameBoot.RunUntil(() => GameObject.Find(Name) != null, 10f), "no tutorial panel " + Name);
        while (GameObject.Find(Name) != null)
        {
            ViewFile.Call(Name + ":" + Component + ".Click");
            ViewFile.Frame();
        }
    }

    static GameObject s_Pointed;

    /// <summary>
    /// Waits until the tutorial points at a button Name other than the one it pointed at last.
    /// </summary>
    static void WaitClickEffectOn(string Name)
    {
        Assert.True(GameBoot.RunUntil(() =>
        {
            GameObject Effect = GameObject.Find("ClickEffect(Clone)");
            Transform Button = Effect != null ? Effect.transform.parent : null;
            if (Button == null || Button.name != Name || Button.gameObject == s_Pointed)
            {
                return false;
            }
            s_Pointed = Button.gameObject;
            return true;
        }, 10f), "the tutorial did not point at " + Name);
    }

    /// <summary>
    /// Calls the trigger of the portal as the player's box touching it does.
    /// </summary>
    static void Touch(YMPortalStageObject Portal)
    {
        Collider Player = YMObjectManager.GetInstance().GetLocalPlayer().GetComponent<Collider>();
        typeof(YMPortalStageObject).GetMethod("OnTriggerEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Portal, new object[] { Player });
    }

    static YMPortalStageObject StagePortal(bool Next)
    {
        List<GameObject> Portals = (List<GameObject>)typeof(YMMapManager).GetField("_StagePortals", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(YMMapManager.GetInstance());
        return Portals.Find(p => p.GetComponent<YMPortalStageObject>().IsNextMapPortal == Next).GetComponent<YMPortalStageObject>();
    }

    static void Tap(KeyCode Key)
    {
        Input.SetKey(Key, true);
        ViewFile.Frame();
        Input.SetKey(Key, false);
        ViewFile.Frame();
    }

    static void Hold(KeyCode Key, Func<bool> Until, float Seconds, string Failure)
    {
        Input.SetKey(Key, true);
        bool Done = GameBoot.RunUntil(Until, Seconds);
        Input.SetKey(Key, false);
        Assert.True(Done, Failure);
    }

    /// <summary>
    /// Holds the arrow towards column X until the player stands in it.
    /// </summary>
    static void WalkTo(int X)
    {
        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        if (Player.GetCurrentPoint().x != X)
        {
            Hold(X > Player.GetCurrentPoint().x ? KeyCode.RightArrow : KeyCode.LeftArrow, () => Player.GetCurrentPoint().x == X, 10f, "the player did not reach column " + X);
        }
        Assert.True(GameBoot.RunUntil(() => !Player.IsMoving(), 2f));
    }

    /// <summary>
    /// Up the open column above the player with the rocket, then one column to the right onto
    /// the surface (row 9).
    /// </summary>
    static void FlyOutRight(YMLocalPlayerObject Player)
    {
        Input.SetKey(KeyCode.UpArrow, true);
        bool Out = GameBoot.RunUntil(() => Player.GetCurrentPoint().y < 9, 5f);
        Input.SetKey(KeyCode.RightArrow, true);
        int X = Player.GetCurrentPoint().x + 1;
        GameBoot.RunUntil(() => Player.GetCurrentPoint().x == X, 2f);
        Input.SetKey(KeyCode.UpArrow, false);
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.True(Out && GameBoot.RunUntil(() => Player.GetCurrentPoint().y == 9 && !Player.IsFalling() && !Player.IsMoving(), 5f), "the player did not get back to the surface");
    }

    static int BagCount(int ItemID)
    {
        YMBagItemObject Item = YMBagManager.GetInstance().GetSameItem(ItemID);
        return Item != null ? (int)Item.ItemCount : 0;
    }

    static string Text(int ID, string Default)
    {
        return YMDataManager.GetInstance().GetString(ID, Default, YMLanguageType.Language);
    }

    /// <summary>
    /// Runs frames until the text is on screen.
    /// </summary>
    static void AssertShown(string Text)
    {
        Assert.True(GameBoot.RunUntil(() => ViewFile.Show().Contains(Text.Replace("\n", "\\n")), 5f), "not shown: " + Text);
    }
    #endregion
}
