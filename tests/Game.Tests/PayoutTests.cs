/*
 * Checks the reel maths against a small math model built in memory: four normal symbols, a 3 by 5
 * grid and one straight payline for each row. Machine sets the static GameController up through
 * SlotMachineFactory, and it has to run before a PayoutCalculation or FixedOutcome is used. Fixed
 * grids go through FixedOutcome into PayoutCalculation, and the results are read from
 * SlotMachineBase's statics: winnedCoins, matchData with each line's matched cells, start index
 * and column count, and the scatter and minigame flags. Other tests drive the symbol calculators
 * with a scripted Random, check the reel strips built at setup, and run whole random spins whose
 * pay is worked out again from matchData. Dispose clears the static controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.SlotGame.Server;
using Model.Machine;
using Network.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// The reel maths under every spin: a machine set up from a small math model through SlotMachineFactory, fixed grids
/// paid as SlotMachine pays a scripted outcome, and whole random spins.
/// </summary>
public class PayoutTests : GameTest
{
    /// <summary>Symbol 0 is the wild; the columns pay runs of 5, 4, 3, 2 and 1.</summary>
    static readonly int[,] Paytable =
    {
        { 1000, 500, 120, 0, 0 },
        { 200, 100, 20, 0, 0 },
        { 300, 150, 30, 5, 0 },
        { 400, 200, 40, 0, 0 },
    };

    /// <summary>Three straight lines over a 3-row grid: cell = column * 3 + row.</summary>
    static readonly int[,] Rows = { { 0, 3, 6, 9, 12 }, { 1, 4, 7, 10, 13 }, { 2, 5, 8, 11, 14 } };

    /// <summary>A spin outcome whose grid is given, mapped onto the paylines as SlotMachine maps a scripted grid.</summary>
    class FixedOutcome : SpinOutcomeBase
    {
        public FixedOutcome(MathModelServerData model) : base(model, 0) { }

        public int[,] Lines(int[,] grid)
        {
            // Stores the grid as the spin's outcome so that later checks and calculators read the
            // same grid.
            spinOutcomeSymbols = grid;
            return GetSpinOutcomePaylines(grid);
        }
    }

    /// <summary>Draws the given numbers in turn, for the calculators' random choices.</summary>
    class Draws : System.Random
    {
        readonly Queue<int> values;
        public Draws(params int[] values) { this.values = new Queue<int>(values); }
        /// <summary>
        /// The bounds are ignored and the queued values come back in order; an empty queue makes
        /// Dequeue throw. Only this overload is scripted.
        /// </summary>
        public override int Next(int minValue, int maxValue) { return values.Dequeue(); }
    }

    static MathModelServerData Model(int rows = 3, int columns = 5, MatchDirection direction = MatchDirection.Left,
        bool allWays = false, int[,] paytable = null, Action<MathModelServerData.MathData> math = null)
    {
        MathModelServerData model = ScriptableObject.CreateInstance<MathModelServerData>();
        model.rowCount = rows;
        model.columnCount = columns;
        model.matchingDirection = direction;
        model.allPaylines = allWays;
        // Free spins are picked by scatter count, with 5 scatters reading index 0; 3 scatters read
        // index 2 (15) and 2 read index 3 (10).
        model.freeSpinsCount = new[] { 25, 20, 15, 10, 5 };
        model.minBonusSymbolCount = 3;
        MathModelServerData.MathData data = new MathModelServerData.MathData();
        // Each reel holds 6 of each of the 4 normal symbols, and each of the 2 special rows holds
        // one symbol per reel.
        int[,] counts = new int[4, columns];
        int[,] specials = new int[2, columns];
        for (int column = 0; column < columns; column++)
        {
            for (int symbol = 0; symbol < 4; symbol++) counts[symbol, column] = 6;
            specials[0, column] = specials[1, column] = 1;
        }
        data.normalSymbol.value = counts;
        data.specialSymbol.value = specials;
        // The hook runs before the data is stored in the model, so its changes reach the machine.
        math?.Invoke(data);
        model[0] = data;
        // All-ways machines get no payline table; the lines here use the same column * rows + row
        // cells as Rows.
        if (!allWays)
        {
            int[,] lines = new int[rows, columns];
            for (int row = 0; row < rows; row++)
                for (int column = 0; column < columns; column++) lines[row, column] = column * rows + row;
            model.PaylineGroup = lines;
        }
        model.SymbolPayoutGroup = paytable ?? Paytable;
        return model;
    }

    /// <summary>Sets the machine up as the game does: the factory's controller holds the SlotMachine.</summary>
    static SlotMachine Machine(MathModelServerData model)
    {
        // The controller is stored in a static, so it is shared by everything the test calls until
        // Dispose clears it.
        GameController.ControllerInstance = SlotMachineFactory.CreateController(MachineType.Cleopatra);
        GameController.ControllerInstance.currentMachine.Setup(model, 0);
        // A new spin, as ControllerAbstract.SpinTheReel(true) marks it.
        SlotMachineBase.freshSpin = true;
        return GameController.ControllerInstance.currentMachine;
    }

    static PayoutCalculation Payout(MathModelServerData model)
    {
        // Machine is called only for its setup; its return value isn't used.
        Machine(model);
        return new PayoutCalculation(model, 0, MachineType.Cleopatra);
    }

    static void Pay(PayoutCalculation payout, MathModelServerData model, float bet, int[,] grid)
    {
        payout.CalculatePayout(bet, new FixedOutcome(model).Lines(grid));
    }

    static string Cells(MatchingData data)
    {
        // Builds one character per column, 1 where the line counted the cell, for example 11100
        // for a run of three from the left.
        return string.Concat(data.matching.Cast<bool>().Select(b => b ? '1' : '0'));
    }

    static MatchingData Line(int payline)
    {
        // Single fails if the payline has no entry or more than one.
        return SlotMachineBase.matchData.ToArray().Single(m => m.paylineNumber == payline);
    }

    public override void Dispose()
    {
        GameController.ControllerInstance = null;
        base.Dispose();
    }

    [Fact]
    public void LinePaysItsPaytableValueTimesTheBetPerLine()
    {
        MathModelServerData model = Model();
        Pay(Payout(model), model, 3f, new[,]
        {
            { 3, 2, 3, 2, 3 },
            { 1, 1, 1, 2, 3 },
            { 2, 3, 2, 3, 2 },
        });

        // Only row 1 pays: three 1s read column 2 of the pay table, 20, times the bet of 3.
        Assert.Equal(20 * 3, SlotMachineBase.winnedCoins);
        MatchingData line = Assert.Single(SlotMachineBase.matchData.ToArray());
        Assert.Equal(1, line.paylineNumber);
        Assert.Equal("11100", Cells(line));
        Assert.Equal(3, line.matchedSymbolCount);
    }

    [Fact]
    public void WildsStandInForTheLineSymbolAndALeadingWildRunPaysWhenItPaysMore()
    {
        MathModelServerData model = Model();
        Pay(Payout(model), model, 2f, new[,]
        {
            { 1, 0, 1, 1, 2 },
            { 0, 0, 3, 3, 1 },
            { 0, 0, 0, 1, 2 },
        });

        // Row 0 is 1,0,1,1 (run 4 of 1, paying 100). Row 1 is 0,0,3,3 (run 4 of 3, paying 200; two
        // wilds pay 0). Row 2's three wilds pay 120, more than the 100 for four 1s, so its marked
        // cells are the wild run. The sum is then doubled by the bet.
        Assert.Equal((100 + 200 + 120) * 2, SlotMachineBase.winnedCoins);
        Assert.Equal("11110", Cells(Line(0)));
        Assert.Equal("11110", Cells(Line(1)));
        Assert.Equal("11100", Cells(Line(2)));
    }

    [Fact]
    public void BothWaysMachinePaysRunsFromTheLeftAndFromTheRight()
    {
        MathModelServerData model = Model(direction: MatchDirection.Both);
        Pay(Payout(model), model, 1f, new[,]
        {
            { 2, 3, 1, 1, 1 },
            { 1, 1, 1, 2, 3 },
            { 3, 2, 3, 2, 3 },
        });

        // Row 0 pays three 1s read from the right and row 1 three 1s read from the left, 20 each.
        Assert.Equal(40, SlotMachineBase.winnedCoins);
        Assert.Equal(2, SlotMachineBase.matchData.Count);
        Assert.Equal("00111", Cells(Line(0)));
        Assert.Equal("11100", Cells(Line(1)));
    }

    [Fact]
    public void ConsecutiveMachinePaysAndMarksARunWhereverItStarts()
    {
        MathModelServerData model = Model(direction: MatchDirection.Consecutive);
        Pay(Payout(model), model, 1f, new[,]
        {
            { 3, 1, 1, 1, 2 },
            { 1, 1, 1, 2, 3 },
            { 2, 3, 2, 3, 2 },
        });

        // Row 0's run of three 1s sits in columns 1 to 3 and still pays 20.
        Assert.Equal(40, SlotMachineBase.winnedCoins);
        Assert.Equal("01110", Cells(Line(0)));
        Assert.Equal("11100", Cells(Line(1)));
    }

    [Fact]
    public void AllWaysMachinePaysEveryPathOfAdjacentReels()
    {
        // 2 rows x 5 reels = 32 ways. Symbol 1 runs three reels on 4 paths (reels 1 and 2 each show 1 or a wild);
        // wild, wild, then 2 on reels 3-5 runs all five on 1 path.
        MathModelServerData model = Model(rows: 2, allWays: true);
        PayoutCalculation payout = Payout(model);
        Assert.Equal(32, SlotMachineBase.paylineCount);
        Pay(payout, model, 2f, new[,]
        {
            { 1, 1, 1, 2, 3 },
            { 0, 0, 2, 3, 2 },
        });

        // Four three-reel paths of symbol 1 at 20 each, and one five-reel path of symbol 2 at 300,
        // times the bet of 2.
        Assert.Equal((4 * 20 + 300) * 2, SlotMachineBase.winnedCoins);
        Assert.Equal(5, SlotMachineBase.matchData.Count);
        // Read from the highest bit down, the payline number gives each reel's row: 1,1,1,0,1
        // picks wild, wild, 2, 2, 2.
        Assert.Equal("11111", Cells(Line(0b11101)));
    }

    [Fact]
    public void ScattersWinTheModelsFreeSpinsAndBonusSymbolsTheMiniGames()
    {
        MathModelServerData model = Model();
        PayoutCalculation payout = Payout(model);
        Pay(payout, model, 1f, new[,]
        {
            { 99, 1, 99, 2, 99 },
            { 100, 2, 100, 3, 100 },
            { 101, 3, 101, 1, 101 },
        });
        // Three scatters (99) in row 0 give 15 free spins; three 100s and three 101s reach the
        // minimum of 3 for each minigame.
        Assert.Equal(15, SlotMachineBase.freeSpinWinnedCount);
        Assert.True(SlotMachineBase.miniGameWinned);
        Assert.True(SlotMachineBase.minigame2Winned);

        Pay(payout, model, 1f, new[,]
        {
            { 99, 1, 2, 3, 1 },
            { 2, 99, 3, 1, 2 },
            { 100, 100, 1, 2, 3 },
        });
        // Two scatters give 10 free spins, and two 100s fall short of the minimum, so both flags
        // are cleared again.
        Assert.Equal(10, SlotMachineBase.freeSpinWinnedCount);
        Assert.False(SlotMachineBase.miniGameWinned);
        Assert.False(SlotMachineBase.minigame2Winned);
    }

    [Fact]
    public void ColumnsShowingOneSymbolAreRecordedAsTheirLongestRun()
    {
        MathModelServerData model = Model();
        PayoutCalculation payout = Payout(model);
        Pay(payout, model, 1f, new[,]
        {
            { 2, 3, 1, 1, 2 },
            { 2, 3, 1, 2, 2 },
            { 2, 3, 1, 3, 2 },
        });
        // Columns 0 to 2 each show a single symbol and column 3 is mixed, so the record is start
        // 0, length 3.
        Assert.Equal(new Vector2(0, 3), SlotMachineBase.startIdxandNColsMatched);

        // The next spin's run starts at column 1 and is not measured against the last spin's.
        Pay(payout, model, 1f, new[,]
        {
            { 1, 3, 1, 2, 3 },
            { 2, 3, 1, 2, 1 },
            { 3, 3, 1, 2, 2 },
        });
        // Column 0 is mixed and columns 1 to 3 show single symbols, giving start 1, length 3.
        Assert.Equal(new Vector2(1, 3), SlotMachineBase.startIdxandNColsMatched);
    }

    [Fact]
    public void ExtraScattersAndXpSymbolsFillEveryColumnTheyDraw()
    {
        // Three columns, all cells unclaimed: drawing three scatters (or three XP symbols) must put one in each, and
        // two special symbols one in each column but column 2.
        MathModelServerData model = Model(columns: 3, math: m =>
        {
            m.hasExternalScatter = true;
            m.specialMathData = new MathModelServerData.SpecialMathData
            {
                freeSpinsSymbolsProbability = new[] { 0f, 0f, 0f, 1f },
                freeSpinsProbability = new float[0],
                specialSymbolProbabilities = new[] { 1f },
                specialSymbolCount = new[] { 2 },
                choosingProbabilties = new[] { 0f, 0f, 1f },
            };
        });
        Machine(model);
        FixedOutcome outcome = new FixedOutcome(model);
        for (int run = 0; run < 20; run++)
        {
            // A new all-zero grid empties every cell before each calculator runs.
            outcome.Lines(new int[3, 3]);
            int[] cells = Enumerable.Repeat(1, 9).ToArray();
            // A different seed on each of the 20 runs tries different placements.
            new ExternalScatterCalculator(new List<int>()).Calculate(ref cells, new System.Random(run));
            for (int column = 0; column < 3; column++)
                Assert.Equal(1, Enumerable.Range(0, 3).Count(row => SlotMachineBase.spinOutcomeSymbols[row, column] == 99));

            outcome.Lines(new int[3, 3]);
            cells = Enumerable.Repeat(1, 9).ToArray();
            new XpSymbolCalculator(new List<int>()).Calculate(ref cells, new Draws(1, 9));
            Assert.Equal(3, SlotMachineBase.xpSymbolWinned);

            outcome.Lines(new int[3, 3]);
            cells = Enumerable.Repeat(1, 9).ToArray();
            new SpecialSymbolCalculator().Calculate(ref cells, new Draws(50, 50, 50, 50, 50));
            for (int column = 0; column < 2; column++)
                Assert.Equal(1, Enumerable.Range(0, 3).Count(row => SlotMachineBase.spinOutcomeSymbols[row, column] == SlotMachineBase.specialSymbolId));
        }
    }

    [Fact]
    public void StackedReelsKeepTheirScatterAndBonusWhereTheirSpacingPassesTheReelsEnd()
    {
        // Wilds and symbols 1 and 2 in stacks of three (18 cells), one symbol 3, a scatter and a bonus: the scatter goes
        // in at 18, and the bonus three further on, past the 21-cell reel's last index.
        MathModelServerData model = Model(math: m =>
        {
            m.isGroupWild = true;
            m.nGroupSymbols = 2;
            int[,] counts = m.normalSymbol.value, stacks = new int[3, 5];
            for (int column = 0; column < 5; column++)
            {
                counts[3, column] = 1;
                for (int symbol = 0; symbol < 3; symbol++) stacks[symbol, column] = 3;
            }
            m.normalSymbol.value = counts;
            m.GroupMemberCountPerReel = stacks;
        });
        Machine(model);
        foreach (int[] reel in SlotMachineBase.reelConfiguration)
        {
            Assert.Equal(21, reel.Length);
            Assert.Equal(1, reel.Count(symbol => symbol == 99));
            Assert.Equal(1, reel.Count(symbol => symbol == 100));
        }
    }

    [Fact]
    public void SplitSymbolCountsAsTwoOfItsSymbol()
    {
        // Runs of 7 down to 1: a split symbol can make a run longer than the reels.
        int[,] paytable =
        {
            { 2000, 1500, 1000, 500, 120, 50, 0 },
            { 700, 600, 200, 100, 20, 0, 0 },
            { 800, 700, 300, 30, 25, 5, 0 },
            { 900, 800, 400, 200, 40, 0, 0 },
        };
        MathModelServerData model = Model(paytable: paytable, math: m => m.hasSplitMultiple = true);
        // With 7 pay columns a run of r reads column 7 - r, so a run of four 1s pays 100 and a run
        // of two wilds pays 50, more than the 30 for four 2s.
        Pay(Payout(model), model, 1f, new[,]
        {
            { 1, 1101, 1, 2, 3 },
            { 0, 0, 1102, 3, 1 },
            { 3, 2, 3, 2, 3 },
        });

        // 1, double 1, 1 pays a run of four; the two wilds pay more than wild, wild, double 2, and count two.
        Assert.Equal(100 + 50, SlotMachineBase.winnedCoins);
        Assert.Equal("11100", Cells(Line(0)));
        Assert.Equal(4, Line(0).matchedSymbolCount);
        Assert.Equal("11000", Cells(Line(1)));
        Assert.Equal(2, Line(1).matchedSymbolCount);
    }

    [Fact]
    public void RandomSpinFillsTheModelsGridAndPaysTheSumOfItsMatchedLines()
    {
        MathModelServerData model = Model();
        SlotMachine machine = Machine(model);
        // The bet per line of 2 comes from the save data the spin reads.
        EconomyManager.saveData = new SaveData { betPerLine = 2 };
        int completed = 0;
        // Counts SpinMathProcessEvent so that each spin can be shown to raise it.
        _EventHandler onComplete = () => completed++;
        EventManager.SpinMathProcessEvent += onComplete;
        try
        {
            int wins = 0;
            for (int spin = 0; spin < 30; spin++)
            {
                machine.Spin(false);
                IEnumerator wait = machine.CheckMathProcessCompleted();
                // The wait finishes on its first step, so the spin's maths is already done when
                // Spin returns.
                Assert.False(wait.MoveNext());

                int[,] grid = SlotMachineBase.spinOutcomeSymbols;
                Assert.Equal(3, grid.GetLength(0));
                Assert.Equal(5, grid.GetLength(1));
                long pay = 0;
                foreach (MatchingData line in SlotMachineBase.matchData)
                {
                    // Takes the first matched cell that isn't wild; if every matched cell is wild,
                    // FirstOrDefault gives 0 and the line is paid from the wild row.
                    int symbol = Enumerable.Range(0, 5).Where(c => line.matching[c])
                        .Select(c => grid[Rows[line.paylineNumber, c] % 3, c]).FirstOrDefault(s => s != 0);
                    // Pay columns run from 5 down, so matchedSymbolCount m reads column 5 - m.
                    pay += Paytable[symbol, 5 - line.matchedSymbolCount];
                }
                Assert.Equal(pay * 2, SlotMachineBase.winnedCoins);
                wins += SlotMachineBase.matchData.Count;
            }
            Assert.True(wins > 0);
            // The event fires once for each of the 30 spins.
            Assert.Equal(30, completed);
        }
        finally
        {
            // The event is static, so the handler is removed even if an assertion fails.
            EventManager.SpinMathProcessEvent -= onComplete;
        }
    }
}
