/*
 * Checks the rules beneath the level mode, VIP, pets, coin bonuses and tasks. Each test writes
 * small configs through FileUtil.writeConfigToFile and calls the managers directly. Levels and
 * Pets are shared fixtures. Levels writes two levels and zeroes the redeem, coin and diamond
 * counts; Pets writes two pets with one evolution rule and one level bonus. Only the stamina and
 * task tests boot the engine first.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>Rules of the level mode, VIP, pets, bonuses and tasks that the jobs rest on.</summary>
public class SystemsTests : GameTest
{
    // Two levels: stars at 10/20/30, star rewards 5 coins; 10 coins; 1 diamond.
    static ModelLevelManager Levels()
    {
        // Both levels share thresholds 10, 20 and 30 and the three star rewards in that order.
        var levels = new List<ModelLevelMessage>();
        for (int id = 1; id <= 2; id++)
            levels.Add(new ModelLevelMessage { levelID = id, starCondition = "10,20,30", starRewards = "2_5;2_10;1_1" });
        FileUtil.writeConfigToFile("modelLevelCfg", levels, false);
        // The counts are zeroed so rewards can be asserted as exact totals.
        ItemManager.instance.SetItemCount((int)ItemID.levelRedeem, 0);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 0);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 0);
        return ModelLevelManager.instance;
    }

    [Fact]
    public void WinningALevelOpensTheNextOne()
    {
        ModelLevelManager m = Levels();
        m.CurLevelID = 2;
        // Level 2 is refused until level 1 has been won.
        Assert.Equal(EnterGameResult.Last_Level_Not_Complete, m.CheckCanGame());
        m.CurLevelID = 1;
        m.gameOverAndGetReward(15, true);
        m.CurLevelID = 2;
        Assert.Equal(EnterGameResult.Success, m.CheckCanGame());
    }

    [Fact]
    public void StarRewardsAreGivenOnceAndTheBestStarsKept()
    {
        ModelLevelManager m = Levels();
        m.CurLevelID = 1;
        // Trace: 15 reaches the first star and gives 5 coins. 35 reaches all three stars, and the
        // second and third rewards add 10 coins and 1 diamond, for 15 coins. The repeat at 35 and
        // the later 15 add nothing, and the kept star count is the best, 3.
        m.gameOverAndGetReward(15, true);
        Assert.Equal(5, Count(ItemID.Coin));
        m.gameOverAndGetReward(35, true);
        m.gameOverAndGetReward(35, true);
        m.gameOverAndGetReward(15, true);
        Assert.Equal(15, Count(ItemID.Coin));
        Assert.Equal(1, Count(ItemID.Diamond));
        Assert.Equal(3, m.getLevelMessage(1).star);
    }

    [Fact]
    public void StartedLevelsUseUpStaminaAndThenTheLevelIsLocked()
    {
        Boot();
        ModelLevelManager m = Levels();
        m.CurLevelID = 1;
        m.gameOverAndGetReward(5, true);   // a failed result costs no point
        Assert.Equal(ModelLevelManager.MAX_PHYSICAL, m.getPhysicalNumber());
        for (int i = 1; i <= ModelLevelManager.MAX_PHYSICAL; i++)
        {
            Assert.Equal(EnterGameResult.Success, m.CheckCanGame());
            ModelLevelUIController.ModelLevelImpl.EnterModelLevel();   // each start loads the level scene and costs a point
            // A point is spent on the scene load, not at the call, so each pass waits up to 300
            // frames for stamina to drop by one. After MAX_PHYSICAL starts the level is locked.
            FramesUntil(() => m.getPhysicalNumber() <= ModelLevelManager.MAX_PHYSICAL - i, 300);
            Assert.Equal(ModelLevelManager.MAX_PHYSICAL - i, m.getPhysicalNumber());
        }
        Assert.Equal(EnterGameResult.Lock_Physical, m.CheckCanGame());
    }

    [Fact]
    public void AVipOfItem803sLevelGetsItsFreeRevivesADay()
    {
        // VIP level 1 grants 2 free revives. At level 0 none is allowed, and after two
        // AddResurrectd calls at level 1 the allowance is used up.
        FileUtil.writeConfigToFile("vipCfg", new List<VipMessage> { new VipMessage { vipLevel = 1, resurrectTimes = 2 } }, false);
        ItemManager.instance.UpgradeItemTo(VIPManager.vip, 0);
        Assert.False(VIPManager.canResurrect());
        ItemManager.instance.UpgradeItemTo(VIPManager.vip, 1);
        Assert.True(VIPManager.canResurrect());
        VIPManager.AddResurrectd();
        Assert.True(VIPManager.canResurrect());
        VIPManager.AddResurrectd();
        Assert.False(VIPManager.canResurrect());
    }

    // Pets 31 and 32; pet 31 evolves with 3 fragments (item 9500) at level 2; its level-1 bonus is 9001.
    static PetManager Pets()
    {
        var cfg = new PetConfigs();
        cfg.m_PetConfigArr.Add(new PetConfig { m_PetId = 31, upgradeFragmentId = 9500, m_StrEvoRequiredCount = "3,5", m_StrEvoRequiredLevel = "2,4" });
        cfg.m_PetConfigArr.Add(new PetConfig { m_PetId = 32 });
        cfg.m_PetLevelArr.Add(new PetLevelConfig { petId = 31, level = 1, additionId = 9001 });
        FileUtil.writeConfigToFile("petCfg", cfg, false);
        return PetManager.SharedPetManager();
    }

    [Fact]
    public void EquippingAPetTellsListenersThePreviousAndTheNewPetOnce()
    {
        PetManager pets = Pets();
        var seen = new List<string>();
        OnGameEvent listener = (s, e) => seen.Add(((OnPetEquipChangeEvent)e).prePetId + ">" + ((OnPetEquipChangeEvent)e).curPetId);
        GameEventDispatcher.addListener("OnPetEquipChangeEvent", listener);
        // Setting the same pet twice raises one event, so two assignments of 31 then one of 32
        // give two events, the first from -1.
        pets.m_OnBoatPetId = 31;
        pets.m_OnBoatPetId = 31;
        pets.m_OnBoatPetId = 32;
        GameEventDispatcher.removeListener("OnPetEquipChangeEvent", listener);
        Assert.Equal(new[] { "-1>31", "31>32" }, seen);
        Assert.False(pets.GetPetAttribute(31).m_IsOnBoat);
        Assert.True(pets.GetPetAttribute(32).m_IsOnBoat);
    }

    [Fact]
    public void EvolvingIsRefusedWhileFragmentsAreShortAndSpendsThemWhenDone()
    {
        PetManager pets = Pets();
        ItemManager.instance.UpgradeItemTo(31, 2);
        ItemManager.instance.SetItemCount(9500, 2);
        // At level 2 with 2 of the 3 fragments the evolve is refused and nothing is spent. With 3
        // it succeeds, spends all of them and raises the evolution level from 1 to 2.
        Assert.Equal(EvoResult.InsufficientPet, pets.PetEvolve(31, EvoMode.Normal));
        Assert.Equal(2, Count(9500));
        Assert.Equal(1, pets.GetPetAttribute(31).m_EvoLevel);
        ItemManager.instance.SetItemCount(9500, 3);
        Assert.Equal(EvoResult.Success, pets.PetEvolve(31, EvoMode.Normal));
        Assert.Equal(0, Count(9500));
        Assert.Equal(2, pets.GetPetAttribute(31).m_EvoLevel);
    }

    [Fact]
    public void BonusesOfThePetAndTheVipAddUp()
    {
        Pets();
        FileUtil.writeConfigToFile("vipCfg", new List<VipMessage> { new VipMessage { vipLevel = 1, additionId = 9002 } }, false);
        FileUtil.writeConfigToFile("additionCfg", new List<AdditionItem> {
            new AdditionItem { id = 9001, coinAddType = AdditionType.NUMBIC, coinAddValue = 10 },
            new AdditionItem { id = 9002, coinAddType = AdditionType.Rate, coinAddValue = 50 } }, false);
        ItemManager.instance.UpgradeItemTo(31, 1);
        ItemManager.instance.UpgradeItemTo(VIPManager.vip, 1);
        GameDataManager.setVal(G_DataType.CUR_PET_ID, 31);
        // Pet 31 at level 1 adds a flat 10 through bonus 9001, and VIP 1 adds 50 percent through
        // 9002. 165 matches (100 + 10) × 1.5; adding the 10 after the rate would give 160.
        Assert.Equal(165f, AdditionManager.instance.CalcCoinResult(100));
    }

    [Fact]
    public void AFullStarLevelCompletesItsType29Task()
    {
        Boot();
        // A type 29 task for game model 2 with target 3; a full-star progress report of 3 for
        // model 2 must complete it.
        var task = new MainTaskModel { taskId = 9001, taskType = 29, taskGameModel = 2, taskTargetValue = "3", taskGroup = 2 };
        TaskManager.instance.mainTaskList.Add(task);
        TaskManager.instance.onTaskProgress(TaskType.OnceFullStarSN, 3, 2);
        Assert.True(task.isComplete);
    }
}
