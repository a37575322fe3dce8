using System;
using System.Collections.Generic;
using System.Linq;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;
using Xunit;

/// <summary>
/// Each machine family's own rule, checked on real spins of one of its machines: the pay of every spin worked out
/// again from the grid on the reels by the family's rule (wild multipliers, splits, expanding wilds, split
/// multiples, the special symbols of free spins).
/// </summary>
public class MachineRuleTests : MachineTest
{
    static int[,] Grid { get { return SlotMachineBase.spinOutcomeSymbols; } }
    static int Rows { get { return SlotMachineBase.rowCount; } }
    static int Columns { get { return SlotMachineBase.columnCount; } }

    /// <summary>The pay table's value for a run (weighted length) of a symbol; its columns run from the longest run down.</summary>
    static long Pay(int symbol, int run)
    {
        int[,] pays = Machine.mathData.SymbolPayoutGroup;
        return run == 0 ? 0 : pays[symbol, pays.GetLength(1) - run];
    }

    /// <summary>A cell as the matchers read it: a split symbol 1100+s or 1200+s is s counted twice or three times.</summary>
    static (int symbol, int weight) Piece(int id)
    {
        if (id >= SlotMachineBase.splitIdTriple && id < SlotMachineBase.splitIdQuad) return (id - SlotMachineBase.splitIdTriple, 3);
        if (id >= SlotMachineBase.splitIdDouble && id < SlotMachineBase.splitIdTriple) return (id - SlotMachineBase.splitIdDouble, 2);
        return (id, 1);
    }

    /// <summary>
    /// A line read from the left: the leading wilds (0), then the first other symbol and every cell of it or wild
    /// after (the cells read: scanned); the wild run alone is paid if it pays as much. A split adds one to both runs
    /// (Gladiator).
    /// </summary>
    static long LinePay(int[] cells, bool split, out int scanned)
    {
        int n = SlotMachineBase.nSymbols, column = 0, wild = 0, run;
        while (column < cells.Length && Piece(cells[column]).symbol == 0) wild += Piece(cells[column++]).weight;
        int symbol = column < cells.Length ? Piece(cells[column]).symbol : 0;
        scanned = column;
        if (column == 0 && symbol >= n) return 0;
        if (symbol >= n) symbol = 0;
        for (run = wild; column < cells.Length && symbol != 0; column++)
        {
            (int s, int w) = Piece(cells[column]);
            if (s != symbol && s != 0) break;
            run += w;
            scanned = column + 1;
        }
        long pay = symbol == 0 ? Pay(0, wild) : Math.Max(Pay(0, wild), Pay(symbol, run));
        if (pay == 0 || !split) return pay;
        if (symbol == 0 || Pay(0, wild) >= Pay(symbol, run)) return symbol == 0 ? Pay(0, wild + 1) : Math.Max(Pay(0, wild + 1), Pay(symbol, wild + 1));
        return Math.Max(Pay(0, wild + 1), Pay(symbol, run + 1));
    }

    static long LinePay(int[] cells, bool split)
    {
        return LinePay(cells, split, out int scanned);
    }

    /// <summary>The cells of a payline, the columns holding a wild all wild where wilds expand (Gold).</summary>
    static int[] Line(int line, bool expand)
    {
        int[,] lines = SlotMachineBase.PaylineGroup;
        return Enumerable.Range(0, Columns).Select(column =>
        {
            bool wild = expand && Enumerable.Range(0, Rows).Any(row => Grid[row, column] == 0);
            int cell = lines[line, column];
            return wild ? 0 : Grid[cell % Rows, cell / Rows];
        }).ToArray();
    }

    /// <summary>The multiplier the wild on a line drew (Classic), shown over it as "X n"; 1 where none was.</summary>
    static int LineMultiplier(int line)
    {
        return Machine.animatedTexts.TryGetValue(line, out AnimatedText text) ? int.Parse(text.GetComponent<UILabel>().text.Substring(2)) : 1;
    }

    [Theory]
    [InlineData(3)]
    [InlineData(8)]
    [InlineData(10)]
    [InlineData(15)]
    [InlineData(16)]
    public void TheMachinesRulePaysItsSpins(int machine)
    {
        // A player whose spins here stay within a level.
        PlayerPrefs.SetString("Data_level", "20");
        PlayerPrefs.SetString("Data_totalXp", "100000000");
        PlayerPrefs.SetString("Data_totalCoins", "100000000");
        PlayerPrefs.SetInt("HouseGift", 1);
        Open(machine);
        bool featurePaid = false;
        for (int spin = 0; spin < 100 && !featurePaid; spin++)
        {
            Ready();
            Spin();
            // An XP star covers a cell no win has claimed. That leaves the lines' pays as they were, but may hide
            // a wild that expanded.
            if (machine == 10 && SlotMachineBase.xpSymbolWinned > 0) continue;
            long expected = 0;
            switch (machine)
            {
                case 3:
                    for (int line = 0; line < SlotMachineBase.paylineCount; line++)
                    {
                        long pay = LinePay(Line(line, false), false, out int scanned);
                        bool wild = pay > 0 && Line(line, false).Take(scanned).Contains(0);
                        Assert.Equal(wild, Machine.animatedTexts.ContainsKey(line));
                        expected += pay * LineMultiplier(line);
                        featurePaid |= wild;
                    }
                    break;
                case 8:
                case 10:
                case 16:
                    for (int line = 0; line < SlotMachineBase.paylineCount; line++)
                        expected += LinePay(Line(line, machine == 10), SlotMachineBase.splitExists);
                    featurePaid |= expected > 0 && (machine == 8 ? SlotMachineBase.splitExists
                        : machine == 10 ? SlotMachineBase.matchData.Any(d => Enumerable.Range(0, Columns).Any(c => d.matching[c] && Enumerable.Range(0, Rows).Count(r => Grid[r, c] == 0) == 1))
                        : SlotMachineBase.matchData.Any(d => d.matchedSymbolCount > d.matching.Cast<bool>().Count(m => m)));
                    break;
                case 15:
                    // Every path through the four rows is a line; the base game's wilds multiply by 1.
                    for (int line = 0; line < SlotMachineBase.paylineCount; line++)
                        expected += LinePay(Line(line, false), false);
                    featurePaid |= SlotMachineBase.matchData.Count > 1;
                    break;
            }
            Assert.Equal(expected * BetHandler.betPerLine, SlotMachineBase.winnedCoins);
        }
        Assert.True(featurePaid);
    }

    [Fact]
    public void PiratesSpecialSymbolsInFreeSpinsPayCashAndAddSpins()
    {
        Open(9);
        // What each spin starts from, taken as its reels start (before its maths).
        long session = 0; double coins = 0; int spinsLeft = 0, multiplier = 0;
        _EventHandler start = () => { session = SlotMachineBase.FreeSpinWinnedCoins; coins = EconomyManager.totalCoins; spinsLeft = SlotMachineBase.CurrentFreeSpins; multiplier = SlotMachineBase.Multiplier; };
        EventManager.StartSpinEvent += start;
        try
        {
            bool cashPaid = false, stepped = false;
            while (!(cashPaid && stepped))
            {
                // A session that ends before both were seen: free spins again.
                if (Machine.GameStates != GameStatesTypes.FreeSpin)
                {
                    // The cheat wins them once a controller: armed again for each session.
                    API.instance.IsFreeSpinCheatActive = Machine.checkFreeSpin = true;
                    Ready();
                    Tap("SpinButton");
                    Assert.True(PlayUntil(() => Machine.GameStates == GameStatesTypes.FreeSpin, 30));
                    API.instance.IsFreeSpinCheatActive = false;
                }
                Assert.True(PlayUntil(() => Spinning || Machine.GameStates != GameStatesTypes.FreeSpin, 30));
                if (!Spinning) continue;
                Assert.Equal("x" + multiplier, Text("MultiplierLabel"));
                Assert.True(PlayUntil(() => !Spinning && Machine.spinStates != SpinStatesTypes.SpinStopped, 30));
                string[] texts = Machine.animatedTexts.Values.Select(t => t.GetComponent<UILabel>().text).ToArray();
                long cash = texts.Where(t => t.EndsWith(" coins")).Sum(t => long.Parse(t.Split(' ')[0]));
                int spins = texts.Where(t => t.StartsWith("+ ")).Sum(t => int.Parse(t.Substring(2)));
                long won = SlotMachineBase.winnedCoins * SlotMachineBase.Multiplier;
                Assert.Equal(Enumerable.Range(0, 5).Sum(c => Enumerable.Range(0, 3).Count(r => Grid[r, c] == SlotMachineBase.specialSymbolId)), texts.Length);
                Assert.All(Enumerable.Range(0, 3), r => Assert.NotEqual(SlotMachineBase.specialSymbolId, Grid[r, 2]));
                Assert.Equal(session + won + cash, SlotMachineBase.FreeSpinWinnedCoins);
                Assert.Equal(coins + won + cash, EconomyManager.totalCoins);
                Assert.Equal(spinsLeft + spins, SlotMachineBase.CurrentFreeSpins);
                // Each "X +1" raises the multiplier the spin and those after it pay with.
                Assert.Equal(multiplier + texts.Count(t => t == "X +1"), SlotMachineBase.Multiplier);
                cashPaid |= cash > 0;
                stepped |= SlotMachineBase.Multiplier > multiplier;
            }
        }
        finally { EventManager.StartSpinEvent -= start; }
    }

    [Fact]
    public void PiratesSecondSpecialSymbolWithNoFreeColumnLeftIsNotRewarded()
    {
        Open(9);
        Ready();
        Spin();
        Machine.currentMachine.Setup(Machine.mathData, 1);
        for (int run = 0; run < 30; run++)
        {
            // Wins cover reels 1, 2 and 4; reel 3 never takes one, so reel 5 is the only place for the two drawn.
            int[] cells = Enumerable.Range(0, 15).Select(cell => cell / 3 == 2 || cell / 3 == 4 ? 1 : -1).ToArray();
            int multiplier = SlotMachineBase.Multiplier;
            // Draws 0.91 (two special symbols), then 0.17 (the first one's X +1).
            new SpecialSymbolCalculator().Calculate(ref cells, new System.Random(8));
            Assert.Equal(multiplier + 1, SlotMachineBase.Multiplier);
        }
    }
}
