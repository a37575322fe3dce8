using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Game.SlotGame.Server;
using Helpers;
using Model.Machine;
using UnityEngine;
using Xunit;

/// <summary>
/// The bonus games, the on-reel bonuses and the double-up gamble, played from the example's scenes by taps.
/// </summary>
public class BonusTests : MachineTest
{
    /// <summary>Spins with the mini-game switch on (Controller's cheat) until the bonus is won, then waits for the bonus
    /// game's entry button.</summary>
    static void WinBonus(string startButton)
    {
        API.instance.IsMiniGameCheatActive = true;
        for (int spin = 0; Machine.GameStates != GameStatesTypes.MiniGame; spin++)
        {
            Assert.True(spin < 5);
            Ready();
            Spin();
        }
        API.instance.IsMiniGameCheatActive = false;
        Assert.True(PlayUntil(() => Find(startButton) != null, 10));
        Assert.NotEqual("ReelCamera", Camera.main.name);
    }

    /// <summary>Collects the bonus win: the total is credited and the machine screen comes back, where spins go on.</summary>
    static void Collect(string button, long total, double before)
    {
        Tap(button);
        Assert.Equal(before + total, EconomyManager.totalCoins);
        Assert.Equal("ReelCamera", Camera.main.name);
        Ready();
        Spin();
    }

    static long Number(string label) { return long.Parse(new string(Text(label).Where(char.IsDigit).ToArray())); }

    /// <summary>Plays the Cleopatra bonus from its entry dialog to its exit dialog; gives the total shown there.</summary>
    static long PlayCleopatra()
    {
        Tap("CleopatraStartButton");
        Tap("Pyramid2");
        long multiplier = Number("Pyramid2Value");
        Assert.Contains(multiplier, new long[] { 1, 3, 5 });
        Assert.True(PlayUntil(() => Find("Pharaoh1") != null, 5));
        PlayerLoop.Run(1);
        long total = 0;
        for (int pick = 1; ; pick++)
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
        return total;
    }

    /// <summary>Plays the Atlantis bonus from its entry dialog to its exit dialog; gives the total shown there.</summary>
    static long PlayAtlantis()
    {
        Tap("AtlantisStartButton");
        long total = 0;
        for (int pick = 1; ; pick++)
        {
            Tap("OceanItem" + pick);
            string value = Text("OceanItem" + pick + "Value");
            if (value == "Collect") break;
            Assert.Equal(0, long.Parse(value) % BetHandler.totalBet);
            total += long.Parse(value);
        }
        Assert.Equal(total.ToString(), Text("AtlantisWinLabel"));
        Assert.True(PlayUntil(() => Find("AtlantisCollectButton") != null, 10));
        total *= BonusMultiplier();
        Assert.Equal(total.ToString(), Text("AtlantisExitWinLabel"));
        return total;
    }

    /// <summary>Plays and collects the Atlantis bonus the last spin won on its own reels, if it won one.</summary>
    static void PlayAtlantisIfWon()
    {
        if (Machine.GameStates != GameStatesTypes.MiniGame) return;
        Assert.True(PlayUntil(() => Find("AtlantisStartButton") != null, 10));
        double before = EconomyManager.totalCoins;
        long total = PlayAtlantis();
        Tap("AtlantisCollectButton");
        Assert.Equal(before + total, EconomyManager.totalCoins);
    }

    /// <summary>The bonus game's multiplier: a bonus won on the reels with four bonus symbols pays five times, with five ten.</summary>
    static int BonusMultiplier()
    {
        int symbols = PayoutCalculation.currentBonusCount;
        return symbols == 5 ? 10 : symbols == 4 ? 5 : 1;
    }

    /// <summary>Plays the Fairy bonus from its entry dialog to its exit dialog, a rose a pick until the picks run out;
    /// gives the total shown there, the picks made and the picks the roses added.</summary>
    static long PlayFairy(out int picks, out int extra)
    {
        Tap("FairyStartButton");
        long total = 0;
        for (picks = extra = 0; Text("FairyPicksLabel") != "0"; picks++)
        {
            string reward = "Rose" + (picks + 1) + "Reward";
            Tap("Rose" + (picks + 1) + "Flower");
            PlayerLoop.Run(4);
            if (Text(reward).EndsWith(" Picks")) extra += int.Parse(Text(reward).Substring(1, 1));
            else total += long.Parse(Text(reward));
            // An opened rose can't be picked again.
            string left = Text("FairyPicksLabel");
            Tap("Rose" + (picks + 1) + "Flower");
            Assert.Equal(left, Text("FairyPicksLabel"));
        }
        Assert.Equal(total.ToString(), Text("FairyWinLabel"));
        Assert.True(PlayUntil(() => Find("FairyCollectButton") != null, 10));
        total *= BonusMultiplier();
        Assert.Equal(total.ToString(), Text("FairyExitWinLabel"));
        return total;
    }

    /// <summary>
    /// The base model's strips on reels 1 to 3 get a second-bonus symbol in every third place and reels 4 and 5 none, so
    /// every spin shows exactly three: the on-reel bonus.
    /// </summary>
    static void ForceOnReelBonus()
    {
        Network.Data.MathModelServerData.MathData model = Machine.mathData[0];
        int[,] normal = model.normalSymbol.value, special = model.specialSymbol.value;
        for (int reel = 0; reel < 5; reel++)
        {
            for (int row = 0; row < special.GetLength(0); row++) special[row, reel] = reel < 3 && row == 2 ? 10 : 0;
            for (int symbol = 0; reel < 3 && symbol < normal.GetLength(0); symbol++) normal[symbol, reel] = symbol >= 6 ? 4 : 0;
        }
        model.normalSymbol.value = normal;
        model.specialSymbol.value = special;
        Machine.currentMachine.Setup(Machine.mathData, 0);
    }

    /// <summary>Spins until the on-reel bonus shows its picks (a spin the game scripts for new players shows other symbols).</summary>
    static void SpinIntoOnReelBonus(string pick = "Bonus_Fairy")
    {
        for (int spin = 0; spin == 0 || !PlayUntil(() => Find(pick) != null, 15); spin++)
        {
            Assert.True(spin < 5);
            Ready();
            Spin();
        }
    }

    static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Draws the given numbers in turn, for a bonus game's own draws; keeps the top of the last range asked.</summary>
    class Draws : System.Random
    {
        readonly Queue<int> values;
        public int Top;
        public Draws(params int[] values) { this.values = new Queue<int>(values); }
        public override int Next(int minValue, int maxValue) { Top = maxValue; return values.Dequeue(); }
    }

    /// <summary>Runs the load as a device whose culture writes a decimal comma.</summary>
    static void OnDecimalCommaDevice(Action load)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { load(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    /// <summary>Opens the machine, hands its game its bonus table (as MiniGameController hands it) on a decimal-comma
    /// device, wins the bonus and gives the sum of the weights the game read for its first round.</summary>
    static double WeightsRead<T>(int machine, string start, string field = "RoundOneList") where T : MonoBehaviour
    {
        PlayerLoop.Reset();
        Open(machine);
        OnDecimalCommaDevice(() => EventManager.LoadMiniGame(Resources.Load<TextAsset>("Machines/" + machine + "/BonusTable").text));
        WinBonus(start);
        object weights = typeof(T).GetField(field, Private | BindingFlags.Public).GetValue(UnityEngine.Object.FindObjectOfType<T>());
        return weights is Array2DFloat table ? Enumerable.Range(0, table.MaxRows).Sum(row => table[row, 1]) : ((List<KeyValueObject>)weights).Sum(k => k.Probability);
    }

    /// <summary>One gamble round on a button: the wheel spins and stops; gives the suit it stopped on, the parent of the
    /// last segment the arrow met.</summary>
    static string Gamble(DoubleUpWin arrow, string button)
    {
        Tap(button);
        Assert.True(PlayerLoop.RunUntil(() => arrow.ButtonColliders[0].enabled, 20));
        return ((Collider2D)typeof(DoubleUpWin).GetField("WinningCollider", Private).GetValue(arrow)).transform.parent.name;
    }

    [Fact]
    public void CleopatraPyramidSetsTheMultiplierThenPharaohsPayUntilCollect()
    {
        Open();
        WinBonus("CleopatraStartButton");
        double before = EconomyManager.totalCoins;
        Collect("CleopatraCollectButton", PlayCleopatra(), before);
    }

    [Fact]
    public void AtlantisOceanItemsPayValueTimesBetUntilCollect()
    {
        Open(2);
        WinBonus("AtlantisStartButton");
        double before = EconomyManager.totalCoins;
        Collect("AtlantisCollectButton", PlayAtlantis(), before);
    }

    /// <summary>
    /// A round on the machine's table, then one on a table (handed to the game as MiniGameController hands it) whose
    /// target is always 20: the fan values add up, each paying value times bet, and reaching exactly 20 doubles.
    /// </summary>
    [Fact]
    public void GeishaFansPayValueTimesBetAndExactlyTwentyDoubles()
    {
        Open(7);
        foreach (bool twenty in new[] { false, true })
        {
            if (twenty) EventManager.LoadMiniGame("1\n" + string.Concat(Enumerable.Repeat("0\n", 14)) + string.Concat(Enumerable.Repeat("20\n", 15)));
            WinBonus("GeishaStartButton");
            // The last round's closing spin may have won the bonus on its own reels, with more than three bonus symbols.
            int multiplier = BonusMultiplier();
            double before = EconomyManager.totalCoins;
            Tap("GeishaStartButton");
            PlayerLoop.Run(2.5f);
            long sum = 0;
            for (int pick = 0; sum < 20; pick++)
            {
                string fan = "Fan" + (pick % 5 + 1);
                Tap(fan);
                if (Text(fan + "Amount") == "Collect") break;
                sum += long.Parse(Text(fan + "Amount"));
                PlayerLoop.Run(8.5f);
            }
            if (twenty) Assert.Equal(20, sum);
            long total = sum * BetHandler.totalBet * (sum == 20 ? 2 : 1) * multiplier;
            Assert.True(PlayUntil(() => Find("GeishaCollectButton") != null, 10));
            Assert.Equal(total.ToString(), Text("GeishaExitWinLabel"));
            Collect("GeishaCollectButton", total, before);
        }
    }

    /// <summary>
    /// Four picks, and the table (handed to the game as MiniGameController hands it) makes the first pick the +2 picks
    /// row: the roses pay value times bet until the picks run out.
    /// </summary>
    [Fact]
    public void FairyRosesPayUntilThePicksRunOutAndSomeAddPicks()
    {
        Open(4);
        string[] rows = Resources.Load<TextAsset>("Machines/4/BonusTable").text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int row = 0; row < 13; row++) rows[row] = (row == 10 ? "1" : "0") + rows[row].Substring(rows[row].IndexOf('\t'));
        EventManager.LoadMiniGame(string.Join("\n", rows));
        WinBonus("FairyStartButton");
        double before = EconomyManager.totalCoins;
        long total = PlayFairy(out int picks, out int extra);
        Assert.Equal("+2 Picks", Text("Rose1Reward"));
        Assert.Equal(4 + extra, picks);
        Collect("FairyCollectButton", total, before);
    }

    /// <summary>
    /// On a table (handed to the game as MiniGameController hands it) where no level draws a zero, the journey goes
    /// through all four levels; the multipliers add up and pay times the bet.
    /// </summary>
    [Fact]
    public void RichSpiritFourLevelsAddTheirMultipliers()
    {
        Open(14);
        EventManager.LoadMiniGame("0.2\t0.25\t0.34\t0.5\n0.2\t0.25\t0.33\t0.5\n0.2\t0.25\t0.33\t0\n0.2\t0.25\t0\t0\n0.2\t0\t0\t0\n" +
            "1\t2\t6\t10\n2\t4\t9\t15\n3\t6\t12\t0\n4\t8\t0\t0\n5\t0\t0\t0\n");
        WinBonus("RichSpiritStartButton");
        double before = EconomyManager.totalCoins;
        Tap("RichSpiritStartButton");
        long sum = 0;
        for (int level = 1; level <= 4; level++)
        {
            Assert.True(PlayUntil(() => Find("Spirit" + level + "_3") != null, 10));
            PlayerLoop.Run(1);
            Tap("Spirit" + level + "_3");
            PlayerLoop.Run(4);
            long added = Number("RichSpiritWinLabel") - sum;
            Assert.True(added > 0);
            Assert.Equal(added + "x", Text("Spirit" + level + "_3Win"));
            sum += added;
        }
        long total = sum * BetHandler.totalBet;
        Assert.True(PlayUntil(() => Find("RichSpiritCollectButton") != null, 10));
        Assert.Equal(total.ToString(), Text("RichSpiritExitWinLabel"));
        Collect("RichSpiritCollectButton", total, before);
    }

    /// <summary>The round's multiplier is drawn at 0.350, where the table's first row (6, 0.35) ends: it pays 6 times the bet.</summary>
    [Fact]
    public void VampireGravesPayUntilThreeFails()
    {
        Open(6);
        WinBonus("VampireStartButton");
        typeof(MiniGameVampire).GetField("rand", Private).SetValue(UnityEngine.Object.FindObjectOfType<MiniGameVampire>(), new Draws(350));
        double before = EconomyManager.totalCoins;
        Tap("VampireStartButton");
        long total = 0;
        int fails = 0;
        for (int grave = 1; fails < 3; grave++)
        {
            Tap("Grave" + grave);
            string value = Text("Grave" + grave + "Value");
            if (value == "FAIL") fails++;
            else total += long.Parse(value);
            Assert.Equal(fails.ToString(), Text("VampireFailsLabel"));
        }
        Assert.Equal(6 * BetHandler.totalBet, total);
        Assert.True(PlayUntil(() => Find("VampireCollectButton") != null, 10));
        Assert.Equal(total.ToString(), Text("VampireExitWinLabel"));
        Collect("VampireCollectButton", total, before);
    }

    /// <summary>
    /// The bonus games' weighted draws: a whole-percent draw on a bucket's upper bound (7 % on 0.07) falls in that bucket,
    /// and a round drawing without putting back draws from all the odds left (1 to 29 % once 0.71 is won).
    /// </summary>
    [Fact]
    public void BonusDrawsFallInTheirBucketAndReachAllTheOddsLeft()
    {
        var logic = new MiniGameLogic();
        var table = new List<KeyValueObject> { new KeyValueObject(0.07f, 1), new KeyValueObject(0.22f, 2), new KeyValueObject(0.71f, 3) };
        var draws = new Draws(7, 7, 100, 29);
        Assert.Equal(1, logic.CalculateBonus(table, draws));
        Assert.Equal(1, logic.CalculateBonus(new[] { 0.07f, 0.22f, 0.71f, 0f }, new[] { 1, 2, 3, 3, 3 }, draws));
        Assert.Equal(3, logic.CalculatePharaohBonus(table, draws));
        Assert.Equal(2, logic.CalculatePharaohBonus(table, draws));
        Assert.Equal(30, draws.Top);
    }

    /// <summary>
    /// The machines' bonus tables, written with decimal points, read on a device whose culture writes a decimal comma:
    /// each game's first-round weights still add up to 1.
    /// </summary>
    [Fact]
    public void BonusTablesKeepTheirWeightsOnADecimalCommaDevice()
    {
        Assert.Equal(1, WeightsRead<MiniGameCleopatraNgui>(1, "CleopatraStartButton"), 3);
        Assert.Equal(1, WeightsRead<AtlantisRoot>(2, "AtlantisStartButton"), 3);
        Assert.Equal(1, WeightsRead<FairyRoot>(4, "FairyStartButton"), 3);
        Assert.Equal(1, WeightsRead<MiniGameVampire>(6, "VampireStartButton", "probabilities"), 3);
        Assert.Equal(1, WeightsRead<GeishaRoot>(7, "GeishaStartButton"), 3);
        Assert.Equal(1, WeightsRead<MiniGameRichSprite>(14, "RichSpiritStartButton"), 3);
        PlayerLoop.Reset();
        Open(13);
        MiniGameUnicorn unicorn = Find("Reel").GetComponentInChildren<MiniGameUnicorn>(true);
        OnDecimalCommaDevice(() => unicorn.SetProbabilites(Resources.Load<TextAsset>("Machines/13/BonusTable").text));
        Assert.Equal(1, ((float[])typeof(MiniGameUnicorn).GetField("choosingProbability", Private).GetValue(unicorn)).Sum(), 3);
    }

    /// <summary>
    /// A bonus won during free spins: its win goes to the balance and to the free-spin total, and the free spins go on.
    /// </summary>
    [Fact]
    public void ABonusWonInFreeSpinsAddsToTheFreeSpinTotal()
    {
        Open();
        API.instance.IsFreeSpinCheatActive = true;
        Ready();
        Spin();
        Assert.True(PlayUntil(() => Machine.GameStates == GameStatesTypes.FreeSpin, 20));
        API.instance.IsMiniGameCheatActive = true;
        Assert.True(PlayUntil(() => Find("CleopatraStartButton") != null, 30));
        API.instance.IsMiniGameCheatActive = false;
        double before = EconomyManager.totalCoins;
        long freeSpinWin = SlotMachineBase.FreeSpinWinnedCoins;
        long total = PlayCleopatra();
        Tap("CleopatraCollectButton");
        Assert.Equal(before + total, EconomyManager.totalCoins);
        Assert.Equal(freeSpinWin + total, SlotMachineBase.FreeSpinWinnedCoins);
        Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates);
        Assert.True(PlayUntil(() => Spinning, 5));
    }

    /// <summary>
    /// Left while its entry is up and opened again, the bonus game comes back and pays; Atlantis free spins chosen at
    /// x4 come back on their own math model (3) and multiplier.
    /// </summary>
    [Fact]
    public void UnfinishedBonusAndFreeSpinsResumeWhenTheMachineOpensAgain()
    {
        Open(2);
        WinBonus("AtlantisStartButton");
        PlayerLoop.Reset();
        Open(2);
        Assert.True(PlayUntil(() => Find("AtlantisStartButton") != null, 10));
        double before = EconomyManager.totalCoins;
        Collect("AtlantisCollectButton", PlayAtlantis(), before);
        Assert.Equal("False", PlayerPrefs.GetString("Data_bonusGameWinned"));
        // The closing spin may have won the bonus again on its own reels: played first.
        PlayAtlantisIfWon();

        API.instance.IsFreeSpinCheatActive = true;
        Ready();
        Spin();
        // So may this one: before the free spins' choice.
        PlayAtlantisIfWon();
        Assert.True(PlayUntil(() => Find("Choice3") != null, 20));
        Tap("Choice3");
        Assert.True(PlayUntil(() => Spinning, 5));
        Assert.True(PlayUntil(() => !Spinning, 10));
        PlayerLoop.Reset();
        Open(2);
        // Its spins go on at once: one may have won the bonus meanwhile, which goes back to them.
        Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates == GameStatesTypes.MiniGame ? Machine.specialGameEntryState : Machine.GameStates);
        Assert.Equal(4, SlotMachineBase.Multiplier);
        Assert.Same(Machine.mathData[3], SlotMachineBase.currentMathData);
    }

    /// <summary>
    /// The pick-one on the three Fairy symbols, each outcome forced in turn through the model's choosing odds: a cash
    /// multiple of the bet (the cash dialog, then back to play), free spins (with random wilds on every spin), the bonus game.
    /// </summary>
    [Fact]
    public void FairyOnReelPickGivesCashFreeSpinsWithRandomWildsOrTheBonusGame()
    {
        Open(4);
        ForceOnReelBonus();
        var odds = Machine.mathData[0].specialMathData;
        odds.cashRewarded = new[] { 2.5f };
        odds.cashRewardedProbability = new[] { 1f };

        odds.choosingProbabilties = new[] { 0f, 1f, 0f };
        SpinIntoOnReelBonus();
        double before = EconomyManager.totalCoins;
        Tap("Pick2/Bonus_Fairy");
        Assert.True(PlayUntil(() => Find("OnReelCollectButton") != null, 5));
        long cash = (long)(2.5 * BetHandler.totalBet);
        Assert.Equal(cash.ToString(), Text("OnReelWinLabel"));
        Assert.Equal(before + cash, EconomyManager.totalCoins);
        Tap("OnReelCollectButton");
        Ready();

        odds.choosingProbabilties = new[] { 0f, 0f, 1f };
        SpinIntoOnReelBonus();
        Tap("Bonus_Fairy");
        Assert.True(PlayUntil(() => Machine.GameStates == GameStatesTypes.FreeSpin, 15));
        Assert.Equal(8, SlotMachineBase.freeSpinCount);
        // Every free spin draws at least one random wild (an XP star may land on it later); the fairy turns them wild.
        PoolManager pool = Machine.pool;
        int spinsWithWilds = 0;
        for (int spin = 0; spin < 8; spin++)
        {
            Assert.True(PlayUntil(() => Spinning, 15));
            Assert.True(PlayUntil(() => !Spinning, 10));
            int[] wilds = Enumerable.Range(0, 15).Where(cell => SlotMachineBase.spinOutcomeSymbols[cell % 3, cell / 3] >= SlotMachineBase.randomWildId).ToArray();
            if (wilds.Length > 0) spinsWithWilds++;
            Assert.True(PlayUntil(() => Machine.GameStates == GameStatesTypes.MiniGame || wilds.All(cell => pool.symbolScripts[pool.symbolPointer[cell]].randomWildAnimation.activeSelf), 6));
            if (Machine.GameStates != GameStatesTypes.MiniGame) continue;
            // A free spin may win the bonus game on its own reels: it goes to the roses at once (no wilds sprinkled), and the free spins go on after.
            Assert.True(PlayUntil(() => Find("FairyStartButton") != null, 15));
            before = EconomyManager.totalCoins;
            long won = PlayFairy(out _, out _);
            Tap("FairyCollectButton");
            Assert.Equal(before + won, EconomyManager.totalCoins);
            Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates);
        }
        Assert.True(spinsWithWilds > 4);
        Ready();

        odds.choosingProbabilties = new[] { 1f, 0f, 0f };
        SpinIntoOnReelBonus();
        Tap("Bonus_Fairy");
        Assert.True(PlayUntil(() => Find("FairyStartButton") != null, 15));
    }

    /// <summary>
    /// Three second-bonus symbols put a pick on every cell; five picks each add to the multiplier or the free spins (on
    /// the table handed to the game here, all to the multiplier), and the choose-animal dialog then shows both and
    /// starts the free spins with them, their total from 0.
    /// </summary>
    [Fact]
    public void UnicornOnReelPicksAddMultiplierOrFreeSpinsThenTheChooseAnimalDialog()
    {
        Open(13);
        ForceOnReelBonus();
        Find("Reel").GetComponentInChildren<MiniGameUnicorn>(true).SetProbabilites("1\t0\n0.5\t0.3\t0.2\n0.5\t0.3\t0.2");
        // What a free-spin session played earlier left.
        SlotMachineBase.freeSpinCount = 7;
        SlotMachineBase.FreeSpinWinnedCoins = 6500;
        SpinIntoOnReelBonus("Unicorn_Bonus");
        Transform picks = Find("Unicorn_Bonus").transform.parent;
        int multiplier = SlotMachineBase.Multiplier, spins = SlotMachineBase.CurrentFreeSpins;
        Assert.Equal(1, multiplier);
        for (int pick = 0; pick < 5; pick++)
        {
            // The picks all bear the name the game's raycast looks for, so they are tapped by their place.
            Transform unicorn = picks.GetChild(pick * 3);
            Program.Tap(unicorn.gameObject);
            int count = int.Parse(unicorn.GetComponentInChildren<DisplayTextUnicorn>().label.Text);
            Assert.True(count == SlotMachineBase.Multiplier - multiplier ^ count == SlotMachineBase.CurrentFreeSpins - spins);
            multiplier = SlotMachineBase.Multiplier;
            spins = SlotMachineBase.CurrentFreeSpins;
        }
        Assert.True(PlayerLoop.RunUntil(() => Find("FreeSpinContinueButton") != null, 10));
        Assert.Equal(spins.ToString(), Text("FreeSpinCountLabel"));
        Assert.Equal("X " + multiplier, Text("MultiplierObject/MultiplierLabel"));
        Tap("FreeSpinContinueButton");
        Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates);
        Assert.Equal(multiplier, SlotMachineBase.Multiplier);
        Assert.Equal(spins, SlotMachineBase.freeSpinCount);
        // No spins were picked: the session ends at once, with nothing won in it.
        Assert.True(PlayerLoop.RunUntil(() => Find("OutroReturnButton") != null, 10));
        Assert.Equal("0", Text("WinningAmountLabel"));
        Assert.Equal("0", Text("FreeSpinNoLabel"));
    }

    /// <summary>
    /// After a won spin the double-up button offers the gamble on the win; the wheel's draw is seeded so that red wins,
    /// then the heart suit, then red misses. The balance follows the stake each round.
    /// </summary>
    [Fact]
    public void DoubleUpPaysColourTwiceSuitFourTimesAndAMissNothing()
    {
        Open();
        for (int spin = 0; Find("DoubleUpButton") == null; spin++)
        {
            Assert.True(spin < 30);
            Ready();
            Spin();
        }
        long stake = SlotMachineBase.winnedCoins;
        double before = EconomyManager.totalCoins - stake;
        Tap("DoubleUpButton");
        Assert.Null(Find("DoubleUpButton"));
        Assert.Equal(stake.ToString(), Text("DoubleUpWinLabel"));
        var arrow = Find("Arrow").GetComponent<DoubleUpWin>();
        typeof(DoubleUpWin).GetField("random", Private).SetValue(arrow, new System.Random(13));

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

    [Fact]
    public void ABonusLandingOnAMachineWithNoBonusGameEndsWithNothingWonAndPlayGoesOn()
    {
        Open(5);
        API.instance.IsMiniGameCheatActive = true;
        for (int spin = 0; EconomyManager.saveData.bonusGameWinned == false && Machine.GameStates != GameStatesTypes.MiniGame; spin++)
        {
            Assert.True(spin < 5);
            Ready();
            Spin();
        }
        API.instance.IsMiniGameCheatActive = false;
        Ready();
        Assert.False(EconomyManager.saveData.bonusGameWinned);
        Assert.Equal("ReelCamera", Camera.main.name);
        Spin();
    }
}
