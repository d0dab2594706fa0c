/*
 * Walks the weapon, upgrade, shop, bag, achievement and reward detail panels through named UI
 * actions. Gold and silver are set first, so each price can be read from the change in the
 * balance. Some tests end with a Restart to check that unlocks, equips and upgrades are kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    static T Panel<T>(GameObject panel) { return panel.GetComponent<T>(); }

    [Fact]
    public void WeaponsUnlockWithGoldOrSilverOrAreRefusedAndEquipToASlot()
    {
        Managers.Player.money = 500;
        Managers.Player.silver = 0;
        Do("MainUI.EnterFirstPanel", "MainUI.OnWeapon");
        WeaponUIController weapons = Panel<WeaponUIController>(MainUI.m_Instance.weaponPanel);
        WeaponRender[] rows = weapons.weaponGrid.GetComponentsInChildren<WeaponRender>();
        Assert.Equal(Managers.Data.weaponDic.Count, rows.Length);
        // Row 0 is the default weapon, selected and unlocked. Row 2 starts equipped, and row 1 is
        // locked with no silver price shown.
        Assert.True(rows[0].seleced.activeSelf && rows[0].defaultEquiped.activeSelf && !rows[0].lockIcon.activeSelf);
        Assert.True(rows[2].equiped.activeSelf);
        Assert.True(rows[1].lockIcon.activeSelf && !rows[1].weaponSilverPrice.gameObject.activeSelf);

        // OnWeaponSelect=n picks row n-1 and weapon id n-1. Selecting 4 shows the AK47, whose
        // price of 1500 gold exceeds the 500 held, so weapon 3 stays locked and the gold is
        // unchanged.
        Do("WeaponUIController.OnWeaponSelect=4", "WeaponUIController.OnWeaponGoldUnlock");
        AssertShows("MainUI/MsgPanel/lbl_msg = Money Not Enough");
        Assert.False(Managers.Player.isWeaponUnlock(3));
        Assert.Equal(500, Managers.Player.money);
        AssertShows("MainUI/WeaponPanel/lbl_name = AK47");
        AssertShows("MainUI/WeaponPanel/btnGoldBuy/lbl_buyGoldMoney = 1500");

        Managers.Player.addSilver(8000);
        // The silver unlock of weapon 4 uses all 8000 silver. Equipping it to the second slot
        // leaves weapon 2 in the first.
        Do("WeaponUIController.OnWeaponSelect=5", "WeaponUIController.OnWeaponSilverUnlock", "WeaponUIController.OnWeaponEquip2");
        Assert.Equal(0, Managers.Player.silver);
        Assert.False(rows[4].lockIcon.activeSelf);
        Assert.Equal(4, Managers.Player.equipWeaponId2);
        Assert.True(rows[4].equiped.activeSelf && rows[2].equiped.activeSelf);
        // Unlocking weapon 1 costs the 500 gold held. Equipping it to the main slot replaces
        // weapon 2, and the equip button then gives way to the equipped label.
        Do("WeaponUIController.OnWeaponSelect=2", "WeaponUIController.OnWeaponGoldUnlock", "WeaponUIController.OnWeaponEquip");
        Assert.Equal(0, Managers.Player.money);
        Assert.False(rows[2].equiped.activeSelf);
        Assert.True(weapons.lbl_equip.activeSelf && !weapons.btnEquip.activeSelf);

        Restart();
        Assert.Equal(1, Managers.Player.equipWeaponId);
        Assert.Equal(4, Managers.Player.equipWeaponId2);
        Assert.True(Managers.Player.isWeaponUnlock(1) && Managers.Player.isWeaponUnlock(4));
    }

    [Fact]
    public void AnUpgradeChargesTheCurrentLevelsPriceUpToMax()
    {
        // The first gold upgrade takes 200 of the 500 gold. The next gold upgrade is refused with
        // 300 left. The silver upgrade takes 2000 of the 3000 silver and reaches level 3, the top,
        // so only the max button stays.
        Managers.Player.money = 500;
        Managers.Player.silver = 3000;
        Do("MainUI.EnterFirstPanel", "MainUI.OnWeapon", "WeaponUIController.OnShowUpGrade");
        AssertShows("MainUI/UpgradePanel/m_CurPower = 10");
        AssertShows("MainUI/UpgradePanel/m_NextPower = 15");
        Do("WeaponUpgradeUI.OnUpGoldGrade");
        Assert.Equal(300, Managers.Player.money);
        AssertShows("MainUI/UpgradePanel/m_NextPower = 20");
        // After the first upgrade the success popup lights two of its five stars, and it hides
        // itself about three seconds later.
        WeaponUpSucController suc = Find<WeaponUpSucController>();
        Assert.Equal(new[] { true, true, false, false, false }, suc.m_Stars.Select(s => s.activeSelf));
        Do("WeaponUpgradeUI.OnUpGoldGrade");
        AssertShows("MainUI/MsgPanel/lbl_msg = Money Not Enough");
        Assert.Equal(300, Managers.Player.money);
        Do("WeaponUpgradeUI.OnUpSilverGrade");
        Assert.Equal(1000, Managers.Player.silver);
        WeaponUpgradeUI up = Panel<WeaponUpgradeUI>(MainUI.m_Instance.m_UpgratePanel);
        Assert.True(up.m_MaxBtn.activeSelf && !up.m_UpGoldBtn.activeSelf && !up.m_UpSilverBtn.activeSelf);
        Assert.Equal(3, Managers.Player.GetWeaponById(0).lev);
        Do("wait=3.1");
        Assert.False(suc.gameObject.activeSelf);

        Restart();
        Assert.Equal(3, Managers.Player.GetWeaponById(0).lev);
    }

    [Fact]
    public void TheShopSellsPacksForGoldOrSilverOrRefuses()
    {
        Managers.Player.money = 500;
        Managers.Player.silver = 0;
        int medkits = Owned(PlayerManager.medicalId), grenades = Owned(PlayerManager.genageId);
        Do("MainUI.EnterFirstPanel", "MainUI.OnShop");
        AssertShows("MainUI/ShopPanel/itemName = Medkit");
        AssertShows("MainUI/ShopPanel/intro = Restores half of your health");
        AssertShows("MainUI/ShopPanel/btnNum2 = +5");
        AssertShows("MainUI/ShopPanel/btnNeedNum3 = 800");
        AssertShows("MainUI/ShopPanel/btnSprite1 [icon_gold]");
        AssertShows("MainUI/ShopPanel/Models/medkit [medkit]");
        // The five-medkit pack costs 450 gold, taking 500 down to 50. A single medkit then costs
        // more than 50 and is refused.
        Do("ItemShopUIController.BuyTwo");
        Assert.Equal(50, Managers.Player.money);
        AssertShows("MainUI/ShopPanel/haveNum = " + (medkits + 5));
        Do("ItemShopUIController.BuyOne");
        AssertShows("MainUI/MsgPanel/lbl_msg = Money Not Enough");
        Assert.Equal(medkits + 5, Owned(PlayerManager.medicalId));

        Do("ItemShopUIController.OnItemSelect=2");
        AssertShows("MainUI/ShopPanel/itemName = Grenade");
        // The grenade is priced in silver: with none it is refused, and with 300 it is bought and
        // the balance drops to 0.
        Do("ItemShopUIController.BuyOne");
        AssertShows("MainUI/MsgPanel/lbl_msg = SILIVER NO ENOUGH");
        Managers.Player.addSilver(300);
        Do("ItemShopUIController.BuyOne");
        Assert.Equal(0, Managers.Player.silver);
        AssertShows("MainUI/ShopPanel/haveNum = " + (grenades + 1));
    }

    [Fact]
    public void TheBagPagesSixteenSlotsAndShowsAnItemsInfo()
    {
        // Twenty fragment stacks under keys 4100 to 4119 cycle through ids 4001 to 4003 with
        // counts 1 to 20. So 16 fill the first page and 4 the second, the last of them showing 20.
        for (int i = 0; i < 20; i++)
            Managers.Player.m_Fragment[4100 + i] = new WeaponFragment { id = 4001 + i % 3, num = i + 1 };
        // The medkits alone, whatever the day's reward gave.
        Managers.Player.m_OtherItem.Clear();
        Managers.Player.AddItem(PlayerManager.medicalId, 4);
        Do("MainUI.EnterFirstPanel", "MainUI.OnBag");
        BagUIController bag = Panel<BagUIController>(MainUI.m_Instance.m_BagPanel);
        Assert.Equal(16, bag.m_Bags.Count(b => b.activeSelf));
        Assert.True(bag.m_NextPageBtn.activeSelf && !bag.m_PrePageBtn.activeSelf);
        Do("BagUIController.NextPage");
        Assert.Equal(4, bag.m_Bags.Count(b => b.activeSelf));
        AssertShows("MainUI/BagPanel/Slots/Slot20/m_ItemNum = 20");
        // The second slot holds key 4101: id 4002 with count 2, shown as Scope Part.
        Do("BagUIController.PrePage", "BagItemRender#2.OnItemInfo");
        AssertShows("MainUI/BagPanel/InfoPanel/m_ItemName = Scope Part");
        AssertShows("MainUI/BagPanel/InfoPanel/m_ItemNum = 2");
        // The material tab lists the cleared other-item store, which now holds only the medkit
        // stack of 4.
        Do("BagUIController.OnMaterialClick", "BagItemRender.OnItemInfo");
        Assert.Equal(1, bag.m_Bags.Count(b => b.activeSelf));
        Assert.True(bag.m_MaterialSelect.gameObject.activeSelf && !bag.m_WeaponSelect.gameObject.activeSelf);
        AssertShows("MainUI/BagPanel/InfoPanel/m_ItemIcon [icon_medkit]");
        AssertShows("MainUI/BagPanel/InfoPanel/m_ItemNum = 4");
        AssertShows("MainUI/BagPanel/InfoPanel/m_ItemInfo = Restores half of your health");
    }

    [Fact]
    public void AReachedAchievementIsClaimedOnceForItsRewardsAndTheNextShows()
    {
        int gold = Owned(PlayerManager.goldId), silver = Owned(PlayerManager.silverId);
        // Three zombie1 kills complete the first tier at 3/3, so only the first row can claim.
        // Claiming the second row leaves silver unchanged.
        Managers.Player.AddPlayerRecord("zombie1", 3);
        Do("MainUI.EnterFirstPanel", "MainUI.OnAchieve");
        AchievementRender[] rows = MainUI.m_Instance.m_AchievePanel.GetComponentsInChildren<AchievementRender>();
        Assert.Equal(3, rows.Length);
        AssertShows("MainUI/AchievePanel/Grid/Achievement/m_Progress = 3/3");
        Assert.Equal(new[] { true, false, false }, rows.Select(r => r.m_ClaimBtn.activeSelf));

        Do("AchievementRender#2.OnClaim");
        Assert.Equal(silver, Managers.Player.silver);
        // The claim pays 200 gold and 500 silver and moves achievement 4 to step 1. The row then
        // shows the next tier at 3/20.
        Do("AchievementRender#1.OnClaim");
        Assert.Equal(gold + 200, Managers.Player.money);
        Assert.Equal(silver + 500, Managers.Player.silver);
        Assert.Equal(1, Managers.Player.m_AchievementInfo[4]);
        AssertShows("MainUI/AchievePanel/Grid/Achievement/m_AchieveName = Kill 20 zombies");
        AssertShows("MainUI/AchievePanel/Grid/Achievement/m_Progress = 3/20");
        Assert.False(rows[0].m_ClaimBtn.activeSelf);

        // Charging achievement 4 to step 2 and reopening the panel shows the row as done, with no
        // claim button, still under its last name.
        Managers.Player.ChargeAchievement(4, 2);
        Do("MainUI.OnHideAchievePanel", "MainUI.OnAchieve");
        Assert.True(rows[0].m_Done.activeSelf && !rows[0].m_ClaimBtn.activeSelf);
        Assert.Equal("Kill 20 zombies", rows[0].m_AchieveName.text);
    }

    [Fact]
    public void TheRewardDetailPanelListsTheItemsGiven()
    {
        // Item 1001 with 500 shows as Gold +500, and 3006 with 2 shows the grenade icon with +2.
        MainUI.m_Instance.m_RewardDetailPanel.GetComponent<RewardDetailController>().Init(new[] { 1001, 3006 }, new[] { 500, 2 });
        Do("MainUI.OnRewardDetailPanel");
        AssertShows("MainUI/RewardDetailPanel/Grid/Reward/m_RewardName = Gold");
        AssertShows("MainUI/RewardDetailPanel/Grid/Reward/m_RewardNum = +500");
        AssertShows("MainUI/RewardDetailPanel/Grid/Reward/m_Icon [icon_grenade]");
        AssertShows("MainUI/RewardDetailPanel/Grid/Reward/m_RewardNum = +2");
        Do("MainUI.OnHideRewardDetialPanel");
        Assert.False(MainUI.m_Instance.m_RewardDetailPanel.activeSelf);
    }
}
