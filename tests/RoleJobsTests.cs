using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J19–J27, J32: roles, skins, pets, eggs, riders, weapons, skills, account level, VIP.</summary>
public class RoleJobsTests : GameTest
{
    // The role screen's pet or rider page, as its tab opens it.
    static void ChoosePage(SelectAvatarItemType page)
    {
        Boot();
        MainUI.Show();
        UIChoosePanel.instance.ChangeTo(page, false);
        Frames(2);
    }

    [Fact]
    public void J19_RolesUnlockUpgradeToTheirMaximumAndEquip()
    {
        Boot();
        MainUI.Show();
        Frames(2);
        MainUI main = MainUI.instance;
        Assert.True(main.gameObject.activeInHierarchy);
        UIAvatarChooseController.Instance.OnSelect(2);
        Assert.Equal(102, (int)main.mCurShownRoleId);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 500);
        main.OnUpgrade();
        Frames(2);
        Assert.Equal(0, Count(102));
        Assert.Equal(500, Count(ItemID.Coin));
        // The purchase path is billing for the missing coins: a paid answer buys them and unlocks.
        AndroidJavaObject.BillingAnswersPaid = true;
        try { main.OnUpgrade(); Frames(5); }
        finally { AndroidJavaObject.BillingAnswersPaid = false; }
        Assert.Equal(1, Count(102));
        Assert.Equal(1, Level(102));
        Assert.Equal(500 + 10000 - 1000, Count(ItemID.Coin));
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1500);

        main.OnUpgrade();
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

        UIChoosePanel.instance.SendMessage("StartGame");
        Assert.Equal(102, GameDataManager.getCurrentRoleId());
    }

    [Fact]
    public void J32_VipStateDecidesRewardsAndRevivesAndUnpaidBillingBuysNoVip()
    {
        Boot();
        SelectModelUI.instance.OnVIP();
        Frames(2);
        Assert.Equal("立即购买", VIPUI.instance.labButton.text);
        Assert.False(VIPManager.canResurrect());
        VIPUI.instance.OnClickButton();
        Frames(5);
        Assert.Equal(0, VIPManager.getVipLevel());
        Assert.Equal(0, Count(ItemID.Diamond));

        ItemManager.instance.UpgradeItemTo(VIPManager.vip, 1);
        VIPUI.Show(1, PageIDs.Main);
        Assert.Equal("领 取", VIPUI.instance.labButton.text);
        VIPUI.instance.OnClickButton();
        VIPUI.instance.OnClickButton();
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
        pets.OnUpgradeClick();
        Assert.Equal(1, Count(31));
        Assert.Equal(1, Level(31));
        Assert.Equal(0, Count(ItemID.Diamond));
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        pets.OnUpgradeClick();
        Assert.Equal(2, Level(31));
        Assert.Equal(0, Count(ItemID.Coin));
        pets.Equip();
        Assert.Equal(31, PetManager.SharedPetManager().m_OnBoatPetId);
        Assert.Equal(31, GameDataManager.getCurrentPetId()); // the pet the run and its bonuses take

        ItemManager.instance.SetItemCount(2070, 2);
        pets.OnClickPetFly();
        UIPetFly fly = Panel(UIPetFly.Name).GetComponent<UIPetFly>();
        fly.OnClickPetFeedBtn();
        Assert.Equal(1, PetManager.SharedPetManager().GetHadFeedNums(31, 1, 0));
        fly.OnClickPetFeedBtn();
        Assert.Equal(0, Count(2070));
        Assert.Equal(1, Count(150));
    }

    [Fact]
    public void J24_ARiderUnlocksUpgradesAndIsEquipped()
    {
        ChoosePage(SelectAvatarItemType.坐骑);
        RiderUI riders = UIChoosePanel.instance.mRiderUI;
        Assert.True(riders.gameObject.activeSelf);
        riders.BuyGift();
        Frames(5);
        Assert.Equal(0, Count(930));
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        riders.OnUpgradeClick();
        Assert.Equal(1, Count(930));
        Assert.Equal(1, Level(930));
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        riders.OnUpgradeClick();
        Assert.Equal(2, Level(930));
        Assert.Equal(0, Count(ItemID.Coin));
        riders.Equip();
        Assert.Equal(930, RiderManager.instance.curRiderId);
    }

    [Fact]
    public void J25_AWeaponUnlocksUpgradesAndIsEquipped()
    {
        Boot();
        MainUI.Show();
        MainUI.instance.OnSelectWeapon();
        UIWeaponPanel weapons = Panel("WeaponUI").GetComponent<UIWeaponPanel>();
        weapons.NextWeapon();
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        weapons.Equip();
        Assert.Equal(1, Count(1100));
        Assert.Equal(1, Level(1100));
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(1100, WeaponManager.instance.CurrentWeaponId);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        weapons.OnUpgrade();
        Assert.Equal(2, Level(1100));
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        weapons.OnQuickUpgrade();
        Assert.Equal(3, Level(1100));
    }

    [Fact]
    public void J27_TheAccountLevelRisesWithExperienceAndTheLevelUpOfferOpens()
    {
        Boot();
        var ups = new System.Collections.Generic.List<bool>();
        PlayerLevelManager.Instance.ExpUp(50, ups.Add);
        PlayerLevelManager.Instance.ExpUp(20, ups.Add);
        Assert.Equal(new[] { false, true }, ups);
        Assert.Equal(1, PlayerUtils.GetInt("player_level____", 0));
        Assert.Equal(10, PlayerUtils.GetInt("player_experence____", 0));
        Assert.Equal(0.1f, PlayerLevelManager.Instance.ExpProgress, 3);

        ModelLevelUIController.ModelLevelImpl.GetPlayerLevel();
        Assert.True(Panel("PlayerLevelUPUI").activeSelf);
    }

    [Fact]
    public void J21_ASkinIsBoughtAndEquippedAndTheRoleShowsIt()
    {
        Boot();
        ItemManager.instance.SetItemCount(100, 1);
        MainUI.Show();
        UIAvatarChooseController.Instance.OnSelect(0);
        MainUI.instance.OnSelectSkin();
        Frames(120);
        SkinUI skins = Panel(SkinUI.Name).GetComponent<SkinUI>();
        Assert.True(skins.gameObject.activeSelf);
        Assert.Equal(1, Count(900));
        while (skins.infoArea.spGrade.spriteName != "grade_S") skins.NextBtnClick();
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        skins.OnUpgradeClick();
        Assert.Equal(1, Count(901));
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(1, RoleManager.instance.getRoleAttr(100).SelectedSkin);
        skins.Equip();
        Assert.Equal(0, PlayerUtils.GetInt("select_skin_100", -1));
        skins.Equip();
        Assert.Equal(1, PlayerUtils.GetInt("select_skin_100", -1));
    }

    [Fact]
    public void J23_AnEggGivesItsRewardFragmentsExchangeAndAPetEvolvesOnlyWithWhatEvolvingNeeds()
    {
        ChoosePage(SelectAvatarItemType.宠物);
        // Pet 31 unlocks for 3 evolution stones (2061); the pet screen's egg button opens the egg page for them.
        UIChoosePanel.instance.mPetUI.ShowOpenEgg();
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        OpenEggUI.instance.SendMessage("OnNormalEgg");
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(3, Count(2061));
        GameObject reward = Panel("EggRewardUI");
        Assert.True(reward.activeSelf);
        reward.SendMessage("OnClose");
        Assert.Equal(1, Count(31));
        Assert.Equal(0, Count(2061));

        ItemManager.instance.SetItemCount(2061, 3);
        PetManager.SharedPetManager().m_OnBoatPetId = 31;
        UIManager.instance.ShowPanel(EvolveUI.name, 500);
        EvolveUI.instance.OnEvolve();
        Assert.Equal(1, PetManager.SharedPetManager().GetPetAttribute(31).m_EvoLevel);
        Assert.True(Panel(EvolveTipUI.Name).activeSelf);
        Assert.Equal(3, Count(2061));

        ItemManager.instance.UpgradeItemTo(31, 2);
        EvolveUI.instance.OnEvolve();
        Assert.Equal(2, PetManager.SharedPetManager().GetPetAttribute(31).m_EvoLevel);
        Assert.Equal(0, Count(2061));
    }

    [Fact]
    public void J20_AnAttributeUpgradesOnlyWhenTheFightLevelAllowsAndHoneyAddsExperience()
    {
        Boot();
        RolePropertyManager pm = RolePropertyManager.instance;
        // One attribute row of the property page.
        GameObject rowObj = EngineHost.Spawn("PropertyRow", go => go.SetActive(false), typeof(RolePropertyUpgradeItem));
        RolePropertyUpgradeItem row = rowObj.GetComponent<RolePropertyUpgradeItem>();
        row.Init(RolePropType.金币加成, PayPos.roleProperty);
        rowObj.SetActive(true);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        row.SendMessage("OnUpgrade");
        Assert.Equal(1, pm.GetRoleAttrLevel(RolePropType.金币加成));
        Assert.Equal(1000, Count(ItemID.Coin));

        ItemManager.instance.SetItemCount((int)ItemID.Item_2050_MeLon, 1);
        UIUseHoneyPanel.Show(PayPos.roleProperty, UseHoneyReason.战斗等级不足);
        Panel("UseHoneyPanel").SendMessage("OnUse");
        Assert.Equal(0, Count(ItemID.Item_2050_MeLon));
        Assert.Equal(15f, pm.FightExp);
        Assert.Equal(1, pm.FightLevel);
        pm.FightExp += 35;
        Assert.Equal(2, pm.FightLevel);

        row.SendMessage("OnUpgrade");
        Assert.Equal(1, pm.GetRoleAttrLevelAlreadyUpgradeTimes(RolePropType.金币加成, 1));
        Assert.Equal(900, Count(ItemID.Coin));
    }

    [Fact]
    public void J26_TheInRunUpgradeUpgradeAllAndTheMaxLevelPreviewRaiseWhatTheyShow()
    {
        Boot();
        ItemManager.instance.SetItemCount(100, 1);
        UpgradeInGame.Show(100);
        UpgradeInGame page = Panel("UpgradeGaming").GetComponent<UpgradeInGame>();
        Assert.Equal("4", page.mUI.rlPay.labNum.text);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        page.OnUpgrade();
        Assert.Equal(2, Level(100));
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal("3", page.mUI.rlPay.labNum.text);
        page.OnClose();

        // Upgrade-all (opened after a run) shows role 100, pet 31, rider 930 and an unmaxed skill: 171, as 170 is maxed.
        ItemManager.instance.UpgradeItemTo(170, 2);
        ItemManager.instance.AddItem(171, 1);
        ItemManager.instance.UpgradeItemTo(171, 1);
        UpgradeAllUI.Show(0);
        UpgradeAllUI all = Panel("UpgradeAll").GetComponent<UpgradeAllUI>();
        Assert.Equal(new[] { "2/5", "0/3", "0/3", "1/5" }, all.items.Select(i => i.labLevel.text));
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 2000);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 40);
        all.OnUpgradeRole();
        all.OnUpgradePet();
        all.OnUpgradeRider();
        all.OnUpgradeSkill();
        Assert.Equal(new[] { "3/5", "1/3", "1/3", "2/5" }, all.items.Select(i => i.labLevel.text));
        Assert.Equal("提升技能效果", all.items[3].labDesc.text);
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(0, Count(ItemID.Diamond));
        all.OnClose();

        UpgradeMaxUI.Show(100);
        GameObject max = Panel(UpgradeMaxUI.Name);
        Assert.True(max.activeSelf);
        Assert.Equal("金币+50%", UpgradeMaxUI.instance.maxCoinAttrLabel.text);
        Assert.Equal("道具时间+5秒", UpgradeMaxUI.instance.maxPropAttrLabel.text);
        LTUIInterface.instance.UpgradeMax(100);
        Assert.Equal(5, Level(100));
        Assert.False(max.activeSelf);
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
