using System;
using System.Linq;
using System.Reflection;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;
using Xunit;

/// <summary>
/// The bonus games, the on-reel bonuses and the double-up gamble, played from the example's scenes by taps.
/// </summary>
public class BonusTests : MachineTest
{
    static GameObject reelCamera;

    /// <summary>Spins with the mini-game switch on (Controller's cheat) until the bonus is won, then waits for the bonus
    /// game's entry button.</summary>
    static void WinBonus(string startButton)
    {
        reelCamera = Find("ReelCamera");
        API.instance.IsMiniGameCheatActive = true;
        while (Machine.GameStates != GameStatesTypes.MiniGame)
        {
            Ready();
            Spin();
        }
        API.instance.IsMiniGameCheatActive = false;
        Assert.True(PlayUntil(() => Find(startButton) != null, 10));
        Assert.False(reelCamera.activeSelf);
    }

    /// <summary>Taps an item when the bonus game takes picks again; false once the game has ended.</summary>
    static void Pick(string item, Func<bool> ended)
    {
        Tap(item);
        PlayerLoop.Run(1);
    }

    /// <summary>Collects the bonus win: the total is credited and the machine screen comes back, where spins go on.</summary>
    static void Collect(string button, long total, double before)
    {
        Tap(button);
        Assert.Equal(before + total, EconomyManager.totalCoins);
        Assert.True(reelCamera.activeSelf);
        Ready();
        Spin();
    }

    static long Number(string label) { return long.Parse(new string(Text(label).Where(char.IsDigit).ToArray())); }

    [Fact]
    public void CleopatraPyramidSetsTheMultiplierThenPharaohsPayUntilCollect()
    {
        Open();
        WinBonus("CleopatraStartButton");
        double before = EconomyManager.totalCoins;
        Tap("CleopatraStartButton");
        Tap("Pyramid2");
        long multiplier = Number("Pyramid2Value");
        Assert.Contains(multiplier, new long[] { 1, 3, 5 });
        Assert.True(PlayUntil(() => Find("Pharaoh1") != null, 5));
        PlayerLoop.Run(1);
        long total = 0;
        for (int pick = 1; Find("CleopatraCollectButton") == null; pick++)
        {
            Tap("Pharaoh" + pick);
            PlayerLoop.Run(0.5f);
            string value = Text("Pharaoh" + pick + "Value");
            if (value == "Collect") break;
            Assert.Equal(0, long.Parse(value) % (multiplier * BetHandler.totalBet));
            total += long.Parse(value);
        }
        Assert.True(PlayUntil(() => Find("CleopatraCollectButton") != null, 10));
        Assert.Equal(total.ToString(), Text("CleopatraExitWinLabel"));
        Collect("CleopatraCollectButton", total, before);
    }

    static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>One gamble round on a button: the wheel spins and stops; gives the suit it stopped on, the parent of the
    /// last segment the arrow met.</summary>
    static string Gamble(DoubleUpWin arrow, string button)
    {
        Tap(button);
        Assert.True(PlayerLoop.RunUntil(() => arrow.ButtonColliders[0].enabled, 20));
        return ((Collider2D)typeof(DoubleUpWin).GetField("WinningCollider", Private).GetValue(arrow)).transform.parent.name;
    }

    /// <summary>
    /// After a won spin the double-up button offers the gamble on the win; the wheel's draw is seeded so that red wins,
    /// then the heart suit, then red misses. The balance follows the stake each round.
    /// </summary>
    [Fact]
    public void DoubleUpPaysColourTwiceSuitFourTimesAndAMissNothing()
    {
        Open();
        do
        {
            Ready();
            Spin();
        }
        while (Find("DoubleUpButton") == null);
        long stake = SlotMachineBase.winnedCoins;
        double before = EconomyManager.totalCoins - stake;
        Tap("DoubleUpButton");
        Assert.Null(Find("DoubleUpButton"));
        Assert.Equal(stake.ToString(), Text("DoubleUpWinLabel"));
        var arrow = Find("Arrow").GetComponent<DoubleUpWin>();
        typeof(DoubleUpWin).GetField("randomNo", Private).SetValue(arrow, new System.Random(13));

        Assert.Equal("Heart", Gamble(arrow, "Red_Button"));
        Assert.Equal(before + 2 * stake, EconomyManager.totalCoins);
        Assert.Equal("Heart", Gamble(arrow, "Heart_Button"));
        Assert.Equal(before + 8 * stake, EconomyManager.totalCoins);
        Assert.Equal((8 * stake).ToString(), Text("DoubleUpWinLabel"));
        Assert.Equal("Spade", Gamble(arrow, "Red_Button"));
        Assert.Equal(before, EconomyManager.totalCoins);
        // A miss closes the gamble, and the next spin goes on.
        Assert.Null(Find("Red_Button"));
        Ready();
        Spin();
        PlayerLoop.Run(2);
        Assert.Equal(EconomyManager.totalCoins.ToString(), Text("CoinsLabel"));
    }
}
