/*
 * Plays a machine through its on-screen controls using the base class's helpers (Open, Tap, Ready,
 * Spin, PlayUntil and PlayerLoop), then checks the game's static state and its labels. The checked
 * state is coins and xp in EconomyManager, the bet in BetHandler and the spin results in
 * SlotMachineBase. ExpectedWin works out the line pay again from the outcome grid and the
 * machine's math data, apart from the game's own calculation. AssertReelsShowOutcome checks that
 * the pooled symbol objects resting on each visible cell match that same grid. SpinAndTap times
 * each reel's stop through the static SingleReelStoppedEvent and removes its handler before it
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Model.Machine;
using UnityEngine;
using Xunit;

/// <summary>
/// Cleopatra (machine 1) played from the example's scenes as a player plays it: opened from its lobby tile, spun,
/// the bet changed, the reels stopped early, auto-spun, and back to the lobby.
/// </summary>
public class MachineTests : MachineTest
{
    /// <summary>
    /// The spin's pay by the machine's pay table: each payline read left to right, wild (0) standing in for the
    /// line's symbol, the better of the wild run and the symbol run paid, times the bet per line.
    /// </summary>
    static long ExpectedWin()
    {
        // PaylineGroup is indexed [line, column] and holds cell numbers, grid is [row, column],
        // and SymbolPayoutGroup is [symbol, pay column].
        int[,] lines = Machine.mathData.PaylineGroup, pays = Machine.mathData.SymbolPayoutGroup, grid = SlotMachineBase.spinOutcomeSymbols;
        int rows = grid.GetLength(0), columns = grid.GetLength(1), symbols = pays.GetLength(0);
        // Pay columns run from the longest run down, so a run of r reads column columns - r; with
        // 5 columns a run of 3 reads column 2. A run of 0 pays nothing, which also keeps the index
        // inside the table.
        Func<int, int, long> pay = (symbol, run) => run == 0 ? 0 : pays[symbol, columns - run];
        long total = 0;
        for (int line = 0; line < lines.GetLength(0); line++)
        {
            // Cell numbers are column * rows + row, so % rows gives the row and / rows the column;
            // with 3 rows, cell 7 is row 1 of column 2.
            int[] cells = Enumerable.Range(0, columns).Select(c => grid[lines[line, c] % rows, lines[line, c] / rows]).ToArray();
            int wilds = cells.TakeWhile(s => s == 0).Count();
            // If every cell is wild, the symbol stays 0, so the symbol run and the wild run are
            // the same.
            int symbol = wilds < columns ? cells[wilds] : 0;
            int run = wilds + cells.Skip(wilds).TakeWhile(s => s == symbol || s == 0).Count();
            // Ids at or past the pay table's row count pay nothing on a line. For 0,0,1,1,2 the
            // wild run is 2 and the run of symbol 1 is 4, so the larger of pay(0,2) and pay(1,4)
            // is added.
            total += Math.Max(pay(0, wilds), symbol < symbols ? pay(symbol, run) : 0);
        }
        return total * BetHandler.betPerLine;
    }

    /// <summary>The symbol resting on each visible cell, as names; the prefab each outcome id stands for.</summary>
    static void AssertReelsShowOutcome()
    {
        ReelSpinningManager reels = Machine.spinningManager;
        // Only SymbolScripts under a PoolManager are counted, so symbol objects elsewhere in the
        // scene don't match a cell.
        SymbolScript[] shown = UnityEngine.Object.FindObjectsOfType<SymbolScript>().Where(s => s.GetComponentInParent<PoolManager>() != null).ToArray();
        int[,] grid = SlotMachineBase.spinOutcomeSymbols;
        for (int column = 0; column < grid.GetLength(1); column++)
            for (int row = 0; row < grid.GetLength(0); row++)
            {
                int id = grid[row, column];
                // Visible positions are stored column by column, the same column * rows + row
                // layout as the payline cells.
                Vector3 cell = ReelSpinningManager.visibleSymbolsPosition[column * grid.GetLength(0) + row];
                // Single fails if no symbol, or more than one, lies within 0.01 units of the cell
                // (a squared distance of 1e-4).
                SymbolScript symbol = shown.Single(s => (s.transform.position - cell).sqrMagnitude < 1e-4f);
                // The XP symbol id has its own prefab; every other id indexes symbolPrefabs.
                Assert.Equal(id == SlotMachineBase.xpSymbolId ? reels.xpSymbolPrefab.name : reels.symbolPrefabs[id].name, symbol.name);
            }
    }

    [Fact]
    public void TapOnTheTileOpensTheMachineAndTheLobbyButtonLeavesIt()
    {
        LobbyWith(1);
        // Atlantis opens from level 3.
        Tap("Machine2");
        // Half a second after tapping the locked machine, no loading screen has opened.
        PlayerLoop.Run(0.5f);
        Assert.Null(Find("LoadingScreen"));
        // The carousel starts on its first page, its left arrow hidden: the right arrow pages on and brings it.
        Tap("LobbyRightButton");
        Assert.NotNull(Find("LobbyLeftButton"));
        Tap("Machine1");
        PlayerLoop.Run(0.5f);
        Assert.NotNull(Find("LoadingScreen"));
        // The splash shows exactly one machine image.
        Assert.Equal(1, Find("LoadingScreen/Splash").transform.childCount);

        // Eight seconds of play are allowed for the GamePlay scene to load.
        PlayerLoop.Run(8);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Null(Find("LoadingScreen"));
        Assert.IsType<CleaopatraController>(Machine);
        for (int reel = 1; reel <= 5; reel++) Assert.NotNull(Find("Reel/ReelContainer/Reel" + reel));
        Assert.Equal("10000000", Text("CoinsLabel"));
        Assert.Equal("1", Text("LevelLabel"));
        // The opening total bet is the third bet step times the line count, as
        // BetButtonsStepThroughTheBetTable checks.
        Assert.Equal("12500", Text("TotalBetLabel"));

        Tap("LobbyButton");
        // The lobby button first asks for confirmation; only OK leaves.
        Assert.NotNull(Find("GeneralPopUp"));
        Tap("OkButton");
        PlayerLoop.Run(1);
        Assert.Equal("Lobby", Application.loadedLevelName);
        Assert.NotNull(Find("Machine1"));
    }

    [Fact]
    public void SpinChargesTheBetPaysTheLinesAndIsSaved()
    {
        Open();
        long bet = BetHandler.totalBet;
        long won = 0;
        // Spins run until one wins, at most 20, and every spin is checked in full; twenty losing
        // spins fail the test at the assertion after the loop.
        for (int spin = 0; spin < 20 && won == 0; spin++)
        {
            Ready();
            double coins = EconomyManager.totalCoins, xp = EconomyManager.totalXp;
            Tap("SpinButton");
            // The bet is taken when the button is tapped, before the reels stop.
            Assert.Equal(coins - bet, EconomyManager.totalCoins);
            Assert.True(PlayUntil(() => !Spinning, 10));

            won = SlotMachineBase.winnedCoins;
            Assert.Equal(ExpectedWin(), won);
            AssertReelsShowOutcome();
            Assert.Equal(coins - bet + won, EconomyManager.totalCoins);
            // Xp grows by the bet plus a quarter of the bet for each XP symbol, rounded up; with a
            // 12500 bet and one XP symbol that is 12500 + 3125.
            Assert.Equal(xp + bet + Math.Ceiling(SlotMachineBase.xpSymbolWinned * bet * 0.25), EconomyManager.totalXp);
            // Coins are written to PlayerPrefs as a string after every spin.
            Assert.Equal(EconomyManager.totalCoins.ToString(), PlayerPrefs.GetString("Data_totalCoins"));
        }
        Assert.True(won > 0);
        // Two seconds let the coin label catch up with the total.
        PlayerLoop.Run(2);
        Assert.Equal(EconomyManager.totalCoins.ToString(), Text("CoinsLabel"));
        Assert.NotEqual("0%", Text("XpPercentLabel"));

        // A restart loads the saved progress.
        double saved = EconomyManager.totalCoins, savedXp = EconomyManager.totalXp;
        // Reset followed by Open starts the game again, so the values can come only from
        // PlayerPrefs.
        PlayerLoop.Reset();
        Open();
        Assert.Equal(saved, EconomyManager.totalCoins);
        Assert.Equal(saved.ToString(), Text("CoinsLabel"));
        Assert.Equal(savedXp, EconomyManager.totalXp);
    }

    [Fact]
    public void BetButtonsStepThroughTheBetTable()
    {
        Open();
        long[] steps = EconomyManager.data.BetPerLine;
        int lines = SlotMachineBase.paylineCount;
        // The machine opens on the third step of the bet table.
        Assert.Equal(steps[2] * lines, BetHandler.totalBet);

        Tap("BetPlusButton");
        Assert.Equal(steps[3] * lines, BetHandler.totalBet);
        Assert.Equal((steps[3] * lines).ToString(), Text("TotalBetLabel"));
        Assert.Equal(steps[3].ToString(), Text("BetLabel"));

        // From step 3, five minus taps would go below zero, so the bet must stop at step 0.
        for (int i = 0; i < 5; i++) Tap("BetMinusButton");
        Assert.Equal(steps[0] * lines, BetHandler.totalBet);
        // More plus taps than the table has steps must stop at the last one.
        for (int i = 0; i < steps.Length + 2; i++) Tap("BetPlusButton");
        Assert.Equal(steps[steps.Length - 1] * lines, BetHandler.totalBet);

        // Buffalo steps on the 1000-line table both ways, as JungleMadness does.
        Open(15);
        // This machine uses the all-paylines table and multiplies by 1000 lines instead of
        // paylineCount, and it also opens on step 2.
        steps = EconomyManager.data.AllPaylinesBetPerLine;
        Tap("BetPlusButton");
        Assert.Equal(steps[3] * 1000, BetHandler.totalBet);
        Tap("BetMinusButton");
        Assert.Equal(steps[2] * 1000, BetHandler.totalBet);
    }

    [Fact]
    public void TooFewCoinsOpensOutOfCoinsInsteadOfSpinning()
    {
        // Coins are saved before Open so the economy loads this balance.
        PlayerPrefs.SetString("Data_totalCoins", "10000");
        Open();
        // The default bet is more than the balance, which is what the test needs.
        Assert.True(BetHandler.totalBet > 10000);

        Tap("SpinButton");
        Assert.NotNull(Find("OutOfCoinsDialogbox(Clone)"));
        Assert.Equal("YOU'RE OUT OF COINS!", Text("MessageLabel"));
        // The refused spin charges nothing.
        Assert.Equal(10000, EconomyManager.totalCoins);
        Assert.False(Spinning);

        Tap("OutOfCoinsCloseButton");
        PlayerLoop.Run(1);
        Assert.Null(Find("OutOfCoinsDialogbox(Clone)"));

        // Two minus taps move the bet from step 2 to step 0, which the balance covers.
        for (int i = 0; i < 2; i++) Tap("BetMinusButton");
        Spin();
        Assert.Equal(1, EconomyManager.totalSpins);
    }

    /// <summary>Taps spin, then after 0.3 s taps the given object; gives the seconds from the spin to each reel's stop.</summary>
    static Dictionary<int, float> SpinAndTap(string second)
    {
        Ready();
        var stops = new Dictionary<int, float>();
        float start = Time.time;
        // Records the seconds from the spin tap to each reel's stop, keyed by reel index; a later
        // stop of the same reel overwrites the earlier one.
        EventHandle stopped = reel => stops[(int)reel] = Time.time - start;
        EventManager.SingleReelStoppedEvent += stopped;
        Tap("SpinButton");
        PlayerLoop.Run(0.3f);
        if (second != null) Tap(second);
        Assert.True(PlayUntil(() => !Spinning, 10));
        // The event is static, so the handler is removed to keep it from recording later tests'
        // spins.
        EventManager.SingleReelStoppedEvent -= stopped;
        return stops;
    }

    [Fact]
    public void SecondTapOrTapOnAReelStopsTheReelsEarly()
    {
        Open();
        Dictionary<int, float> full = SpinAndTap(null);
        Dictionary<int, float> secondTap = SpinAndTap("SpinButton");
        // A second tap must stop reel 1 at least 0.3 s sooner than an untouched spin does.
        Assert.True(secondTap[1] < full[1] - 0.3f);

        Dictionary<int, float> reelTap = SpinAndTap("Reel3");
        // Tapping Reel3 makes reel 2 in the event's numbering stop before reel 1, the opposite of
        // the untouched spin's order checked next.
        Assert.True(reelTap[2] < reelTap[1]);
        Assert.True(full[2] > full[1]);
    }

    [Fact]
    public void LongPressAutoSpinsUntilATap()
    {
        Open();
        // Holding the button switches to auto spin straight away.
        Program.Hold(Find("SpinButton"));
        Assert.Equal(GameStatesTypes.AutoSpin, Machine.GameStates);
        Assert.True(PlayUntil(() => EconomyManager.totalSpins >= 3, 30));

        // A tap returns to normal spinning and lets the current spin finish.
        Tap("SpinButton");
        Assert.Equal(GameStatesTypes.NormalSpin, Machine.GameStates);
        Assert.True(PlayUntil(() => !Spinning, 10));
        long spins = EconomyManager.totalSpins;
        // Ten idle seconds must start no further spin.
        PlayerLoop.Run(10);
        Assert.Equal(spins, EconomyManager.totalSpins);
    }

    [Fact]
    public void AfterTheLevelUpDialogTheNextSpinStarts()
    {
        PlayerPrefs.SetString("Data_totalCoins", "10000000");
        // The xp is set so that the first spin's gain, at least the bet, reaches level 2.
        PlayerPrefs.SetString("Data_totalXp", "249999");
        Open();
        Spin();
        Assert.True(PlayUntil(() => Find("LevelUpCollectButton") != null, 20));
        Assert.Equal(2, EconomyManager.currentLevel);
        double coins = EconomyManager.totalCoins;
        // Paylines left on show behind the dialog are dismissed first.
        if (Machine.spinStates == SpinStatesTypes.DisplayingPaylines) Tap("SpinButton");

        Tap("LevelUpCollectButton");
        // The result of waiting is not asserted; the coin check below is what counts.
        PlayUntil(() => Find("LevelUpCollectButton") == null, 5);
        // The collect button pays LevelUpBonus[1] on reaching level 2.
        Assert.Equal(coins + EconomyManager.data.LevelUpBonus[1], EconomyManager.totalCoins);
        Ready();
        Tap("SpinButton");
        Assert.True(Spinning);
    }
}
