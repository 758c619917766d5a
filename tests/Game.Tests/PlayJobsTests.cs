using System;
using UnityEngine;
using Xunit;
using YMPacket;
using YMStandIn;

/// <summary>
/// Play in a map as the Player drives it: the arrow keys (the joystick's keyboard path: left and
/// right walk and drill sideways, down drills, up fires the rocket), the item buttons, a tap on the
/// character, against the stand-in servers.
/// </summary>
public class PlayJobsTests
{
    [Fact]
    public void DiggingMinesTilesUsesStaminaAndAtZeroOffersToBuyIt()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, A => A.FindItem(YMAccount.StaminaItemID).ItemCount = 4);
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();

            // Town column 6: dirt, dirt, stone (the piece 901), dirt; four tiles use the four stamina.
            WalkTo(6);
            Input.SetKey(KeyCode.DownArrow, true);
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIBuyStaminaPopup>() != null, 20f), "no buy-stamina popup");
            Input.SetKey(KeyCode.DownArrow, false);
            Assert.Equal(13, Player.GetCurrentPoint().y);
            Assert.True(IsDug(6, 12));
            Assert.False(IsDug(6, 14));

            // The popup came after the save: the server has the piece, the stamina used, the score
            // and the coins the tiles dropped.
            lock (Session.Host.Accounts)
            {
                Assert.Equal(0, Account.FindItem(YMAccount.StaminaItemID).ItemCount);
                Assert.Equal(1, Account.FindItem(901).ItemCount);
                Assert.Equal(4 * 10 + 10, Account.Score);
                YMPacketCounterInfo Coins = Account.Counters.Find(c => c.CounterType == (byte)YMCounterType.YMCT_BG_COIN);
                Assert.Equal(YMAccount.StartMoney + (Coins != null ? Coins.TypeCount : 0), Account.Money);
                Assert.Equal(Account.Money, (int)YMUserDataManager.GetInstance().UserInfo.Money);
            }
            Assert.Equal(0, (int)YMBagManager.GetInstance().GetSameItem(YMAccount.StaminaItemID).ItemCount);
            Assert.Equal(1, (int)YMBagManager.GetInstance().GetSameItem(901).ItemCount);
        }
    }

    [Fact]
    public void O2DrainsBelowTheSurfaceAndRefillsThereAndAFullBagStopsTheDrill()
    {
        using (GameSession Session = new GameSession())
        {
            StartInTown(Session, A => A.MaxBagSize = 1);
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
            int MaxO2 = Player.GetMaxO2();
            Assert.True(MaxO2 > 0);

            // The stone of row 12 fills the bag (weight 1 of 1): the drill stops there.
            WalkTo(6);
            Input.SetKey(KeyCode.DownArrow, true);
            AssertShown(YMDataManager.GetInstance().GetString(9011, "가방이 무거워서 드릴사용이 불가능합니다.", YMLanguageType.Language));
            Input.SetKey(KeyCode.DownArrow, false);
            Assert.Equal(12, Player.GetCurrentPoint().y);
            Assert.Equal(1, YMBagManager.GetInstance().GetBagSize() + YMSaveItemManager.GetInstance().GetModifyBagSize());

            // Three rows down the tank drains; the rocket back to the surface refills it.
            float O2 = Player.GetPlayerInfo().O2;
            GameBoot.RunUntil(() => false, 1f);
            Assert.True(Player.GetPlayerInfo().O2 < O2 - 0.5f, "O2 did not drain below the surface");
            Input.SetKey(KeyCode.UpArrow, true);
            Assert.True(GameBoot.RunUntil(() => Player.GetDepth() == 0, 5f), "the rocket did not reach the surface");
            Input.SetKey(KeyCode.UpArrow, false);
            Assert.True(GameBoot.RunUntil(() => Player.GetPlayerInfo().O2 >= MaxO2, 2f), "O2 did not refill at the surface");
        }
    }

    [Fact]
    public void ItemButtonsAndTheCharacterMenuUseTheItems()
    {
        using (GameSession Session = new GameSession())
        {
            long Bomb = 0, Dynamite = 0, Potion = 0;
            StartInTown(Session, A =>
            {
                A.EquipItems[(int)YMUserEquipType.YMUET_ITEM3] = Bomb = A.Give(2002, 2).ItemUniqueID;
                A.EquipItems[(int)YMUserEquipType.YMUET_ITEM4] = Dynamite = A.Give(2003, 2).ItemUniqueID;
                A.EquipItems[(int)YMUserEquipType.YMUET_ITEM5] = Potion = A.Give(2001, 2).ItemUniqueID;
            });

            // The portal and the teleport are bought in the character menu's other items.
            ViewFile.Call("YMUIMenu.MenuClick");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIMenu>().IsOpen, 10f), "the menu did not open");
            ViewFile.Call("YMUIMenu.MenuCharacterClick");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUICharacterInfoPopup>() != null, 5f), "no character info");
            ViewFile.Call("ETCItemButton:UIButton.OnClick");
            Assert.True(GameBoot.RunUntil(() => GameObject.Find("EtcCardItem(Clone)") != null, 5f), "no other items offered");
            ViewFile.Call("EtcCardItem(Clone)#1:YMUIItemItemCardObject.BuyItemClick");
            Assert.True(GameBoot.RunUntil(() => YMBagManager.GetInstance().GetSameItem(2004) != null || YMBagManager.GetInstance().GetSameItem(2005) != null, 5f), "nothing was bought");
            ViewFile.Call("EtcCardItem(Clone)#2:YMUIItemItemCardObject.BuyItemClick");
            Assert.True(GameBoot.RunUntil(() => YMBagManager.GetInstance().GetSameItem(2004) != null && YMBagManager.GetInstance().GetSameItem(2005) != null, 5f), "the portal and the teleport were not both bought");
            long Portal = YMBagManager.GetInstance().GetSameItem(2004).ItemUniqueID;
            long Teleport = YMBagManager.GetInstance().GetSameItem(2005).ItemUniqueID;
            ViewFile.Call("YMUIItemPopup.ClosePopup");
            ViewFile.Call("YMUICharacterInfoPopup.ClosePopup");
            ViewFile.Call("YMUIMenu.MenuCloseClick");
            Assert.True(GameBoot.RunUntil(() => !YMUIPopupManager.GetInstance().GetIsShowPopup(), 5f), "a popup stayed up");

            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
            YMCharacterEffectManager Effects = Player.GetCharacterEffectManager();
            WalkTo(3);
            Input.SetKey(KeyCode.DownArrow, true);
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint().y == 11, 5f));
            Input.SetKey(KeyCode.DownArrow, false);
            GameBoot.RunUntil(() => false, 1f);

            // The potion tops the tank up.
            float O2 = Player.GetPlayerInfo().O2;
            Assert.True(O2 < Player.GetMaxO2());
            ViewFile.Call("O2Item:YMUIControlItemButton.ItemClick");
            Assert.True(Player.GetPlayerInfo().O2 > O2 && Effects.IsActive(YMEffectType.YMET_HP));

            // The dynamite breaks the tile below after its fuse; the player falls a row.
            ViewFile.Call("DynamiteItem:YMUIControlItemButton.ItemClick");
            Assert.True(Effects.IsActive(YMEffectType.YMET_DYNAMITE));
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint().y == 12 && !Player.IsFalling(), 5f), "the dynamite did not open the row below");
            Assert.True(IsDug(3, 12));

            // The bomb lies there and goes off.
            ViewFile.Call("BombItem:YMUIControlItemButton.ItemClick");
            YMBombObject BombObject = UnityEngine.Object.FindObjectOfType<YMBombObject>();
            Assert.True(BombObject != null && Effects.IsActive(YMEffectType.YMET_BOMB));
            Assert.True(GameBoot.RunUntil(() => !BombObject.gameObject.activeSelf, 5f), "the bomb did not go off");

            // A tap on the character opens its item buttons. The portal takes the player to the
            // start and leaves a way back there; walking in it offers the way back.
            ViewFile.Call("P_Toto(Clone):YMPickingObject.OnPicking");
            GameBoot.RunUntil(() => false, 0.3f);
            ViewFile.Call("PortalButton:YMUIPlayerUIButtonObject.ItemClick");
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint() == YMMapManager.GetInstance().GetStartPosition(), 5f), "the portal did not take the player to the start");
            YMUIPortalMessage Message = null;
            Assert.True(GameBoot.RunUntil(() => (Message = UnityEngine.Object.FindObjectOfType<YMUIPortalMessage>()) != null, 3f), "no way back offered");
            Assert.Equal(YMDataManager.GetInstance().GetString(1900, "", YMLanguageType.Language), Message.MessageLabel.text);
            ViewFile.Call("YMUIPortalMessage.UsePortalClick");
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint() == new YMPoint(3, 12), 5f), "the way back did not lead back");

            // The teleport takes the player to the start.
            ViewFile.Call("P_Toto(Clone):YMPickingObject.OnPicking");
            GameBoot.RunUntil(() => false, 0.3f);
            ViewFile.Call("TeleportButton:YMUIPlayerUIButtonObject.ItemClick");
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint() == YMMapManager.GetInstance().GetStartPosition(), 5f), "the teleport did not take the player to the start");

            // One of each is used, to be saved with the map.
            foreach (long ItemUniqueID in new[] { Bomb, Dynamite, Potion, Portal, Teleport })
            {
                Assert.Equal(1, YMSaveItemManager.GetInstance().GetUsedItem(ItemUniqueID));
            }
        }
    }

    [Fact]
    public void RunningOutOfO2ShowsTheGameOverPopupWhoseResurrectionsBringThePlayerBack()
    {
        using (GameSession Session = new GameSession())
        {
            // Without armour every second below the surface costs 15% more of the tank.
            YMAccount Account = StartInTown(Session, A => A.EquipItems[(int)YMUserEquipType.YMUET_ITEM2] = 0);
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
            Shared.YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;
            WalkTo(6);
            Input.SetKey(KeyCode.DownArrow, true);
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint().y == 12, 5f));
            Input.SetKey(KeyCode.DownArrow, false);
            Assert.True(GameBoot.RunUntil(() => Player.IsDie(), 15f), "the player did not run out of O2");
            Assert.Equal(0f, Player.GetPlayerInfo().O2);

            // The map is saved first (the stone dug, the death counted), then the popup shows.
            Assert.True(GameBoot.RunUntil(() => IsGameOverShown(), 5f), "no game-over popup");
            lock (Session.Host.Accounts)
            {
                Assert.Equal(1, Account.FindItem(901).ItemCount);
                Assert.Contains(Account.Counters, c => c.CounterType == (byte)YMCounterType.YMCT_DIE && c.TypeCount == 1);
            }

            // The penalty one waits for the respawn time, five minutes on; the resurrection item,
            // at its cash price, brings the player back where he died.
            int Price = (YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable).TableData[2006].StoreBuyValue;
            ViewFile.Call("YMUIGameOverPopup.PenaltyResurrectionClick");
            ViewFile.Call("YMUIGameOverPopup.BuyResurrectionClick");
            Assert.True(GameBoot.RunUntil(() => !Player.IsDie(), 5f), "the paid resurrection did not bring the player back");
            Assert.True(Player.GetPlayerInfo().O2 > 0 && Player.GetCurrentPoint().y == 12);
            Assert.Equal(YMAccount.StartCash - Price, UserInfo.Cash);
            lock (Session.Host.Accounts)
            {
                Assert.Equal(YMAccount.StartCash - Price, Account.Cash);
            }

            // Dead again: the cash left is too little for another.
            Assert.True(GameBoot.RunUntil(() => Player.IsDie() && IsGameOverShown(), 15f), "no second game-over popup");
            ViewFile.Call("YMUIGameOverPopup.BuyResurrectionClick");
            AssertShown(YMDataManager.GetInstance().GetString(9019, "", YMLanguageType.Language));
            Assert.Equal(YMAccount.StartCash - Price, UserInfo.Cash);

            // Once the respawn time has come (set back here in place of the wait), the penalty one
            // takes its money and starts the player over at the start.
            int Money = UserInfo.Money;
            YMUserDataManager.GetInstance().PlayerRespawnTime = DateTime.Now;
            ViewFile.Call("YMUIGameOverPopup.PenaltyResurrectionClick");
            Assert.True(GameBoot.RunUntil(() => !Player.IsDie(), 5f), "the penalty resurrection did not bring the player back");
            Assert.Equal(YMMapManager.GetInstance().GetStartPosition(), Player.GetCurrentPoint());
            Assert.Equal(Money - YMPacketDefine.YM_RESURRECTION_PENALTY, UserInfo.Money);
            lock (Session.Host.Accounts)
            {
                Assert.Equal(UserInfo.Money, Account.Money);
            }
        }
    }

    [Fact]
    public void MapProgressIsSavedKeptOnAFailedSaveAndLoadsOnTheNextVisit()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, A => { });
            WalkTo(6);
            Input.SetKey(KeyCode.DownArrow, true);
            Assert.True(GameBoot.RunUntil(() => YMObjectManager.GetInstance().GetLocalPlayer().GetCurrentPoint().y == 12, 5f));
            Input.SetKey(KeyCode.DownArrow, false);
            Assert.True(YMSaveItemManager.GetInstance().IsSameItem(901));

            // The menu saves first. A refused save keeps the stone and the counters for the next
            // one, and the menu stays shut.
            Session.Host.SaveMapError = YMMMPacketSaveMapAck.YMMMPacketResultType.ERROR_DB;
            ViewFile.Call("YMUIMenu.MenuClick");
            Assert.True(GameBoot.RunUntil(() => !YMSaveManager.GetInstance().IsSaving, 5f));
            Assert.True(YMSaveItemManager.GetInstance().IsSameItem(901) && YMUserCounterManager.GetInstance().IsNeedSave());
            Assert.False(UnityEngine.Object.FindObjectOfType<YMUIMenu>().IsOpen);
            lock (Session.Host.Accounts)
            {
                Assert.Null(Account.FindItem(901));
            }

            // The next save goes through: the server has them, and the map is kept on the device.
            Session.Host.SaveMapError = YMMMPacketSaveMapAck.YMMMPacketResultType.NONE;
            GameBoot.RunUntil(() => false, 0.3f);
            ViewFile.Call("YMUIMenu.MenuClick");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIMenu>().IsOpen, 5f), "the menu did not open after the save");
            Assert.False(YMSaveItemManager.GetInstance().IsNeedSave());
            int TileID;
            lock (Session.Host.Accounts)
            {
                Assert.Equal(1, Account.FindItem(901).ItemCount);
                Assert.Equal(3 * 10 + 10, Account.Score);
                Assert.Contains(Account.Counters, c => c.CounterType == (byte)YMCounterType.YMCT_TILE_BG && c.TypeCount == 3);
                TileID = Account.Counters.Find(c => c.CounterType == (byte)YMCounterType.YMCT_TILE_BG).TypeID;
            }

            // A tile counted while a save is on its way goes with the next save.
            YMUserCounterManager Counters = YMUserCounterManager.GetInstance();
            Counters.IncreaseCount(YMCounterType.YMCT_TILE_BG, TileID);
            Counters.GetSaveNewCounter(new YMMMPacketSaveMapReq());
            Counters.IncreaseCount(YMCounterType.YMCT_TILE_BG, TileID);
            Counters.SaveSuccessNewCounter();
            YMMMPacketSaveMapReq NextSave = new YMMMPacketSaveMapReq();
            Counters.GetSaveNewCounter(NextSave);
            Assert.True(Counters.IsNeedSave());
            Assert.Equal(1, NextSave.m_CounterInfos.Find(c => c.TypeID == TileID).TypeCount);
            string MapFile = YMSaveManager.GetInstance().GetSaveFilePath(Account.USN, 100);
            Assert.True(System.IO.File.Exists(MapFile));

            // The next start of the game on this device loads the town from it.
            byte[] Saved = System.IO.File.ReadAllBytes(MapFile);
            Session.Boot(Account.LoginID);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(GameBoot.DataFolder, System.IO.Path.GetFileName(MapFile)), Saved);
            Session.Login();
            Session.WaitInGame(100);
            for (int y = 10; y <= 12; y++)
            {
                Assert.True(IsDug(6, y));
            }
            Assert.False(IsDug(6, 13));
            Assert.False(IsDug(5, 12));
        }
    }

    [Fact]
    public void BombsKillTheBossWhichDropsItsPieceAndOpensTheStagePortal()
    {
        using (GameSession Session = new GameSession())
        {
            StartInTown(Session, A =>
            {
                A.EquipItems[(int)YMUserEquipType.YMUET_ITEM3] = A.Give(2002, 10).ItemUniqueID;
                A.EquipItems[(int)YMUserEquipType.YMUET_ITEM5] = A.Give(2001, 5).ItemUniqueID;
            });

            // The spaceship's third stage is the boss cave, map 2; its boss patrols the cave below.
            ViewFile.Call("Spaceship(Clone):YMPickingObject.OnPicking");
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUISpaceshipPopup>() != null, 5f), "no spaceship popup");
            ViewFile.Call("SpaceshipStage(Clone)#3:YMUISpaceshipStageObject.ChangeMapClick");
            Session.WaitInGame(2);
            YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
            Assert.True(GameBoot.RunUntil(() => Player.GetIsGameStart(), 5f));
            YMMonsterObject Boss = Assert.Single(YMObjectManager.GetInstance().GetMonsterObjects());
            Assert.True(Boss.GetMonsterTableData().IsBoss);

            // Down through the rock into the cave.
            Input.SetKey(KeyCode.DownArrow, true);
            Assert.True(GameBoot.RunUntil(() => Player.GetCurrentPoint().y == 18 && !Player.IsFalling(), 20f), "the player did not reach the cave");
            Input.SetKey(KeyCode.DownArrow, false);

            // Each bomb goes where the boss will be when it goes off (3 seconds at its pace, turning
            // at the cave's ends); the boss bumps into the player on its way.
            YMBombObject BombObject = null;
            float LastX = Boss.GetRealPosition().x, Dir = 1f;
            bool Bumped = false;
            float Clock = 0f, O2 = Player.GetPlayerInfo().O2;
            while (!Boss.IsDie() && Clock < 60f)
            {
                ViewFile.Frame();
                Clock += ViewFile.FrameTime;
                float X = Boss.GetRealPosition().x;
                if (X != LastX)
                {
                    Dir = Math.Sign(X - LastX);
                }
                LastX = X;
                Bumped |= Player.GetPlayerInfo().O2 <= O2 - Boss.CharacterStrong;
                O2 = Player.GetPlayerInfo().O2;
                if (O2 < 30f)
                {
                    ViewFile.Call("O2Item:YMUIControlItemButton.ItemClick");
                }
                float Target = X + Dir * Boss.MaxCharacterSpeed * 3f;
                Target = Target > 1040f ? 2080f - Target : Target < 160f ? 320f - Target : Target;
                int TargetX = (int)Math.Round(Target / 80f);
                int PlayerX = Player.GetCurrentPoint().x;
                Input.SetKey(KeyCode.RightArrow, TargetX > PlayerX);
                Input.SetKey(KeyCode.LeftArrow, TargetX < PlayerX);
                if (TargetX == PlayerX && !Player.IsMoving() && (BombObject == null || !BombObject.gameObject.activeSelf))
                {
                    ViewFile.Call("BombItem:YMUIControlItemButton.ItemClick");
                    BombObject = UnityEngine.Object.FindObjectOfType<YMBombObject>();
                }
            }
            Input.SetKey(KeyCode.RightArrow, false);
            Input.SetKey(KeyCode.LeftArrow, false);
            Assert.True(Boss.IsDie(), "the bombs did not kill the boss");
            Assert.True(Bumped, "the boss never hit the player");
            Assert.True(YMUserDataManager.GetInstance().ClearStage);

            // Its piece drops where it fell; walking onto it picks it up.
            YMMineralObject Drop = UnityEngine.Object.FindObjectOfType<YMMineralObject>();
            Assert.NotNull(Drop);
            Assert.True(GameBoot.RunUntil(() => Drop.transform.position.y <= Player.GetRealPosition().y + 1f, 3f));
            WalkTo((int)Math.Round(Drop.transform.position.x / 80f));
            Assert.True(GameBoot.RunUntil(() => YMSaveItemManager.GetInstance().IsSameItem(953), 3f), "the boss's piece was not picked up");

            // Two seconds after the boss, the portal to the next stage opens at the cave's end.
            Assert.True(GameBoot.RunUntil(() => NextStagePortal() != null, 5f), "no portal to the next stage");
            Assert.True(NextStagePortal().transform.position == YMGlobalFunc.YMConvertYMPointToVector3(YMMapManager.GetInstance().GetEndPosition()));
        }
    }

    #region Playing
    /// <summary>
    /// A player whose account has done the tutorial, set up as Setup says, in the town.
    /// </summary>
    static YMAccount StartInTown(GameSession Session, Action<YMAccount> Setup)
    {
        YMAccount Account = Session.StartInTown(Setup);
        Session.CloseTips();
        Assert.True(GameBoot.RunUntil(() => YMObjectManager.GetInstance().GetLocalPlayer().GetIsGameStart() && !YMUIPopupManager.GetInstance().GetIsShowPopup(), 5f), "the player did not start");
        return Account;
    }

    /// <summary>
    /// No tile left in the cell (broken now, or empty in the map as loaded).
    /// </summary>
    static bool IsDug(int X, int Y)
    {
        YMTile Tile = YMMapManager.GetInstance().GetTile(new YMPoint(X, Y));
        return Tile == null || Tile.GetIsRemove();
    }

    static YMPortalStageObject NextStagePortal()
    {
        System.Collections.Generic.List<GameObject> Portals = (System.Collections.Generic.List<GameObject>)typeof(YMMapManager)
            .GetField("_StagePortals", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(YMMapManager.GetInstance());
        foreach (GameObject Portal in Portals)
        {
            if (Portal.GetComponent<YMPortalStageObject>().IsNextMapPortal)
            {
                return Portal.GetComponent<YMPortalStageObject>();
            }
        }
        return null;
    }

    static bool IsGameOverShown()
    {
        YMUIPopup Top = YMUIPopupManager.GetInstance().GetTopPopup();
        return Top != null && Top.GetUIPopupInfo().PopupType == Shared.YMPopupType.YMPT_GAME_OVER;
    }

    /// <summary>
    /// Runs frames until the text is on screen.
    /// </summary>
    static void AssertShown(string Text)
    {
        Assert.True(GameBoot.RunUntil(() => ViewFile.Show().Contains(Text), 5f), "not shown: " + Text);
    }

    /// <summary>
    /// Holds the arrow towards column X until the player stands in it.
    /// </summary>
    static void WalkTo(int X)
    {
        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        KeyCode Key = X > Player.GetCurrentPoint().x ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Input.SetKey(Key, true);
        bool Reached = GameBoot.RunUntil(() => Player.GetCurrentPoint().x == X, 10f);
        Input.SetKey(Key, false);
        Assert.True(Reached, "the player did not reach column " + X);
        Assert.True(GameBoot.RunUntil(() => !Player.IsMoving(), 2f));
    }
    #endregion
}
