using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J19–J27, J32: roles, skins, pets, eggs, riders, weapons, skills, account level, VIP.</summary>
public class RoleJobsTests : GameTest
{
    // Boots and takes the day's login reward: the start screen.
    static void Menu()
    {
        Boot();
        if (Shown("SevenDayReward")) Panel("SevenDayReward").SendMessage("OnSure");
    }

    // The start screen's start button: the role page (ChooseUI).
    static MainUI StartButton()
    {
        Panel("SelectModelUI").SendMessage("StartAdvance");
        Frames(5);
        return MainUI.instance;
    }

    static MainUI ToRoles()
    {
        Menu();
        return StartButton();
    }

    // The role page's pet or rider tab tile, tapped: its page comes up once the avatar strip has slid in.
    static void ChoosePage(SelectAvatarItemType page)
    {
        ToRoles();
        UIChoosePanel.instance.GetComponentsInChildren<SelectModuleItem>().Single(t => t.type == page).SendMessage("OnChoose");
        Frames(30);
    }

    // Starts an endless run from the menu and plays until the runner dies on the track's blocks.
    static void RunUntilDead()
    {
        ToEndless();
        UntilHud();
        HitUntilDead();
    }

    [Fact]
    public void J19_RolesBrowseUnlockUpgradeToTheirMaximumAndEquip()
    {
        MainUI main = ToRoles();
        Assert.Equal(100, (int)main.mCurShownRoleId);
        main.SendMessage("OnNextRole");
        Assert.Equal(101, (int)main.mCurShownRoleId);
        UIAvatarChooseController.Instance.tranContainer.GetComponentsInChildren<SelectAvatarItem>(true)[2].SendMessage("OnChoose");
        Assert.Equal(102, (int)main.mCurShownRoleId);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 500);
        main.SendMessage("OnUpgrade");
        Frames(2);
        Assert.Equal(0, Count(102));
        Assert.Equal(500, Count(ItemID.Coin));
        // The purchase path is billing for the missing coins: a paid answer buys them and unlocks.
        AndroidJavaObject.BillingAnswersPaid = true;
        try { main.SendMessage("OnUpgrade"); Frames(5); }
        finally { AndroidJavaObject.BillingAnswersPaid = false; }
        Assert.Equal(1, Count(102));
        Assert.Equal(1, Level(102));
        Assert.Equal(500 + 10000 - 1000, Count(ItemID.Coin));
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1500);

        main.SendMessage("OnUpgrade");
        Frames(2);
        GameObject up = Panel("UpgradePanel");
        Assert.True(up.activeSelf);
        up.SendMessage("OnUpgrade");
        Assert.Equal(2, Level(102));
        Assert.Equal(500, Count(ItemID.Coin));
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        up.SendMessage("OnMaxUpgrade");
        Assert.Equal(5, Level(102));
        Assert.Equal(0, Count(ItemID.Diamond));
        up.SendMessage("OnMaxUpgrade");
        Assert.Equal(5, Level(102));

        Panel("ChooseUI").SendMessage("StartGame");
        Assert.Equal(102, GameDataManager.getCurrentRoleId());
    }

    [Fact]
    public void J20_TheAttributePageUpgradesEachAttributeAsFarAsTheFightLevelAndHoneyRaisesThatLevel()
    {
        MainUI main = ToRoles();
        // While a role is locked the page's attribute button offers the role gift; the role part's own opens the page.
        Panel("ChooseUI").SendMessage("OnProperty");
        Assert.True(Shown("GiftUI"));
        Panel("GiftUI").SendMessage("OnClose");
        main.SendMessage("OnProperty");
        Assert.True(Shown("MainUIV2"));
        RolePropertyUpgradeItem[] rows = Panel("MainUIV2").GetComponentsInChildren<RolePropertyUpgradeItem>();
        Assert.Equal(new[] { "金币加成0.5%", "道具持续时间加成1秒", "速度加成0.2%", "武器攻击加成10点", "暴击加成0.1%" }, rows.Select(r => r.labName.text));
        RolePropertyManager pm = RolePropertyManager.instance;
        // At fight level 1 an attribute at level 1 can rise no further: its upgrade offers the quick upgrade instead.
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        rows[0].SendMessage("OnUpgrade");
        Assert.Equal(1000, Count(ItemID.Coin));
        Assert.True(Shown(BuyQuickUpgradeRoleAttr.Name));
        Panel(BuyQuickUpgradeRoleAttr.Name).SendMessage("OnClickClose");

        // Every attribute is as high as the fight level allows: the quick upgrade offers honey, which adds fight experience.
        ItemManager.instance.SetItemCount((int)ItemID.Honey, 4);
        Panel("MainUIV2").SendMessage("OnQuickUpgradeRoleProeprty");
        GameObject honey = Panel("UseHoneyPanel");
        Assert.True(honey.activeSelf);
        for (int i = 0; i < 4; i++) honey.SendMessage("OnUse");
        Assert.Equal(0, Count(ItemID.Honey));
        Assert.Equal(2, pm.FightLevel);
        Assert.Equal("等级.2", Panel("MainUIV2").GetComponent<UIMainPanel>().mDesc.labLevel.text);
        rows[0].SendMessage("OnUpgrade");
        Assert.Equal(2, pm.GetRoleAttrLevel(RolePropType.金币加成));
        Assert.Equal(900, Count(ItemID.Coin));
        // From level 2 to 10 each level of an attribute takes two upgrades: the two unlocked attributes are raised as far
        // as the fight level allows, and honey raises it, to 4
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 100000);
        ItemManager.instance.SetItemCount((int)ItemID.Honey, 100);
        for (int fight = 3; fight <= 4; fight++)
        {
            foreach (RolePropertyUpgradeItem row in rows.Take(2))
                for (int i = 0; i < 9 && pm.GetRoleAttrLevel(row.mType) < pm.FightLevel; i++) row.SendMessage("OnUpgrade");
            Panel("MainUIV2").SendMessage("OnQuickUpgradeRoleProeprty");
            for (int i = 0; i < 20 && pm.FightLevel < fight; i++) Panel("UseHoneyPanel").SendMessage("OnUse");
        }
        rows[0].SendMessage("OnUpgrade");
        rows[0].SendMessage("OnUpgrade");
        Assert.Equal(4, pm.GetRoleAttrLevel(RolePropType.金币加成));
    }

    [Fact]
    public void J32_VipStateDecidesRewardsAndRevivesAndUnpaidBillingBuysNoVip()
    {
        Menu();
        Panel("SelectModelUI").SendMessage("OnVIP");
        Assert.Equal("立即购买", VIPUI.instance.labButton.text);
        Assert.False(VIPManager.canResurrect());
        Panel("VIPUI").SendMessage("OnClickButton");
        Frames(5);
        Assert.Equal(0, VIPManager.getVipLevel());
        Assert.Equal(0, Count(ItemID.Diamond));
        Assert.Contains(PaymentManager.instance.getChargeInfo().curDayItems, i => i.chargeId == 12); // VIP 1's own charge, unpaid
        Panel("VIPUI").SendMessage("OnClose");

        ItemManager.instance.UpgradeItemTo(VIPManager.vip, 1); // a paid VIP, as a save
        StartButton().SendMessage("OnClickOpenVip");
        Panel("VIPUI").SendMessage("OnPre"); // it opens on the next level; back to the player's
        Assert.Equal("领 取", VIPUI.instance.labButton.text);
        Panel("VIPUI").SendMessage("OnClickButton");
        Panel("VIPUI").SendMessage("OnClickButton");
        Assert.Equal(10, Count(ItemID.Diamond));
        Assert.True(VIPManager.canResurrect());
        VIPManager.AddResurrectd();
        Assert.False(VIPManager.canResurrect());
    }

    [Fact]
    public void J22_APetIsBoughtUpgradedEquippedAndFed()
    {
        ChoosePage(SelectAvatarItemType.宠物);
        PetChooseUIV2 pets = UIChoosePanel.instance.mPetUI;
        Assert.True(pets.gameObject.activeSelf);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        pets.SendMessage("OnUpgradeClick");
        Assert.Equal(1, Count(31));
        Assert.Equal(1, Level(31));
        Assert.Equal(0, Count(ItemID.Diamond));
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        pets.SendMessage("OnUpgradeClick");
        Assert.Equal(2, Level(31));
        Assert.Equal(0, Count(ItemID.Coin));
        pets.SendMessage("Equip");
        Assert.Equal(31, PetManager.SharedPetManager().m_OnBoatPetId);
        Assert.Equal(31, GameDataManager.getCurrentPetId()); // the pet the run and its bonuses take

        ItemManager.instance.SetItemCount(2070, 2);
        pets.SendMessage("OnClickPetFly");
        GameObject fly = Panel(UIPetFly.Name);
        fly.SendMessage("OnClickPetFeedBtn");
        Assert.Equal(1, PetManager.SharedPetManager().GetHadFeedNums(31, 1, 0));
        fly.SendMessage("OnClickPetFeedBtn");
        Assert.Equal(0, Count(2070));
        Assert.Equal(1, Count(150));
        // With no food left, feeding offers food to buy.
        fly.SendMessage("OnClickPetFeedBtn");
        Assert.True(Shown(UILackFood.Name));
        Assert.Equal("饲料", Panel(UILackFood.Name).GetComponent<UILackFood>().m_Food1.m_FoodNameLab.text);
    }

    [Fact]
    public void J24_ARiderUnlocksUpgradesAndIsEquipped()
    {
        ToRoles().SendMessage("OnSelectRide"); // the role page's rider button
        Frames(5);
        GameObject riders = Panel(RiderUI.Name);
        riders.SendMessage("BuyGift");
        Frames(5);
        Assert.Equal(0, Count(930));
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        riders.SendMessage("OnUpgradeClick");
        Assert.Equal(1, Count(930));
        Assert.Equal(1, Level(930));
        Assert.Equal(930, GameDataManager.getCurrentRiderId()); // the first rider got is equipped for the run
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        riders.SendMessage("OnUpgradeClick");
        Assert.Equal(2, Level(930));
        Assert.Equal(0, Count(ItemID.Coin));
        riders.SendMessage("Equip");
        Assert.Equal(930, RiderManager.instance.curRiderId);
    }

    [Fact]
    public void J25_AWeaponUnlocksUpgradesAndIsEquipped()
    {
        ToRoles().SendMessage("OnSelectWeapon");
        GameObject weapons = Panel("WeaponUI");
        weapons.SendMessage("NextWeapon");
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        weapons.SendMessage("Equip");
        Assert.Equal(1, Count(1100));
        Assert.Equal(1, Level(1100));
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(1100, WeaponManager.instance.CurrentWeaponId);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        weapons.SendMessage("OnUpgrade");
        Assert.Equal(2, Level(1100));
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        weapons.SendMessage("OnQuickUpgrade");
        Assert.Equal(3, Level(1100));
    }

    [Fact]
    public void J27_TheAccountLevelRisesWithTheExperienceOfARunClosedFromItsResults()
    {
        Boot();
        PlayerUtils.Save("player_experence____", 20); // a save with some experience
        RunUntilDead();
        ItemManager.instance.UpgradeItem(100, 1); // the revive guide asks for the starter role's upgrade first (J10)
        Panel("PushPanel").SendMessage("OnClose");
        Assert.True(Shown("GameOverPanel"));
        Panel("GameOverPanel").SendMessage("OnClose");
        // A run under 25000 gives 50: 20 + 50 passes level 0's 60.
        Assert.Equal(1, PlayerLevelManager.Instance.Level);
        Assert.Equal(10, PlayerLevelManager.Instance.Exp);
        Assert.Equal(1, PlayerUtils.GetInt("player_level____", 0));
    }

    [Fact]
    public void J21_ASkinIsBoughtAndEquippedAndTheRoleShowsIt()
    {
        Menu();
        ItemManager.instance.SetItemCount(100, 1); // the role whose skin is bought, as a save
        StartButton().SendMessage("OnSelectSkin");
        Frames(120);
        SkinUI skins = Panel(SkinUI.Name).GetComponent<SkinUI>();
        Assert.True(skins.gameObject.activeSelf);
        Assert.Equal(1, Count(900));
        while (skins.infoArea.spGrade.spriteName != "grade_S") skins.SendMessage("NextBtnClick");
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        skins.SendMessage("OnUpgradeClick");
        Assert.Equal(1, Count(901));
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(1, RoleManager.instance.getRoleAttr(100).SelectedSkin);
        // The purchase puts the skin on and closes the page; opened again it shows the role's skin, which Equip toggles.
        Assert.False(skins.gameObject.activeSelf);
        MainUI.instance.SendMessage("OnSelectSkin");
        Frames(120);
        skins.SendMessage("Equip");
        Assert.Equal(0, PlayerUtils.GetInt("select_skin_100", -1));
        skins.SendMessage("Equip");
        Assert.Equal(1, PlayerUtils.GetInt("select_skin_100", -1));
    }

    [Fact]
    public void J23_AnEggGivesItsRewardAndItsFragmentsExchangeForThePet()
    {
        ChoosePage(SelectAvatarItemType.宠物);
        // Pet 31 unlocks for 3 evolution stones (2061); the pet page's egg button opens the egg page for them.
        UIChoosePanel.instance.mPetUI.SendMessage("ShowOpenEgg");
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        Panel("OpenEggPanel").SendMessage("OnNormalEgg");
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(3, Count(2061));
        GameObject reward = Panel("EggRewardUI");
        Assert.True(reward.activeSelf);
        reward.SendMessage("OnClose");
        Assert.Equal(1, Count(31));
        Assert.Equal(0, Count(2061));
    }

    [Fact]
    public void J26_AfterARunTheInRunUpgradeAndUpgradeAllRaiseWhatTheyShow()
    {
        Boot();
        ItemManager.instance.SetItemCount(100, 1); // the run's role, as a save
        RunUntilDead();
        // The revive page offers the role's upgrade (its guide points there first): the in-run upgrade page,
        // where the guided first upgrade is free.
        GameObject push = Panel("PushPanel");
        push.SendMessage("OnBuy");
        UpgradeInGame page = Panel("UpgradeGaming").GetComponent<UpgradeInGame>();
        Assert.Equal("4", page.mUI.rlPay.labNum.text);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        page.SendMessage("OnUpgrade");
        Assert.Equal(2, Level(100));
        Assert.Equal(1000, Count(ItemID.Coin));
        Assert.Equal("3", page.mUI.rlPay.labNum.text);
        page.SendMessage("OnClose");
        push.SendMessage("OnClose");

        // Upgrade-all from the results shows role 100, pet 31, rider 930 and an unmaxed skill: 171, as 170 is maxed.
        ItemManager.instance.UpgradeItemTo(170, 2);
        ItemManager.instance.AddItem(171, 1);
        ItemManager.instance.UpgradeItemTo(171, 1);
        Panel("GameOverPanel").SendMessage("UpgradeRole");
        UpgradeAllUI all = Panel("UpgradeAll").GetComponent<UpgradeAllUI>();
        Assert.Equal(new[] { "2/5", "0/3", "0/3", "1/5" }, all.items.Select(i => i.labLevel.text));
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 2000);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 40);
        foreach (string button in new[] { "OnUpgradeRole", "OnUpgradePet", "OnUpgradeRider", "OnUpgradeSkill" }) all.SendMessage(button);
        Assert.Equal(new[] { "3/5", "1/3", "1/3", "2/5" }, all.items.Select(i => i.labLevel.text));
        Assert.Equal("提升技能效果", all.items[3].labDesc.text);
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(0, Count(ItemID.Diamond));
    }

    [Fact]
    public void TheRolePaymentDialogPricesAnUpgradeByTheNextLevel()
    {
        Boot();
        ItemManager.instance.SetItemCount(102, 1);
        NewPaySystemUI.Show(DealType.人物, DealReason.升级, (ItemID)102, null, 2);
        Assert.Contains("1000金币", NewPaySystemUI.instance.labDesc.text);
    }
}
