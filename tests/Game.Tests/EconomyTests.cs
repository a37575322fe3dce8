using System.Collections.Generic;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's economy: the bet from the EconomyData tables, the save kept in PlayerPrefs, and levelling up.
/// </summary>
public class EconomyTests : GameTest
{
    readonly List<object> betEvents = new List<object>();

    public EconomyTests()
    {
        EventManager.TotalBetEvent += OnTotalBet;
    }

    void OnTotalBet(object bet)
    {
        betEvents.Add(bet);
    }

    public override void Dispose()
    {
        EventManager.TotalBetEvent -= OnTotalBet;
        GameController.ControllerInstance = null;
        EconomyManager.saveData = null;
        base.Dispose();
    }

    static void Player(int level, int betIndex)
    {
        EconomyManager.SetEconomyData(null);
        EconomyManager.data.Set_XP();
        EconomyManager.saveData = new SaveData { level = level, betIndex = betIndex, lockMask = 3 };
    }

    [Fact]
    public void MachineBetIsTheLevelsHighestBetOnItsTables()
    {
        // 50 lines x 500, 1000 lines x 25 and Mayan 250 x 100: the same 25K total at level 1.
        SlotMachineBase.paylineCount = 50;
        Player(1, 7);
        BetHandler.SetBetCurrentMachine(MachineType.Cleopatra, false);
        Assert.Equal(2, EconomyManager.betIndex);
        Assert.Equal(500, BetHandler.betPerLine);
        Assert.Equal(25000, BetHandler.totalBet);
        Assert.Equal(500L, betEvents[^1]);

        BetHandler.SetBetCurrentMachine(MachineType.JungleMadness, false);
        Assert.Equal(25, BetHandler.betPerLine);
        Assert.Equal(25000, BetHandler.totalBet);

        BetHandler.SetBetCurrentMachine(MachineType.Mayan, false);
        Assert.Equal(25, BetHandler.betPerLine);
        Assert.Equal(25000, BetHandler.totalBet);

        Player(5, 0);
        BetHandler.SetBetCurrentMachine(MachineType.Cleopatra, false);
        Assert.Equal(1000, BetHandler.betPerLine);
        Assert.Equal(50000, BetHandler.totalBet);
    }

    [Fact]
    public void BetStepsOneEntryStaysInTheTableAndEarnsXpUpToTheLevelsMaxBet()
    {
        SlotMachineBase.paylineCount = 50;
        Player(1, 0);
        BetHandler.OnBetDecreased(MachineType.Cleopatra);
        Assert.Equal(0, EconomyManager.betIndex);
        Assert.Equal(100 * 50, BetHandler.totalBet);

        BetHandler.OnBetIncreased(MachineType.Cleopatra);
        BetHandler.OnBetIncreased(MachineType.Cleopatra);
        BetHandler.OnBetIncreased(MachineType.Cleopatra);
        Assert.Equal(3, EconomyManager.betIndex);
        Assert.Equal(1000, BetHandler.betPerLine);
        Assert.Equal(1000 * 50, BetHandler.totalBet);
        Assert.Equal(500 * 50, BetHandler.xp_increase);

        Player(1, 10);
        BetHandler.OnBetIncreased(MachineType.Cleopatra);
        Assert.Equal(10, EconomyManager.betIndex);
        Assert.Equal(200000, BetHandler.betPerLine);

        // Buffalo bets on the 1000-line table both ways, as JungleMadness does.
        Player(1, 2);
        BetHandler.OnBetIncreased(MachineType.Buffalo);
        Assert.Equal(50, BetHandler.betPerLine);
        Assert.Equal(50 * 1000, BetHandler.totalBet);
        Assert.Equal(50L, betEvents[^1]);
        BetHandler.OnBetDecreased(MachineType.Buffalo);
        Assert.Equal(25, BetHandler.betPerLine);

        BetHandler.OnBetIncreased(MachineType.Mayan);
        Assert.Equal(200 * 250 / 1000, BetHandler.betPerLine);
        Assert.Equal(200 * 250, BetHandler.totalBet);
    }

    [Fact]
    public void SavedEconomyIsRestoredWhenTheGameStartsAgain()
    {
        new GameObject("EconomyManager").AddComponent<EconomyManager>();
        Assert.Equal(10000000d, EconomyManager.totalCoins);
        Assert.Equal(1, EconomyManager.currentLevel);
        Assert.True(EconomyManager.IsMachineUnLocked(MachineType.Cleopatra));

        EconomyManager.totalCoins = 1234;
        EconomyManager.currentLevel = 4;
        EconomyManager.saveData.totalXp = 5000;
        EconomyManager.UnLockMachine(MachineType.Atlantis);
        EconomyManager.SaveDataToFile(false);

        PlayerLoop.Reset();
        EconomyManager.saveData = null;
        new GameObject("EconomyManager").AddComponent<EconomyManager>();
        Assert.Equal(1234d, EconomyManager.totalCoins);
        Assert.Equal(4, EconomyManager.currentLevel);
        Assert.Equal(5000d, EconomyManager.totalXp);
        Assert.True(EconomyManager.IsMachineUnLocked(MachineType.Atlantis));
        Assert.False(EconomyManager.IsMachineUnLocked(MachineType.Fairy));
    }

    [Fact]
    public void ReachingTheXpThresholdRaisesTheLevelAndUnlocksItsMachine()
    {
        Player(1, 0);
        GameController.ControllerInstance = SlotMachineFactory.CreateController(MachineType.Cleopatra);
        CommandQueue.queue.Clear();
        double[] threshold = EconomyManager.data.xpForNextLevel;

        EconomyManager.saveData.totalXp = threshold[0] - 1;
        LevelHandler.CheckLevelClear();
        Assert.Equal(1, EconomyManager.currentLevel);
        Assert.Empty(CommandQueue.queue);

        EconomyManager.saveData.totalXp = threshold[0];
        EconomyManager.saveData.lvlSpins = 7;
        LevelHandler.CheckLevelClear();
        Assert.Equal(2, EconomyManager.currentLevel);
        Assert.Equal(0, EconomyManager.saveData.lvlSpins);
        Assert.Single(CommandQueue.queue);
        Assert.False(EconomyManager.IsMachineUnLocked(MachineType.Atlantis));

        EconomyManager.saveData.totalXp = threshold[1];
        LevelHandler.CheckLevelClear();
        Assert.Equal(3, EconomyManager.currentLevel);
        Assert.True(EconomyManager.IsMachineUnLocked(MachineType.Atlantis));
        Assert.Equal(3, CommandQueue.queue.Count);
        CommandQueue.queue.Clear();
    }
}
