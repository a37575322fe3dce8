/*
 * Checks how a machine's bet is set from the economy tables at a player's level. The constructor
 * subscribes to the total-bet event and Dispose unsubscribes, so each published value lands in
 * betEvents. Player must run first: it rebuilds the economy data and the save data that
 * SetBetCurrentMachine reads.
 */
using System.Collections.Generic;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's economy: the bet from the EconomyData tables.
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
        // Cleared so that the next test does not start with this test's player.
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
        // The saved index 7 comes down to 2; 50 lines at 500 per line gives 25000.
        Assert.Equal(2, EconomyManager.betIndex);
        Assert.Equal(500, BetHandler.betPerLine);
        Assert.Equal(25000, BetHandler.totalBet);
        // The event carries the per-line bet, not the total.
        Assert.Equal(500L, betEvents[^1]);

        BetHandler.SetBetCurrentMachine(MachineType.JungleMadness, false);
        Assert.Equal(25, BetHandler.betPerLine);
        Assert.Equal(25000, BetHandler.totalBet);

        BetHandler.SetBetCurrentMachine(MachineType.Mayan, false);
        Assert.Equal(25, BetHandler.betPerLine);
        Assert.Equal(25000, BetHandler.totalBet);

        // At level 5 the per-line bet is 1000, so 50 lines give 50000.
        Player(5, 0);
        BetHandler.SetBetCurrentMachine(MachineType.Cleopatra, false);
        Assert.Equal(1000, BetHandler.betPerLine);
        Assert.Equal(50000, BetHandler.totalBet);
    }
}
