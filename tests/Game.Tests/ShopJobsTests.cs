using System;
using System.Linq;
using UnityEngine;
using Xunit;
using YMPacket;
using YMStandIn;

/// <summary>
/// The town's shops and workshops as a player uses them: the popups opened from the buildings, the
/// game UI and the menu, their buttons called as the Player calls them, against the stand-in servers.
/// </summary>
public class ShopJobsTests
{
    const int CopperOre = 903;      // a resource piece, 50 exp
    const int CopperPiece = 953;    // 100 money in the buy-card popup
    const int CopperDrill = 1001;   // grade 1, the starting drill
    const int CopperDrill2 = 1002;  // grade 2, made by compose or upgrade
    /// <summary>
    /// Nana's piece and Nana herself; the character test gives five pieces and the card then
    /// reports 5 / 5 and lets her be made.
    /// </summary>
    const int NanaPiece = 651;
    const int Nana = 601;

    [Fact]
    public void MineralEnchantLevelsUpAndUpgradesBuyingTheMissingPieces()
    {
        using (GameSession Session = new GameSession())
        {
            // The ten ores are one more than the level-up needs, so one is left afterwards and the
            // server check can read the ore's count rather than a missing entry.
            YMAccount Account = StartInTown(Session, a => a.AddItem(a.GetItemData(CopperOre), 10));
            // Equip slot 0 holds the drill's unique ID; it is read on the server, under the lock,
            // so the bag lookups further down find the same item.
            long Drill = OnServer(Session, () => Account.EquipItems[0]);
            OpenDrillCards();
            // The first card in the drill list is the equipped starting drill, which is the one
            // that levels up and is upgraded.
            ViewFile.Call("CardItem(Clone)#1:YMUIMineralItemCardObject.EnchantItemClick");
            YMUIMineralEnchantPopup Popup = WaitFor<YMUIMineralEnchantPopup>();

            // Below level 10 the upgrade tab refuses.
            ViewFile.Call("UpgradeTab:YMUIMineralEnchantToggle.OnClick");
            // Level 10 is required before an upgrade, and the starting drill is below it, so the
            // popup must stay on the level-up tab.
            WaitShown("선택중인 카드가 10 레벨이 아닙니다.");
            Assert.Equal(YMUIMineralEnchantTabType.MINERAL_LEVEL_UP, Popup.CurrentTabType);

            // Level-up: nine ores (450 exp, 1 money each) take the drill to level 10.
            ViewFile.Call("BagItem(Clone):YMUIMineralEnchantItemObject.ItemClick");
            WaitFor<YMUISelectPopup>();
            ViewFile.Call("YMUISelectPopup.AllSelectCountClick");
            ViewFile.Call("YMUISelectPopup.OKClick");
            // Nine ores at 50 exp each make 450 exp, and at 1 money per exp the price label reads
            // 450.
            Assert.True(GameBoot.RunUntil(() => Popup.UITabLevelUp.UIBuyTypeObject.BuyValueLabel.text == "450", 5f), "the level-up price");
            ViewFile.Call("YMUIMineralEnchantTabLevelUp.ComposeItemExpClick");
            Assert.True(GameBoot.RunUntil(() => YMBagManager.GetInstance().GetBagItem(Drill).Exp == 450, 10f), "the level-up was not applied");
            // The server should have the 450 exp on the drill, 2550 money, which is 450 below the
            // amount the account starts with in the other tests, and one ore left of the ten.
            Assert.Equal((450, 2550, 1), OnServer(Session, () => (Account.GetItem(Drill).Exp, Account.Money, Account.FindItem(CopperOre).ItemCount)));
            // 450 exp takes the drill to level 10, the top level, so the gauge shows MAX instead
            // of a number.
            Assert.True(GameBoot.RunUntil(() => Popup.UITabLevelUp.UILevelGaugeObject.LevelLabel.text == "MAX", 5f), "the drill's level");

            // Upgrade: without the three copper pieces the server refuses; they are bought from the
            // material's buy-card popup, then the drill becomes Copper Drill II in its slot.
            ViewFile.Call("UpgradeTab:YMUIMineralEnchantToggle.OnClick");
            Assert.Equal(YMUIMineralEnchantTabType.MINERAL_UPGRADE, Popup.CurrentTabType);
            // Pressing upgrade before buying shows the missing-material message, which has to be
            // closed before the material slot is pressed.
            ViewFile.Call("YMUIMineralEnchantTabUpgrade.UpgradeItemClick");
            WaitShown("재료 아이템이 부족합니다.");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            // The upgrade needs three copper pieces; each round opens the buy card from the second
            // material slot and buys one at 100 money.
            for (int i = 1; i <= 3; i++)
            {
                ViewFile.Call("Material(Clone)#2:YMUIMineralEnchantUpgradeMaterialObject.Select");
                WaitFor<YMUIBuyCardPopup>();
                ViewFile.Call("YMUIBuyCardPopup.BuyItemClick");
                // The piece is absent from the bag until the first purchase, so the
                // null-conditional makes the wait keep polling; the count must equal the round
                // number, 1 after the first buy and 3 after the last.
                Assert.True(GameBoot.RunUntil(() => YMBagManager.GetInstance().GetSameItem(CopperPiece)?.ItemCount == i, 10f), "piece " + i + " was not bought");
            }
            ViewFile.Call("YMUIMineralEnchantTabUpgrade.UpgradeItemClick");
            Assert.True(GameBoot.RunUntil(() => Popup.GetSelectItemObject().ItemID == CopperDrill2, 10f), "the upgrade was not applied");
            // 2550 less three pieces at 100 each and the upgrade's own price comes to 1950; the
            // pieces are used up, so the sum of their counts is 0, and the slot now holds the
            // grade-2 drill.
            Assert.Equal((CopperDrill2, 1950, 0), OnServer(Session, () => (Account.GetItem(Account.EquipItems[0]).ItemID, Account.Money, CountOnServer(Account, CopperPiece))));
            // The upgraded drill keeps its equip slot, and the client's slot 0 must carry the same
            // unique ID as the server's.
            Assert.Equal(OnServer(Session, () => Account.EquipItems[0]), YMUserDataManager.GetInstance().UserInfo.EquipItem[0]);
            WaitShown("'Copper Drill II'(1)을(를) 획득 하였습니다.");
        }
    }

    [Fact]
    public void ComposeMakesADrillFromPiecesAndMergesTwoDrills()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, a =>
            {
                // A second copper drill, given 450 exp so it is at level 10, becomes the card that
                // is merged; the equipped starting drill is left unchanged.
                a.AddItem(a.GetItemData(CopperDrill), 1).Exp = 450;
                a.AddItem(a.GetItemData(CopperPiece), 2);
            });
            OpenDrillCards();

            // From pieces: the first recipe (the tutorial drill) lacks its piece; the copper drill's
            // takes two copper pieces and 100 money.
            ViewFile.Call("YMUIMineralPopup.CreateCardClick");
            WaitFor<YMUIComposePopup>();
            // The first recipe is pressed without its piece, so the server replies with the
            // missing-material message; that box is closed before the second recipe is chosen.
            ViewFile.Call("YMUIComposePopup.ComposeItemClick");
            WaitShown("재료 아이템이 부족합니다.");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            ViewFile.Call("ComposeItem(Clone)#2:YMUIComposeItemObject.ItemClick");
            ViewFile.Call("YMUIComposePopup.ComposeItemClick");
            WaitShown("'Copper Drill'(1)을(를) 획득 하였습니다.");
            // The three copper drills are the starting one, the one from setup and the new one;
            // the two pieces are used up and money falls by the recipe's 100.
            Assert.Equal((3, 2900, 0), OnServer(Session, () => (CountOnServer(Account, CopperDrill), Account.Money, CountOnServer(Account, CopperPiece))));
            ViewFile.Call("YMUIComposePopup.ClosePopup");

            // Two drills into one: the level-10 drill with a material picked from the card list (the
            // preselected one is the equipped drill, which the server refuses).
            WaitFor<YMUIMineralPopup>();
            // The second card is the 450-exp drill from setup, which the assertion on its exp
            // confirms before any tab is used.
            ViewFile.Call("CardItem(Clone)#2:YMUIMineralItemCardObject.EnchantItemClick");
            YMUIMineralEnchantPopup Popup = WaitFor<YMUIMineralEnchantPopup>();
            Assert.Equal(450, Popup.GetSelectItemObject().Exp);
            ViewFile.Call("ComposeTab:YMUIMineralEnchantToggle.OnClick");
            Assert.Equal(YMUIMineralEnchantTabType.MINERAL_COMPOSE, Popup.CurrentTabType);
            // The compose tab first offers the equipped drill as material, and the server refuses
            // it with the cannot-compose message.
            ViewFile.Call("YMUIMineralEnchantTabCompose.ComposeItemClick");
            WaitShown("조합을 할 수 없습니다.");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            ViewFile.Call("YMUIMineralEnchantTabCompose.MaterialSelectClick");
            WaitFor<YMUICardSelectPopup>();
            // The card chosen in the selection popup replaces the preselected material, and then
            // the compose is accepted.
            ViewFile.Call("CardItem(Clone):YMUISelectItemCardObject.ItemClick");
            ViewFile.Call("YMUIMineralEnchantTabCompose.ComposeItemClick");
            Assert.True(GameBoot.RunUntil(() => Popup.GetSelectItemObject().ItemID == CopperDrill2, 10f), "the compose was not applied");
            // The two copper drills merged leave one copper drill and one grade-2 drill; money
            // drops from 2900 to 2400, a compose price of 500.
            Assert.Equal((1, 1, 2400), OnServer(Session, () => (CountOnServer(Account, CopperDrill), CountOnServer(Account, CopperDrill2), Account.Money)));
            // The equipped drill was not a party to the merge, so the client's slot 0 still points
            // at a grade-1 copper drill.
            Assert.Equal(CopperDrill, YMBagManager.GetInstance().GetBagItem(YMUserDataManager.GetInstance().UserInfo.EquipItem[0]).ItemID);
        }
    }

    [Fact]
    public void CharactersAreMadeChangedAndEnchanted()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, a =>
            {
                a.AddItem(a.GetItemData(NanaPiece), 5);
                // The 350 exp on the selected character (Toto) is what the enchant later moves
                // over to Nana.
                a.SelectCharacter.EXP = 350;
            });
            // Toto's serial is read before the switch, because SelectCharacterSN changes once Nana
            // is chosen.
            long Toto = OnServer(Session, () => Account.SelectCharacterSN);
            ViewFile.Call("YMUIMenu.MenuClick");
            ViewFile.Call("YMUIMenu.MenuCharacterClick");
            WaitFor<YMUICharacterInfoPopup>();
            ViewFile.Call("CharacterCard:YMUICharacterInfoCardObject.CharacterCardClick");
            WaitFor<YMUICharacterPopup>();
            // The cards fill in their labels over a few frames, so the check reads ViewFile.Show
            // only after 0.2 seconds of frames.
            GameBoot.RunUntil(() => false, 0.2f);
            string Cards = ViewFile.Show();
            Assert.Contains("\"Toto\"", Cards);
            Assert.Contains("\"소환 가능\"", Cards);
            Assert.Contains("\"5 / 5\"", Cards);

            // Nana is made from her five pieces, then chosen.
            ViewFile.Call("CharacterCard(Clone)#2:YMUICharacterCardPopupObject.ComposeCharacterClick");
            // The new character comes back as an entry in CharacterList; her serial number is only
            // known from that entry, so it is looked up by item ID.
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().CharacterList.Values.Any(c => c.ItemID == Nana), 10f), "Nana was not made");
            long NanaSN = YMUserDataManager.GetInstance().CharacterList.Values.Single(c => c.ItemID == Nana).CharacterSN;
            ViewFile.Call("CharacterCard(Clone)#2:YMUICharacterCardPopupObject.ChangeCharacterClick");
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.SelectCharacterSN == NanaSN, 10f), "Nana was not chosen");
            Assert.Equal(NanaSN, OnServer(Session, () => Account.SelectCharacterSN));
            // Nana again: she is in use, so nothing is sent and the waiting overlay stays hidden.
            ViewFile.Call("CharacterCard(Clone)#2:YMUICharacterCardPopupObject.ChangeCharacterClick");
            // A single frame is enough for a waiting overlay to appear if a request had been sent;
            // its absence shows the repeated choice sent nothing.
            ViewFile.Frame();
            Assert.Null(UnityEngine.Object.FindObjectOfType<YMUIWaiting>());

            // Enchant: no material picked yet, then Toto's 350 exp move to Nana for 2 money each.
            ViewFile.Call("CharacterCard(Clone)#2:YMUICharacterCardPopupObject.EnchantItemClick");
            YMUICharacterEnchantPopup Enchant = WaitFor<YMUICharacterEnchantPopup>();
            // Pressing enchant before a material is picked only brings up the pick-a-character
            // prompt.
            ViewFile.Call("YMUICharacterEnchantPopup.ComposeItemClick");
            WaitShown("경험치 이전할 캐릭터를 선택하세요");
            ViewFile.Call("YMUICharacterEnchantPopup.MaterialSelectClick");
            WaitFor<YMUICardSelectPopup>();
            ViewFile.Call("CardItem(Clone):YMUISelectItemCardObject.ItemClick");
            // 350 exp at 2 money each makes a price of 700.
            Assert.Equal("700", Enchant.UIBuyTypeObject.BuyValueLabel.text);
            ViewFile.Call("YMUICharacterEnchantPopup.ComposeItemClick");
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().CharacterList[NanaSN].EXP == 350, 10f), "the exp did not move");
            // The exp moves in full, 350 to Nana and 0 left on Toto; the server's money reads 2200
            // after the character making and the 700 of the enchant.
            Assert.Equal((350, 0, 2200), OnServer(Session, () => (Account.Characters[NanaSN].EXP, Account.Characters[Toto].EXP, Account.Money)));
            // 350 exp puts Nana at level 3, which the gauge reports as Lv.3.
            Assert.True(GameBoot.RunUntil(() => Enchant.CurrentCharLeveGaugeObject.LevelLabel.text == "Lv.3", 5f), "Nana's level");
        }
    }

    [Fact]
    public void CashShopSellsCoinsAndBoxesAndCashGoesToBillingWhichIsUnpaid()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, null);
            ViewFile.Call("CashShop(Clone):YMPickingObject.OnPicking");
            WaitFor<YMUICashShopPopup>();

            // Coins for 10 cash, after the confirmation.
            ViewFile.Call("CoinItem(Clone):YMUICoinItemObject.ItemClick");
            WaitShown("정말로 구입하시겠습니까?");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.Money == 4000, 10f), "the coins did not come");
            // The coin pack gives 1000 money for 10 cash: 3000 becomes 4000 and cash goes from 100
            // to 90.
            Assert.Equal((4000, 90), OnServer(Session, () => (Account.Money, Account.Cash)));

            // A random box: its contents listed, bought for 10 cash.
            ViewFile.Call("RandomBox(Clone):YMUIRandomBoxObject.ItemClick");
            YMUIItemListPopup List = WaitFor<YMUIItemListPopup>();
            Assert.Equal("Random Box", List.TitleLabel.text);
            GameBoot.RunUntil(() => false, 0.2f);
            string Contents = ViewFile.Show();
            Assert.Contains("\"Nana Piece(5)\"", Contents);
            // Two entries, at 70% and 30%, are the box's listed odds; only the leading space and
            // trailing quote of each label are matched.
            Assert.Contains(" 70.000%\"", Contents);
            Assert.Contains(" 30.000%\"", Contents);
            ViewFile.Call("YMUIItemListPopup.BuyItemClick");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Assert.True(GameBoot.RunUntil(() => YMBagManager.GetInstance().GetSameItem(3001) != null, 10f), "the box did not come");
            // The box costs 10 cash more, so 90 becomes 80.
            Assert.Equal(80, OnServer(Session, () => Account.Cash));
            ViewFile.Call("YMUIItemListPopup.ClosePopup");

            // The boss box lists its contents but sells only after its boss is captured.
            ViewFile.Call("BossBox(Clone):YMUIBossBoxObject.ItemClick");
            // The popup is looked up afresh with a null-conditional because it may not exist yet
            // on the first frames after the click.
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUIItemListPopup>()?.TitleLabel.text == "Boss Box", 10f), "no boss box list");
            ViewFile.Call("YMUIItemListPopup.BuyItemClick");
            WaitShown("Mole King 포획 후 구매 가능");
            ViewFile.Call("YMUIItemListPopup.ClosePopup");

            // Gems are real money: the payload comes from the lobby server, billing has no store,
            // and the game says so; no cash is added.
            ViewFile.Call("CashItem(Clone):YMUICashItemObject.ItemClick");
            // The gem purchase fails with the cannot-buy message, and cash is checked on both
            // sides to be still 80.
            WaitShown("현재 구매할 수 없습니다.");
            Assert.Equal(80, OnServer(Session, () => Account.Cash));
            Assert.Equal(80, (int)YMUserDataManager.GetInstance().UserInfo.Cash);
        }
    }

    [Fact]
    public void OutOfStaminaTheBuyStaminaPopupSellsStaminaForCash()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, a =>
            {
                a.FindItem(YMAccount.StaminaItemID).ItemCount = 0;
                // With 7 cash one stamina purchase at 5 cash is possible and a second is not.
                a.Cash = 7;
            });

            // Drilling without stamina brings up the popup.
            Input.SetKey(KeyCode.DownArrow, true);
            // Holding down drills at once with zero stamina, so the popup opens without walking
            // anywhere first; the key is released afterwards so the drill stops.
            YMUIBuyStaminaPopup Popup = WaitFor<YMUIBuyStaminaPopup>();
            Input.SetKey(KeyCode.DownArrow, false);
            Assert.Equal("+ 100충전", Popup.DescStaminaLabel.text);
            Assert.Equal("7", Popup.MyCashLabel.text);

            ViewFile.Call("YMUIBuyStaminaPopup.BuyStaminaClick");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            // The cash label drops from 7 to 2 once the purchase is acknowledged, which is when
            // the bag's stamina reads 100.
            Assert.True(GameBoot.RunUntil(() => Popup.MyCashLabel.text == "2", 10f), "the stamina was not bought");
            Assert.Equal(100, (int)YMBagManager.GetInstance().GetSameItem(YMAccount.StaminaItemID).ItemCount);
            Assert.Equal((100, 2), OnServer(Session, () => (Account.FindItem(YMAccount.StaminaItemID).ItemCount, Account.Cash)));

            // Another 5 cash is more than is left.
            ViewFile.Call("YMUIBuyStaminaPopup.BuyStaminaClick");
            // 2 cash is below the 5 the next purchase needs, so the server is never charged and
            // its cash stays 2.
            WaitShown("금액이 부족합니다.");
            Assert.Equal(2, OnServer(Session, () => Account.Cash));
        }
    }

    [Fact]
    public void AdBuffsHaveNoAdToShowAndTheFreeCashOfferwallClosesAtOnce()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, null);
            ViewFile.Call("Buff(Clone):YMPickingObject.OnPicking");
            YMUINewBuffPopup Buffs = WaitFor<YMUINewBuffPopup>();
            // The buff popup must list 25 uses left before the ad path is tested.
            Assert.True(GameBoot.RunUntil(() => Buffs.BufferLimitLabel.text == "사용 가능 버프 횟수: 25", 5f), "the buff count");
            ViewFile.Call("YMUINewBuffPopup.ClosePopup");

            // The menu's buff button opens the same popup; no ad service has an ad to show.
            ViewFile.Call("YMUIMenu.MenuClick");
            ViewFile.Call("YMUIMenu.MenuBuffClick");
            WaitFor<YMUINewBuffPopup>();
            ViewFile.Call("YMUINewBuffPopup.StrongBuffClick");
            WaitShown("현재 볼 수 있는 광고가 없습니다.");
            // No ad was watched, so the buff with ID 99 has been used 0 times.
            Assert.Equal(0, new YMUIBuffCommon().GetBuffCount(99));
            ViewFile.Call("YMUINewBuffPopup.ClosePopup");

            ViewFile.Call("CashShop(Clone):YMPickingObject.OnPicking");
            WaitFor<YMUICashShopPopup>();
            ViewFile.Call("YMUICashShopPopup.FreeCashClick");
            WaitFor<YMUIFreeCashPopup>();
            ViewFile.Call("YMUIFreeCashPopup.FreeAmountOfCharge1");
            // The offerwall is judged by IsOpen dropping back to false; the extra second of frames
            // that follows gives any late credit time to land.
            Assert.True(GameBoot.RunUntil(() => YMAdPopcon.GetInstance().IsOpen == false, 5f), "the offerwall stayed open");
            GameBoot.RunUntil(() => false, 1f);
            // Cash stays at the starting 100 on both sides: closing the offerwall credits nothing.
            Assert.Equal(100, OnServer(Session, () => Account.Cash));
            Assert.Equal(100, (int)YMUserDataManager.GetInstance().UserInfo.Cash);
        }
    }

    [Fact]
    public void ExcavatorIsBoughtEnchantedAndCollectedAndTheEnchantBuildingOpensItsPopup()
    {
        using (GameSession Session = new GameSession())
        {
            YMAccount Account = StartInTown(Session, null);
            ViewFile.Call("Excavator(Clone):YMPickingObject.OnPicking");
            YMUIExcavatorPopup Popup = WaitFor<YMUIExcavatorPopup>();
            Assert.Equal("설치 되어 있지 않음.", Popup.SelectCurrentDesc.text);

            ViewFile.Call("YMUIExcavatorPopup.BuyAndEnchantButtonClick");
            Assert.True(GameBoot.RunUntil(() => Popup.SelectLevelLabel.text == "Level: 1", 10f), "the excavator was not bought");
            // Buying the excavator costs 500, taking 3000 to 2500; the enchant to level 2 costs
            // 1000 more, and the server item becomes 701.
            Assert.Equal(2500, OnServer(Session, () => Account.Money));
            ViewFile.Call("YMUIExcavatorPopup.BuyAndEnchantButtonClick");
            Assert.True(GameBoot.RunUntil(() => Popup.SelectLevelLabel.text == "Level: 2", 10f), "the excavator was not enchanted");
            Assert.Equal((1500, 701), OnServer(Session, () => (Account.Money, Account.FindItem(701).ItemID)));

            // Nothing made yet; ten minutes later it has made two copper pieces.
            ViewFile.Call("Excavator(Clone):YMUIExcavatorObject.GetItemClick");
            // Straight after the purchase there is nothing to collect, and the item-unusable
            // message is shown.
            WaitShown("아이템을 사용할 수 없습니다.");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            // Moving the recharge start 600 seconds back on the server stands for ten minutes of
            // running, after which the collect yields two copper pieces.
            OnServer(Session, () => Account.FindItem(701).RechargeStartTime -= 600);
            ViewFile.Call("Excavator(Clone):YMUIExcavatorObject.GetItemClick");
            Assert.True(GameBoot.RunUntil(() => YMBagManager.GetInstance().GetSameItem(CopperPiece)?.ItemCount == 2, 10f), "nothing was collected");
            Assert.Equal(2, OnServer(Session, () => CountOnServer(Account, CopperPiece)));
            ViewFile.Call("YMUIExcavatorPopup.ClosePopup");

            // Collected to 0, it is still installed.
            ViewFile.Call("Excavator(Clone):YMPickingObject.OnPicking");
            // After collecting, the excavator still shows level 2 when its popup is opened again.
            Assert.Equal("Level: 2", WaitFor<YMUIExcavatorPopup>().SelectLevelLabel.text);
            ViewFile.Call("YMUIExcavatorPopup.ClosePopup");

            ViewFile.Call("Enchant(Clone):YMPickingObject.OnPicking");
            WaitFor<YMUIEnchantGradePopup>();
        }
    }

    [Fact]
    public void StatueCollectsGoldBuysASlotSellsAMonsterAndEnchantsTheStorage()
    {
        using (GameSession Session = new GameSession())
        {
            // The boss cave's boss was beaten once (it opens its boss boxes).
            YMAccount Account = StartInTown(Session, a =>
            {
                a.FindItem(YMAccount.StaminaItemID).ItemCount = 400;
                // A monster counter of one for ID 2 records the boss beaten once, which is what
                // lets the boss box be bought.
                a.Counters.Add(new YMPacketCounterInfo { CounterType = (byte)YMCounterType.YMCT_MONSTER, TypeID = 2, TypeCount = 1 });
                // The storage item 800 gets its recharge start moved ten minutes back, which is
                // where the full 1000 shown in the statue's coin label comes from.
                a.Items.Values.Single(i => i.ItemID == 800).RechargeStartTime -= 600;
            });

            // Two boss boxes capture two Mole Kings; each ack passes the storage's count 0 to the bag.
            ViewFile.Call("Spaceship(Clone):YMPickingObject.OnPicking");
            WaitFor<YMUISpaceshipPopup>();
            // Two boxes are bought one at a time; MonsterCount must equal the loop index, so 1 and
            // then 2 Mole Kings are in the list.
            for (int i = 1; i <= 2; ++i)
            {
                ViewFile.Call("SpaceshipStage(Clone)#3:YMUISpaceshipStageObject.BuyBossBoxClick");
                ViewFile.Call("YMUIMessageBox.OkButtonClick");
                Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().MonsterList.ContainsKey(2) && YMUserDataManager.GetInstance().MonsterList[2].MonsterCount == i, 10f), "no boss box bought");
            }
            ViewFile.Call("YMUISpaceshipPopup.ClosePopup");

            ViewFile.Call("Statue(Clone):YMPickingObject.OnPicking");
            YMUIMonsterPopup Popup = WaitFor<YMUIMonsterPopup>();
            Assert.Equal("Level: 1", Popup.SelectLevelLabel.text);
            Assert.Contains("\"Mole King\"", ViewFile.Show());

            // A tap of two Mole Kings shows 2 coins (the full storage 1000 beside it), and the collect
            // credits what was shown. A click's coin must be collected before a monster can go.
            ViewFile.Call("MonsterSlot(Clone)#1:YMUIMonsterSlotObject.MonsterClick");
            // The click adds 2 coins for the two Mole Kings on top of the 1000 stored; the label
            // shows both, and on failure the assert prints what it showed.
            Assert.True(GameBoot.RunUntil(() => Popup.CurrentCoinLabel.text == "1,002.00[00F716](+2.00)[-]", 3f), Popup.CurrentCoinLabel.text);
            ViewFile.Call("MonsterSlot(Clone)#1:YMUIMonsterSlotObject.SellMonsterClick");
            // The doubled backslash matches a label that holds a literal backslash-n rather than a
            // line break.
            WaitShown("클릭으로 획득한 코인이 있습니다.\\n내 보내기 전에 먼저 코인을 회수 하세요");
            ViewFile.Call("YMUIMonsterPopup.GetCoinClick");
            // Collecting credits the 1002 shown, taking 3000 to 4002, and the server counts the
            // one click.
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.Money == 4002, 10f), "the gold was not collected");
            Assert.Equal((4002, 1), OnServer(Session, () => (Account.Money, (int)Account.MonsterClickCount)));

            ViewFile.Call("MonsterSlot(Clone)#2:YMUIMonsterSlotObject.BuyMonsterSlotClick");
            ViewFile.Call("YMUIMessageBox.OkButtonClick");
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().UserInfo.MonsterSlotSize == 2, 10f), "no slot was bought");
            // The second slot is bought with cash; the server then has two slots and 50 cash.
            Assert.Equal((2, 50), OnServer(Session, () => ((int)Account.MonsterSlotSize, Account.Cash)));

            ViewFile.Call("MonsterSlot(Clone)#1:YMUIMonsterSlotObject.SellMonsterClick");
            WaitFor<YMUISelectPopup>();
            ViewFile.Call("YMUISelectPopup.OKClick");
            Assert.True(GameBoot.RunUntil(() => YMUserDataManager.GetInstance().MonsterList[2].MonsterCount == 1, 10f), "the monster did not go");
            // Selling one Mole King leaves one, and the storage item 800 on the server has a count
            // of 10 afterwards.
            Assert.Equal((1, 10), OnServer(Session, () => ((int)Account.Monsters[2].MonsterCount, Account.Items.Values.Single(i => i.ItemID == 800).ItemCount)));

            ViewFile.Call("YMUIMonsterPopup.EnchantButtonClick");
            Assert.True(GameBoot.RunUntil(() => Popup.SelectLevelLabel.text == "Level: 2", 10f), "the storage was not enchanted");
            // Enchanting the storage costs 1000, 4002 to 3002, and the item becomes 801.
            Assert.Equal((3002, 801), OnServer(Session, () => (Account.Money, Account.Items.Values.Single(i => i.ItemID == 801).ItemID)));
        }
    }

    /// <summary>
    /// An account that has done the tutorial, set up by Setup on the server, logged in to the town;
    /// the town's tip popup that comes first is closed.
    /// </summary>
    static YMAccount StartInTown(GameSession Session, Action<YMAccount> Setup)
    {
        // Unlike the play tests' helper, this one does not wait for the player to start or for
        // popups to close; each test waits for its own first popup.
        YMAccount Account = Session.StartInTown(Setup);
        Session.CloseTips();
        return Account;
    }

    /// <summary>
    /// Menu, character info, the drill slot: the mineral cards of the drill's equip type.
    /// </summary>
    static void OpenDrillCards()
    {
        // Each press needs the popup from the step before it, so the character info popup is
        // awaited before the drill button is pressed.
        ViewFile.Call("YMUIMenu.MenuClick");
        ViewFile.Call("YMUIMenu.MenuCharacterClick");
        WaitFor<YMUICharacterInfoPopup>();
        ViewFile.Call("EquipDrillButton:YMUICharacterUserItemObject.ItemClick");
        WaitFor<YMUIMineralPopup>();
    }

    static T WaitFor<T>() where T : Component
    {
        // Up to ten seconds of frames for the component to exist; when none appears the message
        // names the type.
        Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null, 10f), "no " + typeof(T).Name);
        // A few frames for the popup to fill its labels, as a player looks before pressing.
        GameBoot.RunUntil(() => false, 0.2f);
        // The object is looked up again after the settling frames rather than kept from the wait,
        // which only returned a bool.
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Runs frames until a label shows Text (as the Player's show lists it).
    /// </summary>
    static void WaitShown(string Text)
    {
        // The text is wrapped in quotes so that it matches one whole label in the Show listing and
        // not a part of a longer one; on failure the full listing is appended to the message.
        Assert.True(GameBoot.RunUntil(() => ViewFile.Show().Contains("\"" + Text + "\""), 10f), "not shown: " + Text + "\n" + ViewFile.Show());
    }

    static T OnServer<T>(GameSession Session, Func<T> Read)
    {
        // Every read of the host's accounts in these tests takes this lock, so a read is not done
        // in the middle of a request being applied to the account.
        lock (Session.Host.Accounts)
        {
            return Read();
        }
    }

    static int CountOnServer(YMAccount Account, int ItemID)
    {
        // Items with the same ID can be held as separate entries (each drill is its own), so
        // counts are summed; with no entry the sum is 0.
        return Account.Items.Values.Where(i => i.ItemID == ItemID).Sum(i => i.ItemCount);
    }
}
