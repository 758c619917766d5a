/*
 * Drives the town's buildings and the menu's popups from the player's side and checks each result
 * in two places: on screen and in the account held by the session's host. Each test opens its own
 * GameSession in a using block. StartInTown prepares the account through an optional Setup
 * callback and then logs in. Buttons are pressed through ViewFile.Call by object and method name.
 * Because the effects arrive over later frames, GameBoot.RunUntil runs the loop until a condition
 * holds or its seconds run out. Client state is read from the manager singletons. Server state is
 * read only while holding a lock on Session.Host.Accounts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using YMStandIn;
using Object = UnityEngine.Object;

/// <summary>
/// The town's buildings and the menu's popups, used as the Player uses them: a tutorial-cleared
/// account (with the items a job needs) logs in to the town, closes the tips, and presses the
/// buttons of the popups; the results are read from the popups' labels, the game's managers and
/// the account on the stand-in server.
/// </summary>
public class TownJobsTests
{
    const int CopperOre = 903;      // a mineral (resource piece): sell price 10, weight 1
    const int Stone = 900;          // a mineral: sell price 1
    /// <summary>
    /// Opening one box removes one and yields exactly one of items 2001, 2002 or 651, as
    /// RandomBoxOpensIntoOneOfItsItems requires.
    /// </summary>
    const int RandomBox = 3001;
    /// <summary>
    /// The town account already wears one of these in equip slot 0: the enchant test finds its name
    /// on the card, and the character test sees two drills once a spare is given.
    /// </summary>
    const int CopperDrill = 1001;   // weapon slot gear
    const int Bomb = 2002;          // 50 money, bomb slot
    const int BigBomb = 2012;       // 200 money, bomb slot, buy level 5

    /// <summary>
    /// Pressing the menu button does not open the menu at once. The menu opens only after the map
    /// has been saved to the host.
    /// </summary>
    [Fact]
    public void MenuSavesFirstThenEachButtonOpensItsPopup()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, null);
            YMUIMenu Menu = Object.FindObjectOfType<YMUIMenu>();

            ViewFile.Call("YMUIMenu.MenuClick");
            // Checked in the same frame as the click, so a menu that opened without waiting for
            // the save would fail here.
            Assert.False(Menu.IsOpen);
            Assert.True(GameBoot.RunUntil(() => Menu.IsOpen, 10f), "the menu did not open");
            // SaveIndex above zero on the host shows that the save reached it before the menu came
            // up.
            Assert.True(OnServer(Session, () => Account.SaveIndex) > 0, "the map was not saved before the menu opened");

            // Buttons and Popups are parallel arrays: entry i of one must match entry i of the
            // other, so they have to be edited together.
            string[] Buttons = { "MenuCharacterClick", "MenuBagClick", "MenuMissionClick", "MenuMailClick", "MenuOptionClick", "MenuBuffClick" };
            Type[] Popups = { typeof(YMUICharacterInfoPopup), typeof(YMUIBagPopup), typeof(YMUIQuestPopup), typeof(YMUIMailPopup), typeof(YMUIOptionPopup), typeof(YMUINewBuffPopup) };
            for (int i = 0; i < Buttons.Length; ++i)
            {
                // Pressing a menu button closes the menu (checked below), so each round has to
                // reopen it first.
                ViewFile.Call("YMUIMenu.MenuClick");
                Assert.True(GameBoot.RunUntil(() => Menu.IsOpen, 10f), "the menu did not open again");
                ViewFile.Call("YMUIMenu." + Buttons[i]);
                YMUIPopup Popup = null;
                // The assignment inside the lambda keeps the popup that was found. The message
                // names both the button and the expected popup type.
                Assert.True(GameBoot.RunUntil(() => (Popup = (YMUIPopup)Object.FindObjectOfType(Popups[i])) != null, 5f), Buttons[i] + " opened no " + Popups[i].Name);
                Assert.False(Menu.IsOpen);
                // The popup is closed through its type name.
                ViewFile.Call(Popups[i].Name + ".ClosePopup");
                // Waiting until the popup is gone ensures the next round's FindObjectOfType cannot
                // find a leftover popup of the same type.
                Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType(Popups[i]) == null, 5f));
            }
        }
    }

    [Fact]
    public void BagSellsTheChosenCountAtTheTablePrice()
    {
        using (GameSession Session = new GameSession())
        {
            // Five ore in the bag. The money is left at the start amount, which the later checks
            // show is 3,000.
            YMAccount Account = StartInTown(Session, a => Give(a, CopperOre, 5));
            YMUIBagPopup Bag = OpenBag();

            // Equipped gear (mineral tab) is not sold.
            ViewFile.Call("YMUIBagPopup.TabClick", "1");
            // The "#1" suffix picks the first object named BagItem(Clone). On this tab that is an
            // item the account is wearing, as the next assert confirms.
            ViewFile.Call("BagItem(Clone)#1:YMUIBagItemIDObject.ItemClick");
            Assert.True(YMUserDataManager.GetInstance().IsEquipItem(Bag.SelectItemInfo.ItemUniqueID));
            ViewFile.Call("YMUIBagPopup.SellButtonClick");
            AssertMiniMessage(1129, "장착중인 아이템은 판매할 수 없습니다.");
            // The refusal opens no sell popup.
            Assert.Null(Object.FindObjectOfType<YMUISellPopup>());

            // The piece tab lists the ore; 3 of 5 are sold at 10 each.
            ViewFile.Call("YMUIBagPopup.TabClick", "0");
            ViewFile.Call("BagItem(Clone)#1:YMUIBagItemIDObject.ItemClick");
            // For a single piece the label shows the table price of 10, and it may update a frame
            // after the click, hence the wait.
            Assert.True(GameBoot.RunUntil(() => Bag.SelectSellPriceValueLabel.text == "10", 2f));
            Assert.Equal(YMDataManager.GetInstance().GetItemName(CopperOre, YMLanguageType.Language), Bag.SelectItemNameLabel.text);
            ViewFile.Call("YMUIBagPopup.SellButtonClick");
            YMUISellPopup Sell = null;
            Assert.True(GameBoot.RunUntil(() => (Sell = Object.FindObjectOfType<YMUISellPopup>()) != null, 5f), "no sell popup");
            // Each press is a down then an up. The count starts at 1, so two presses give 3, and 3
            // × 10 = 30.
            for (int i = 0; i < 2; ++i)
            {
                ViewFile.Call("YMUISellPopup.PlusCountButtonDown");
                ViewFile.Call("YMUISellPopup.PlusCountButtonUp");
            }
            Assert.True(GameBoot.RunUntil(() => Sell.PriceValueLabel.text == "30", 2f));
            Assert.Equal("3", Sell.CountValueLabel.text);
            ViewFile.Call("YMUISellPopup.SellClick");

            // 3,000 + 30 = 3,030. The screen label uses thousands separators.
            Assert.True(GameBoot.RunUntil(() => MoneyLabel() == "3,030", 10f), "the money label did not go up by 30");
            // The client bag keeps 5 − 3 = 2. The host's account is then checked for the same
            // money and count.
            Assert.Equal(2, (int)YMBagManager.GetInstance().GetSameItem(CopperOre).ItemCount);
            Assert.Null(Object.FindObjectOfType<YMUISellPopup>());
            Assert.Equal(3030, OnServer(Session, () => Account.Money));
            Assert.Equal(2, OnServer(Session, () => Account.FindItem(CopperOre).ItemCount));
        }
    }

    [Fact]
    public void BagExtendBuysTheNextBagLevel()
    {
        using (GameSession Session = new GameSession())
        {
            // 1,500 covers the 1,000 for level 2 but leaves 500, which is short of level 3.
            YMAccount Account = StartInTown(Session, a => a.Money = 1500);
            OpenBag();

            ViewFile.Call("YMUIBagPopup.BagExtendClick");
            YMUIBagExtendPopup Extend = null;
            Assert.True(GameBoot.RunUntil(() => (Extend = Object.FindObjectOfType<YMUIBagExtendPopup>()) != null, 5f), "no bag extend popup");
            Assert.Contains("1,000", Extend.BagExtendDescLabel.text);
            ViewFile.Call("YMUIBagExtendPopup.BagExtendClick");
            // Waits both for the client's bag level and for the extend popup to close.
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.BagLevel == 2 && Object.FindObjectOfType<YMUIBagExtendPopup>() == null, 10f), "the bag was not extended");
            // Each extension adds 10 slots to the starting bag size.
            Assert.Equal(YMAccount.StartBagSize + 10, YMBagManager.GetInstance().GetMaxBagSize());
            Assert.True(GameBoot.RunUntil(() => MoneyLabel() == "500", 5f));

            // Level 3 costs 3,000: too much for what is left.
            ViewFile.Call("YMUIBagPopup.BagExtendClick");
            Assert.True(GameBoot.RunUntil(() => (Extend = Object.FindObjectOfType<YMUIBagExtendPopup>()) != null, 5f));
            Assert.Contains("3,000", Extend.BagExtendDescLabel.text);
            ViewFile.Call("YMUIBagExtendPopup.BagExtendClick");
            AssertMiniMessage(9019, "금액이 부족합니다.");

            // After the refused purchase the host's account must still show level 2, the size for
            // level 2 and 500 money.
            lock (Session.Host.Accounts)
            {
                Assert.Equal(2, Account.BagLevel);
                Assert.Equal(YMAccount.StartBagSize + 10, Account.MaxBagSize);
                Assert.Equal(500, Account.Money);
            }
        }
    }

    [Fact]
    public void RandomBoxOpensIntoOneOfItsItems()
    {
        using (GameSession Session = new GameSession())
        {
            // Two boxes, so one is left after opening one.
            YMAccount Account = StartInTown(Session, a => Give(a, RandomBox, 2));
            YMUIBagPopup Bag = OpenBag();

            ViewFile.Call("YMUIBagPopup.TabClick", "2");
            ViewFile.Call("BagItem(Clone)#1:YMUIBagItemIDObject.ItemClick");
            Assert.Equal(RandomBox, Bag.SelectItemInfo.ItemID);
            // On a usable item the multi button reads string P1112.
            Assert.Equal(YMDataManager.GetInstance().GetString((int)YMStr.P1112, "사용"), Bag.MultiButtonObject.ButtonTextLabel.text);
            ViewFile.Call("YMUIBagPopup.MultiButtonClick");

            YMUIMiniMessageBoxItem Got = null;
            // The gained item is shown in a YMUIMiniMessageBoxItem. Its appearance is what marks
            // the open as done.
            Assert.True(GameBoot.RunUntil(() => (Got = Object.FindObjectOfType<YMUIMiniMessageBoxItem>()) != null, 10f), "nothing was shown as gained");
            Assert.Equal(1, (int)YMBagManager.GetInstance().GetSameItem(RandomBox).ItemCount);
            lock (Session.Host.Accounts)
            {
                Assert.Equal(1, Account.FindItem(RandomBox).ItemCount);
                // Single fails if the account holds none or more than one of the three possible
                // rewards. The account must therefore hold none of 2001, 2002 or 651 before the
                // box is opened.
                YMPacket.YMPacketUserItemInfo Gained = Account.Items.Values.Single(i => new[] { 2001, 2002, 651 }.Contains(i.ItemID));
                Assert.Contains(YMDataManager.GetInstance().GetItemName(Gained.ItemID, YMLanguageType.Language), Got.MessageLable.text);
                // The client bag entry for the reward's unique ID must match the count on the
                // host.
                Assert.Equal(Gained.ItemCount, (int)YMBagManager.GetInstance().GetBagItem(Gained.ItemUniqueID).ItemCount);
            }
            // The gained-item box closes by itself within three seconds.
            Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUIMiniMessageBoxItem>() == null, 3f), "the gained item box stayed");
        }
    }

    [Fact]
    public void SellAllMineralsAndTheRateAppPromptOnceADay()
    {
        using (GameSession Session = new GameSession())
        {
            // Level 8 is set because, per the comment below, it makes the rate-app prompt appear.
            // 10 stone at 1 plus 5 ore at 10 come to 60.
            YMAccount Account = StartInTown(Session, a => { a.Level = 8; Give(a, Stone, 10); Give(a, CopperOre, 5); });

            // The sell building is opened by calling OnPicking on its picking object.
            ViewFile.Call("SellResource(Clone):YMPickingObject.OnPicking");
            YMUISellResourcePopup Sell = null;
            Assert.True(GameBoot.RunUntil(() => (Sell = Object.FindObjectOfType<YMUISellResourcePopup>()) != null, 10f), "the building opened no sell popup");
            Assert.EndsWith(" 60", Sell.TotalPriceLabel.text);
            ViewFile.Call("YMUISellResourcePopup.SellItemsClick");
            // After the sale the popup stays open, marks the sale complete and shows a total of 0.
            Assert.True(GameBoot.RunUntil(() => Sell.IsSellCompletion && Sell.TotalPriceLabel.text.EndsWith(" 0"), 10f), "the minerals were not sold");
            Assert.Null(YMBagManager.GetInstance().GetSameItem(CopperOre));
            lock (Session.Host.Accounts)
            {
                // The host adds 60 to the starting 3,000 and removes the stone. The screen then
                // shows 3,060.
                Assert.Equal(YMAccount.StartMoney + 60, Account.Money);
                Assert.Null(Account.FindItem(Stone));
            }
            Assert.True(GameBoot.RunUntil(() => MoneyLabel() == "3,060", 5f));

            // Level 8 and never asked: closing asks to rate the app; "later" puts it off for a day.
            ViewFile.Call("YMUISellResourcePopup.ClosePopup");
            Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUIAssessmentBox>() != null, 5f), "no rate-app prompt");
            ViewFile.Call("YMUIAssessmentBox.CancelButtonClick");
            Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUIAssessmentBox>() == null, 5f));

            // Second visit, with nothing left to sell.
            ViewFile.Call("SellResource(Clone):YMPickingObject.OnPicking");
            Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUISellResourcePopup>() != null, 10f));
            ViewFile.Call("YMUISellResourcePopup.SellItemsClick");
            // Message 1802 is expected when there is nothing to sell.
            AssertMiniMessage(1802, "판매할 수 있는 아이템이 없습니다.");
            ViewFile.Call("YMUISellResourcePopup.ClosePopup");
            // The condition is never true, so this simply runs the loop for one second. That gives
            // a wrongly repeated prompt time to appear before the next assert checks for it.
            GameBoot.RunUntil(() => false, 1f);
            Assert.Null(Object.FindObjectOfType<YMUIAssessmentBox>());
        }
    }

    [Fact]
    public void BankDepositsUpToItsSizeAndWithdraws()
    {
        using (GameSession Session = new GameSession())
        {
            // 60 ore at weight 1 each is 60, ten more than the bank's 50.
            YMAccount Account = StartInTown(Session, a => Give(a, CopperOre, 60));
            YMUIBankPopup Bank = OpenBank();
            // Label format is used/max BW(percent with two decimals).
            Assert.Equal("0/50BW(0.00%)", Bank.BankSizeLabel.text);

            // 60 ore weigh 60: the count chooser stops at the bank's 50.
            ViewFile.Call("BagItem(Clone)#1:YMUIBankItemObject.ItemClick");
            Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUISelectPopup>() != null, 5f), "no count chooser");
            // "All" picks the largest count that fits: min(60 ore, 50 free) = 50.
            ViewFile.Call("YMUISelectPopup.AllSelectCountClick");
            ViewFile.Call("YMUISelectPopup.OKClick");
            // Read without waiting: the chooser's OK updates the label in the same call, before
            // anything is sent to the host.
            Assert.Equal("50/50BW(100.00%)", Bank.BankSizeLabel.text);
            // BankItem requires exactly one active row of each name. The bank list shows the 50
            // moved and the bag list the 10 left.
            Assert.Equal(OreLabel(50), BankItem("BankItem(Clone)").ItemNameLabel.text);
            Assert.Equal(OreLabel(10), BankItem("BagItem(Clone)").ItemNameLabel.text);
            // With the bank full, choosing the ore again is refused with P9028 instead of opening
            // the chooser.
            ViewFile.Call("BagItem(Clone)#1:YMUIBankItemObject.ItemClick");
            AssertMiniMessage((int)YMStr.P9028, "더 이상 창고에 넣을 수 없습니다.");

            // Moves between bag and bank stay pending until Apply. The wait that follows checks
            // both client managers.
            ViewFile.Call("YMUIBankPopup.ApplyBankClick");
            Assert.True(GameBoot.RunUntil(() => YMBankManger.GetInstance().BankItems.Count == 1 && YMBagManager.GetInstance().GetSameItem(CopperOre).ItemCount == 10, 10f), "the deposit was not applied");
            lock (Session.Host.Accounts)
            {
                // On the host the bank holds a single stack of 50 and the bag the remaining 10.
                Assert.Equal(50, Account.Bank.Values.Single().ItemCount);
                Assert.Equal(10, Account.FindItem(CopperOre).ItemCount);
            }

            // Everything back to the bag.
            ViewFile.Call("BankItem(Clone)#1:YMUIBankItemObject.TotalItemClick");
            ViewFile.Call("YMUIBankPopup.ApplyBankClick");
            Assert.True(GameBoot.RunUntil(() => YMBankManger.GetInstance().BankItems.Count == 0 && YMBagManager.GetInstance().GetSameItem(CopperOre).ItemCount == 60, 10f), "the withdrawal was not applied");
            // After the withdrawal the bank is empty again at 0/50 and the bag row shows all 60.
            Assert.Equal("0/50BW(0.00%)", Bank.BankSizeLabel.text);
            Assert.Equal(OreLabel(60), BankItem("BagItem(Clone)").ItemNameLabel.text);
            lock (Session.Host.Accounts)
            {
                Assert.Empty(Account.Bank);
                Assert.Equal(60, Account.FindItem(CopperOre).ItemCount);
            }
        }
    }

    [Fact]
    public void BankExtendBuysTheNextBankLevel()
    {
        using (GameSession Session = new GameSession())
        {
            // No setup: the account keeps its starting 3,000.
            YMAccount Account = StartInTown(Session, null);
            YMUIBankPopup Bank = OpenBank();

            ViewFile.Call("YMUIBankPopup.BankExtendClick");
            YMUIBankExtendPopup Extend = null;
            Assert.True(GameBoot.RunUntil(() => (Extend = Object.FindObjectOfType<YMUIBankExtendPopup>()) != null, 5f), "no bank extend popup");
            // Level 2 costs 2,000, so 1,000 remains.
            Assert.Contains("2,000", Extend.BankExtendDescLabel.text);
            ViewFile.Call("YMUIBankExtendPopup.BankExtendClick");
            // The capacity rises by 10, from 50 to 60, and the label shows it once the popup has
            // closed.
            Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUIBankExtendPopup>() == null && Bank.BankSizeLabel.text == "0/60BW(0.00%)", 10f), "the bank was not extended");
            Assert.Equal("Lv. 2", Bank.BankLevelLabel.text);
            Assert.True(GameBoot.RunUntil(() => MoneyLabel() == "1,000", 5f));
            lock (Session.Host.Accounts)
            {
                Assert.Equal(2, Account.BankLevel);
                // The host's size and money must agree with the screen: start size + 10 and 3,000
                // − 2,000.
                Assert.Equal(YMAccount.StartBankSize + 10, Account.MaxBankSize);
                Assert.Equal(YMAccount.StartMoney - 2000, Account.Money);
            }
        }
    }

    [Fact]
    public void CharacterInfoSlotEquipsAndUnequipsAMineral()
    {
        using (GameSession Session = new GameSession())
        {
            YMPacket.YMPacketUserItemInfo Spare = null;
            // The lambda keeps the added row so its unique ID can pick the spare's card.
            YMAccount Account = StartInTown(Session, a => Spare = Give(a, CopperDrill, 1));
            OpenMenuPopup<YMUICharacterInfoPopup>("MenuCharacterClick");
            ViewFile.Call("EquipDrillButton:YMUICharacterUserItemObject.ItemClick");
            // Both drills are listed: the one already worn in slot 0 and the spare.
            Assert.True(GameBoot.RunUntil(() => All<YMUIMineralItemCardObject>().Length == 2, 5f), "the drill slot did not list both drills");
            // Cards are matched by the unique ID of the bag item behind them, because both cards
            // show the same item.
            YMUIMineralItemCardObject Card = All<YMUIMineralItemCardObject>().Single(c => c._BagItemObject.ItemUniqueID == Spare.ItemUniqueID);
            // Strings 1353 and 1354 are the button texts for equip and unequip. The card shows the
            // first while the item is not worn and the second while it is.
            string EquipText = YMDataManager.GetInstance().GetString(1353, "착용", YMLanguageType.Language);
            string UnEquipText = YMDataManager.GetInstance().GetString(1354, "해제", YMLanguageType.Language);
            Assert.True(GameBoot.RunUntil(() => Card.EquipButtonTextLabel.text == EquipText, 2f));

            // Called on the chosen card itself, because a name-based call cannot tell the two
            // identical cards apart.
            Card.EquipItemClick();
            // Equipping the spare replaces the worn drill in slot 0.
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.EquipItem[0] == Spare.ItemUniqueID, 10f), "the spare drill was not equipped");
            Assert.True(GameBoot.RunUntil(() => Card.EquipButtonTextLabel.text == UnEquipText, 2f));
            Assert.Equal(Spare.ItemUniqueID, OnServer(Session, () => Account.EquipItems[0]));

            // A second click on the same card empties slot 0, which reads as 0 on both client and
            // host.
            Card.EquipItemClick();
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.EquipItem[0] == 0, 10f), "the drill was not unequipped");
            Assert.True(GameBoot.RunUntil(() => Card.EquipButtonTextLabel.text == EquipText, 2f));
            Assert.Equal(0, OnServer(Session, () => Account.EquipItems[0]));
        }
    }

    [Fact]
    public void ItemShopChecksLevelAndMoneyAndEquipsIntoAnEmptySlot()
    {
        using (GameSession Session = new GameSession())
        {
            // 240 covers a Bomb (50) and leaves 190, under the Big Bomb's 200.
            YMAccount Account = StartInTown(Session, a => a.Money = 240);
            OpenMenuPopup<YMUICharacterInfoPopup>("MenuCharacterClick");
            ViewFile.Call("ItemBombButton:YMUICharacterUserItemIDObject.ItemClick");
            // The bomb slot lists the two bombs on sale.
            Assert.True(GameBoot.RunUntil(() => All<YMUIItemItemCardObject>().Length == 2, 5f), "the bomb slot did not list the bombs");

            // The cards follow the store order: Bomb, then Big Bomb (level 5).
            ViewFile.Call("CardItem(Clone)#2:YMUIItemItemCardObject.BuyItemClick");
            // With 240 the Big Bomb's 200 is affordable, so the refusal here comes from its level
            // requirement.
            AssertMiniMessage(95, "레벨이 낮아서 구매할 수 없습니다.");

            ViewFile.Call("CardItem(Clone)#1:YMUIItemItemCardObject.BuyItemClick");
            // The bought bomb goes straight into the empty bomb slot, YMUET_ITEM3.
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.EquipItem[(int)YMPacket.YMUserEquipType.YMUET_ITEM3] > 0, 10f), "the bought bomb was not equipped");
            YMBagItemObject Bought = YMBagManager.GetInstance().GetSameItem(Bomb);
            Assert.Equal(1, (int)Bought.ItemCount);
            Assert.Equal(Bought.ItemUniqueID, YMUserDataManager.GetInstance().UserInfo.EquipItem[(int)YMPacket.YMUserEquipType.YMUET_ITEM3]);
            // 240 − 50 = 190, shown without a thousands separator.
            Assert.True(GameBoot.RunUntil(() => MoneyLabel() == "190", 5f));
            lock (Session.Host.Accounts)
            {
                Assert.Equal(190, Account.Money);
                Assert.Equal(Bought.ItemUniqueID, Account.EquipItems[(int)YMPacket.YMUserEquipType.YMUET_ITEM3]);
            }

            ViewFile.Call("CardItem(Clone)#2:YMUIItemItemCardObject.BuyItemClick");
            // With 190 against 200 the test expects the money message 9019, not the level message
            // 95.
            AssertMiniMessage(9019, "금액이 부족합니다.");
            // The refused purchase adds no Big Bomb to the bag.
            Assert.Null(YMBagManager.GetInstance().GetSameItem(BigBomb));
        }
    }

    [Fact]
    public void EnchantBuildingEnchantsTheDrillTwiceAndRefusesWithoutTheMoney()
    {
        using (GameSession Session = new GameSession())
        {
            // No defence item is worn.
            YMAccount Account = StartInTown(Session, a => { a.Money = 300; a.EquipItems[2] = 0; });
            ViewFile.Call("Enchant(Clone):YMPickingObject.OnPicking");
            YMUIEnchantGradePopup Popup = null;
            Assert.True(GameBoot.RunUntil(() => (Popup = Object.FindObjectOfType<YMUIEnchantGradePopup>()) != null, 10f), "the building opened no enchant popup");
            YMUIItemCardObject Card = Popup.GetComponentInChildren<YMUIItemCardObject>();
            Assert.Equal(YMDataManager.GetInstance().GetItemName(CopperDrill, YMLanguageType.Language), Card.NameLabel.text);
            // The first step costs 100 and is shown at a 100% chance.
            Assert.Equal(("100", "100%"), (Popup.UIBuyTypeObject.BuyValueLabel.text, Popup.PercentLabel.text));

            // Steps 1 and 2 cost 100 and 200 and add 10% and 20% to the drill's 10.
            ViewFile.Call("YMUIEnchantGradePopup.EnchantButtonClick");
            // After a success the card reads +1 and the next cost reads 200.
            Assert.True(GameBoot.RunUntil(() => Popup.SucceedObject.activeInHierarchy, 10f), "the first step showed no success");
            Assert.Equal(("+1", "200"), (Card.EnchantLabel.text, Popup.UIBuyTypeObject.BuyValueLabel.text));
            ViewFile.Call("YMUIEnchantGradePopup.EnchantButtonClick");
            Assert.True(GameBoot.RunUntil(() => Card.EnchantLabel.text == "+2" && Popup.SucceedObject.activeInHierarchy, 10f), "the second step showed no success");
            // 12 is 10 plus 20% of 10. The +2 percentage is taken from the base value and does not
            // add to the +1 step's 10% (which would give 13).
            Assert.Contains(" 12", Card.AbilityLabel.text);
            lock (Session.Host.Accounts)
            {
                // On the host the worn drill has two enchants and all 300 money is spent.
                Assert.Equal(2, Account.GetItem(Account.EquipItems[0]).EnchantCount);
                Assert.Equal(0, Account.Money);
            }

            // The empty defence slot blanks the card; the drill picked again shows its level.
            ViewFile.Call("YMUIEnchantGradePopup.SelectEquipClick", "2");
            ViewFile.Call("YMUIEnchantGradePopup.SelectEquipClick", "0");
            // After the empty slot blanks the card, choosing the drill again must bring its level
            // label back.
            Assert.True(Card.LevelValueLabel.gameObject.activeSelf);

            // The O2 tank's first step: no money left.
            ViewFile.Call("YMUIEnchantGradePopup.SelectEquipClick", "1");
            ViewFile.Call("YMUIEnchantGradePopup.EnchantButtonClick");
            AssertMiniMessage(9019, "금액이 부족합니다.");
            ViewFile.Call("YMUIEnchantGradePopup.ClosePopup");

            YMUICharacterInfoPopup Info = OpenMenuPopup<YMUICharacterInfoPopup>("MenuCharacterClick");
            // The character stats show the enchanted drill's 12 inside the label's markup.
            Assert.True(GameBoot.RunUntil(() => Info.CharacterInfoObject.StrongValueLabel.text.Contains("] + 12[-]"), 5f), "the stats do not show the enchanted drill");
        }
    }

    #region Helpers
    /// <summary>
    /// A tutorial-cleared account, set up as the job needs, logged in to the town with the tips
    /// closed. Returns the account on the server.
    /// </summary>
    static YMAccount StartInTown(GameSession Session, Action<YMAccount> Setup)
    {
        // Setup may be null. It is applied to the host's account before login.
        YMAccount Account = Session.StartInTown(Setup);
        // The tips cover the town, so they are closed before any test presses a button.
        Session.CloseTips();
        return Account;
    }

    static YMPacket.YMPacketUserItemInfo Give(YMAccount Account, int ItemID, int Count)
    {
        // Adds the items using the account's own item data. The returned row lets a test keep the
        // new item's unique ID.
        return Account.AddItem(Account.GetItemData(ItemID), Count);
    }

    static T OnServer<T>(GameSession Session, Func<T> Read)
    {
        // Every read of the host's accounts in these tests holds this same lock, including the
        // inline lock blocks.
        lock (Session.Host.Accounts)
        {
            return Read();
        }
    }

    /// <summary>
    /// Opens the menu (it saves first) and presses one of its buttons.
    /// </summary>
    static T OpenMenuPopup<T>(string Button) where T : YMUIPopup
    {
        ViewFile.Call("YMUIMenu.MenuClick");
        // Assumes the town scene has a YMUIMenu. The popup is searched for only after the menu is
        // open.
        Assert.True(GameBoot.RunUntil(() => Object.FindObjectOfType<YMUIMenu>().IsOpen, 10f), "the menu did not open");
        ViewFile.Call("YMUIMenu." + Button);
        T Popup = null;
        Assert.True(GameBoot.RunUntil(() => (Popup = Object.FindObjectOfType<T>()) != null, 5f), Button + " opened no " + typeof(T).Name);
        return Popup;
    }

    static YMUIBagPopup OpenBag()
    {
        return OpenMenuPopup<YMUIBagPopup>("MenuBagClick");
    }

    static YMUIBankPopup OpenBank()
    {
        // Buildings are opened by picking their clone by name, not through the menu.
        ViewFile.Call("Bank(Clone):YMPickingObject.OnPicking");
        YMUIBankPopup Bank = null;
        Assert.True(GameBoot.RunUntil(() => (Bank = Object.FindObjectOfType<YMUIBankPopup>()) != null, 10f), "the bank building opened no bank");
        return Bank;
    }

    /// <summary>
    /// The active components of type T under the UI roots.
    /// </summary>
    static T[] All<T>()
    {
        // Searches under both popup roots. GetComponentsInChildren without includeInactive returns
        // only components on active objects.
        return new[] { YMUIPopup.PopupRootName, YMUIPopup.PopupTopRootName }.SelectMany(r => GameObject.Find(r).GetComponentsInChildren<T>()).ToArray();
    }

    static YMUIBankItemObject BankItem(string Name)
    {
        // Single fails unless exactly one active object has this name. The bank and bag lists each
        // hold one ore row in the bank test.
        return All<YMUIBankItemObject>().Single(i => i.gameObject.name == Name && i.gameObject.activeSelf);
    }

    static string OreLabel(int Count)
    {
        // Matches the row label format "name (count)", for example the name followed by " (50)".
        return YMDataManager.GetInstance().GetItemName(CopperOre, YMLanguageType.Language) + " (" + Count + ")";
    }

    /// <summary>
    /// The money shown on the game screen.
    /// </summary>
    static string MoneyLabel()
    {
        // The test reads the label's text instead of a number, so callers compare with the
        // formatted form such as "3,030".
        return Object.FindObjectOfType<YMUIGameScene>().UIMoneyAni.NumberLabel.text;
    }

    /// <summary>
    /// A mini message with the game's string StringID is up.
    /// </summary>
    static void AssertMiniMessage(int StringID, string Default)
    {
        // The text is looked up with Default as the fallback and compared exactly.
        string Text = YMDataManager.GetInstance().GetString(StringID, Default, YMLanguageType.Language);
        // Passes if any visible mini message box shows this text, so a box still up from an
        // earlier step with the same text would also match.
        Assert.True(GameBoot.RunUntil(() => All<YMUIMiniMessageBox>().Any(m => m.MessageLable.text == Text), 5f), "no message: " + Text);
    }
    #endregion
}
