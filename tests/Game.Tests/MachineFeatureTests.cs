using System;
using System.Collections.Generic;
using System.Linq;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;
using Xunit;

/// <summary>
/// The features around the spins, played on the machines as a player plays them: free spins (won, retriggered,
/// resumed after a restart, rewarded), cascades, level up, celebrations, the low-coins warning and the house gift,
/// sound settings and the scripted first wins.
/// </summary>
public class MachineFeatureTests : MachineTest
{
    /// <summary>Runs the game, collecting the win celebrations, until the button is up.</summary>
    static void WaitFor(string button, float seconds = 30)
    {
        Assert.True(PlayerLoop.RunUntil(() =>
        {
            foreach (string celebration in answers.Take(3))
                if (Find(celebration) != null && Find(button) == null) Tap(celebration);
            return Find(button) != null;
        }, seconds), button + " did not come up");
    }

    static void Answer(string button, float seconds = 30)
    {
        WaitFor(button, seconds);
        Tap(button);
    }

    /// <summary>Each spin's win and the multiplier it is paid with, as the spin's maths completes.</summary>
    readonly List<(long won, int multiplier)> wins = new List<(long, int)>();

    public MachineFeatureTests()
    {
        EventManager.SpinMathProcessEvent += RecordWin;
    }

    void RecordWin()
    {
        wins.Add((SlotMachineBase.winnedCoins, SlotMachineBase.Multiplier));
    }

    public override void Dispose()
    {
        EventManager.SpinMathProcessEvent -= RecordWin;
        base.Dispose();
    }

    /// <summary>
    /// The free-spin cheat (Controller.ReelSpinningStopped) makes the next stopped spin win ten free spins; the
    /// machine's own scatters win them the same way.
    /// </summary>
    static void WinFreeSpins()
    {
        API.instance.IsFreeSpinCheatActive = true;
        Ready();
        Tap("SpinButton");
        Assert.True(PlayerLoop.RunUntil(() => Find("FreeSpinEntryTitle") != null, 20));
        Answer("FreeSpinContinueButton");
        Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates);
    }

    [Fact]
    public void FreeSpinsPayWithTheirMultiplierRetriggerAndEndWithTheTotalCredited()
    {
        Open(8);
        WinFreeSpins();
        // Gladiator's free spins: model 1, a multiplier drawn from its table that then climbs on wins.
        Assert.Same(Machine.mathData[1], SlotMachineBase.currentMathData);
        float[] multipliers = Machine.mathData[1].specialMathData.multiplierRewarded;
        Assert.Contains(SlotMachineBase.Multiplier, multipliers.Select(m => (int)m));
        Assert.Equal("10", Text("FreeSpinLabel"));
        double coins = EconomyManager.totalCoins;
        wins.Clear();

        // Two spins in, the cheat wins ten more: the retrigger dialog, then the spins go on.
        Assert.True(PlayUntil(() => SlotMachineBase.CurrentFreeSpins == 8 && Machine.spinStates == SpinStatesTypes.Spinning, 60));
        Machine.checkFreeSpin = true;
        Answer("RetriggerContinueButton", 60);
        Assert.Equal("10", Text("FreeSpinNoLabel"));
        Assert.Equal(18, SlotMachineBase.CurrentFreeSpins);
        API.instance.IsFreeSpinCheatActive = false;

        WaitFor("OutroReturnButton", 300);
        Assert.Equal(20, wins.Count);
        Assert.All(wins, w => Assert.InRange(w.multiplier, (int)multipliers.First(), (int)multipliers.Last()));
        long total = wins.Sum(w => w.won * w.multiplier);
        Assert.Equal(total, SlotMachineBase.FreeSpinWinnedCoins);
        Assert.Equal(total.ToString(), Text("WinningAmountLabel"));
        Assert.Equal("20", Text("FreeSpinNoLabel"));
        Assert.Equal(coins + total, EconomyManager.totalCoins);

        Tap("OutroReturnButton");
        Assert.Equal(GameStatesTypes.NormalSpin, Machine.GameStates);
        Assert.Equal(1, SlotMachineBase.Multiplier);
        Assert.Same(Machine.mathData[0], SlotMachineBase.currentMathData);
        Ready();
        Tap("SpinButton");
        Assert.Equal(coins + total - BetHandler.totalBet, EconomyManager.totalCoins);
    }

    /// <summary>JungleMadness's free spins: its middle reel is wild, under the wild overlay.</summary>
    static void AssertMiddleReelWild()
    {
        for (int row = 0; row < SlotMachineBase.rowCount; row++) Assert.Equal(0, SlotMachineBase.spinOutcomeSymbols[row, 2]);
        Assert.NotNull(Find("Reel/ExpandingWildAdditions/ColumnWild3"));
    }

    [Fact]
    public void AnUnfinishedFreeSpinSessionResumesAfterARestart()
    {
        Open(11);
        WinFreeSpins();
        Assert.True(PlayUntil(() => SlotMachineBase.CurrentFreeSpins == 7 && Machine.spinStates == SpinStatesTypes.Idle, 60));
        AssertMiddleReelWild();
        long won = SlotMachineBase.FreeSpinWinnedCoins;
        double coins = EconomyManager.totalCoins;

        // The game is closed and started again: the machine opens straight into the rest of its free spins.
        PlayerLoop.Reset();
        wins.Clear();
        Open(11);
        Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates);
        WaitFor("OutroReturnButton", 200);
        Assert.Equal(7, wins.Count);
        AssertMiddleReelWild();
        Assert.Equal((won + wins.Sum(w => w.won)).ToString(), Text("WinningAmountLabel"));
        Assert.Equal("10", Text("FreeSpinNoLabel"));
        Assert.Equal(coins + wins.Sum(w => w.won), EconomyManager.totalCoins);

        Tap("OutroReturnButton");
        PlayerLoop.Run(1);
        Assert.Null(Find("Reel/ExpandingWildAdditions/ColumnWild3"));
        PlayerLoop.Reset();
        Open(11);
        Assert.Equal(GameStatesTypes.NormalSpin, Machine.GameStates);
    }

    [Fact]
    public void RewardedFreeSpinsPlayTheirCountAtTheCurrentBetFreeOfChargeAndShowTheirOwnTotal()
    {
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        // The total of a free-spin session played earlier in this run.
        SlotMachineBase.FreeSpinWinnedCoins = 5000;
        // A collected free-spins gift opens a machine with them (Send_AskGiftDialogBox).
        EconomyManager.freeSpinsGifted = 3;
        GameController.SetMachine(MachineType.SnowPrincess, 3);
        Assert.True(PlayerLoop.RunUntil(() => !GameController.isShowingLoadingScreen && Find("FreeSpinEntryTitle") != null, 10));
        // No mode to choose: the entry dialog closes by itself.
        Assert.True(PlayerLoop.RunUntil(() => Find("FreeSpinEntryTitle") == null, 5));
        Assert.Null(Find("FreeSpinContinueButton"));
        Assert.Equal(EconomyManager.data.maxBetPerLine[0], BetHandler.betPerLine);
        double coins = EconomyManager.totalCoins;

        for (int spin = 0; spin < 3; spin++)
        {
            Ready();
            Spin();
            Assert.DoesNotContain(SlotMachineBase.scatterId, SlotMachineBase.spinOutcomeSymbols.Cast<int>());
        }
        long won = wins.Sum(w => w.won);
        Assert.Equal(coins + won, EconomyManager.totalCoins);

        // The tap after the last one ends them with their total; the next spin is charged.
        Ready();
        Tap("SpinButton");
        WaitFor("OutroReturnButton");
        Assert.Equal(won.ToString(), Text("WinningAmountLabel"));
        Assert.Equal("3", Text("FreeSpinNoLabel"));
        Tap("OutroReturnButton");
        Ready();
        Tap("SpinButton");
        Assert.Equal(coins + won - BetHandler.totalBet, EconomyManager.totalCoins);
    }

    /// <summary>The cells of the grid the last spin's paylines matched.</summary>
    static bool[,] MatchedCells()
    {
        var matched = new bool[SlotMachineBase.rowCount, SlotMachineBase.columnCount];
        foreach (MatchingData line in SlotMachineBase.matchData)
            for (int column = 0; column < SlotMachineBase.columnCount; column++)
                if (line.matching[column])
                {
                    int cell = SlotMachineBase.PaylineGroup[line.paylineNumber, column];
                    matched[cell % SlotMachineBase.rowCount, cell / SlotMachineBase.rowCount] = true;
                }
        return matched;
    }

    [Fact]
    public void CascadingReelsDropTheWinningSymbolsAndRefillWithoutANewBetUntilNoWin()
    {
        Open(17);
        var steps = new List<(bool fresh, int[,] grid, bool[,] matched, long won)>();
        EventManager.SpinMathProcessEvent += Step;
        void Step() { steps.Add((SlotMachineBase.freshSpin, (int[,])SlotMachineBase.spinOutcomeSymbols.Clone(), MatchedCells(), SlotMachineBase.winnedCoins)); }
        try
        {
            double coins = 0;
            for (int spin = 0; spin < 30 && (steps.Count == 0 || steps[0].won == 0); spin++)
            {
                steps.Clear();
                coins = EconomyManager.totalCoins;
                Tap("SpinButton");
                // Paylines of each drop are left to play out: the next drop follows them.
                Assert.True(PlayerLoop.RunUntil(() =>
                {
                    foreach (string celebration in answers.Take(3)) if (Find(celebration) != null) Tap(celebration);
                    return Machine.spinStates == SpinStatesTypes.Idle && !CommandQueue.isRunning;
                }, 120));
            }
            // One bet, then a drop after every winning one, the last winning nothing; every win is paid.
            Assert.True(steps.Count > 1 && steps[0].fresh);
            Assert.All(steps.Skip(1), step => Assert.False(step.fresh));
            Assert.All(steps.Take(steps.Count - 1), step => Assert.True(step.won > 0));
            Assert.Equal(0, steps.Last().won);
            Assert.Equal(coins - BetHandler.totalBet + steps.Sum(step => step.won), EconomyManager.totalCoins);

            // In each column the symbols the win left fall to the bottom in their order, new ones fill the top.
            int rows = SlotMachineBase.rowCount;
            Func<int, int> symbol = id => id >= SlotMachineBase.removedSymbolsId ? id - SlotMachineBase.removedSymbolsId : id;
            for (int i = 1; i < steps.Count; i++)
                for (int column = 0; column < SlotMachineBase.columnCount; column++)
                {
                    int[] kept = Enumerable.Range(0, rows).Where(row => !steps[i - 1].matched[row, column]).Select(row => symbol(steps[i - 1].grid[row, column])).ToArray();
                    int[] after = Enumerable.Range(0, rows).Select(row => steps[i].grid[row, column]).ToArray();
                    Assert.Equal(kept, after.Skip(rows - kept.Length).Select(symbol).ToArray());
                    Assert.All(after.Take(rows - kept.Length), id => Assert.True(id >= SlotMachineBase.removedSymbolsId));
                }

            // The reels show the last drop.
            ReelSpinningManager reels = Machine.spinningManager;
            SymbolScript[] shown = UnityEngine.Object.FindObjectsOfType<SymbolScript>().Where(s => s.GetComponentInParent<PoolManager>() != null).ToArray();
            int[,] grid = SlotMachineBase.spinOutcomeSymbols;
            for (int column = 0; column < SlotMachineBase.columnCount; column++)
                for (int row = 0; row < rows; row++)
                {
                    int id = symbol(grid[row, column]);
                    Vector3 cell = ReelSpinningManager.visibleSymbolsPosition[column * rows + row];
                    SymbolScript at = shown.Single(s => (s.transform.position - cell).sqrMagnitude < 1e-4f);
                    Assert.Equal(id == SlotMachineBase.xpSymbolId ? reels.xpSymbolPrefab.name : reels.symbolPrefabs[id].name, at.name);
                }
        }
        finally { EventManager.SpinMathProcessEvent -= Step; }
    }

    [Fact]
    public void XpFillsTheBarAndTheLevelItReachesUnlocksItsMachineAndPaysItsBonus()
    {
        // A level-4 player a spin short of level 5, which unlocks Classic; the house gift already given.
        var economy = new EconomyData();
        economy.Set_XP();
        economy.Set_LevelBonus();
        PlayerPrefs.SetString("Data_level", "4");
        PlayerPrefs.SetString("Data_totalXp", (economy.xpForNextLevel[3] - 1000).ToString());
        PlayerPrefs.SetString("Data_totalCoins", "10000000");
        PlayerPrefs.SetInt("HouseGift", 1);
        Open(10);
        PlayerLoop.Run(2);
        Assert.Equal("4", Text("LevelLabel"));
        Assert.StartsWith("99.", Text("XpPercentLabel"));
        Assert.False(EconomyManager.IsMachineUnLocked(MachineType.Classic));

        Spin();
        Answer("UnlockContinueButton");
        Assert.Equal("Classic", Text("MachineNameLabel"));
        WaitFor("LevelUpCollectButton");
        Assert.Equal(economy.LevelUpBonus[4].ToString(), Text("RewardAmountLabel"));
        double coins = EconomyManager.totalCoins;
        if (Machine.spinStates == SpinStatesTypes.DisplayingPaylines) Tap("SpinButton");
        Tap("LevelUpCollectButton");
        Assert.Equal(coins + economy.LevelUpBonus[4], EconomyManager.totalCoins);
        PlayerLoop.Run(2);
        Assert.Equal("5", Text("LevelLabel"));
        // The bar starts again on the new level's range.
        double into = EconomyManager.totalXp - economy.xpForNextLevel[3];
        Assert.Equal(decimal.Round((decimal)(into / (economy.xpForNextLevel[4] - economy.xpForNextLevel[3])) * 100, 2) + "%", Text("XpPercentLabel"));

        // Saved: the machine stays unlocked after a restart.
        PlayerLoop.Reset();
        Open(10);
        Assert.Equal(5, EconomyManager.currentLevel);
        Assert.True(EconomyManager.IsMachineUnLocked(MachineType.Classic));
    }
}
