using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Loader;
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
    /// <summary>A player who has played before (no tutorial) with ten million coins.</summary>
    static void Player()
    {
        PlayerPrefs.SetString("Data_totalCoins", "10000000");
        PlayerPrefs.SetString("Data_totalXp", "1");
    }

    /// <summary>The buttons a player taps to go on: celebrations, free-spin dialogs and the collectibles' reward.</summary>
    static readonly string[] collect = answers.Append("CelebrationCollectButton").ToArray();

    /// <summary>Runs the game, answering the dialogs between spins (each tapped once), until the condition holds.</summary>
    static void WaitUntil(Func<bool> done, float seconds)
    {
        Assert.True(PlayerLoop.RunUntil(() =>
        {
            foreach (string answer in collect)
            {
                GameObject button = Find(answer);
                if (done() || button == null) continue;
                Tap(answer);
                PlayerLoop.RunUntil(() => !button.activeInHierarchy, 5);
            }
            return done();
        }, seconds));
    }

    /// <summary>Runs the game, collecting the win celebrations, until the button is up.</summary>
    static void WaitFor(string button, float seconds = 30)
    {
        WaitUntil(() => Find(button) != null, seconds);
    }

    static void Answer(string button, float seconds = 30)
    {
        WaitFor(button, seconds);
        Tap(button);
    }

    /// <summary>Each spin's win and the multiplier it is paid with, as the spin's maths completes.</summary>
    readonly List<(long won, int multiplier)> wins = new List<(long, int)>();

    /// <summary>The new player's scripted-win counts and flags live for the whole run: they are put back after each test.</summary>
    readonly (int, int, int, bool, int, bool, bool, int, bool) scripted = (PlayerLocalData.FirstUltimate, PlayerLocalData.SecondUltimate,
        PlayerLocalData.ThirdUltimate, PlayerLocalData.UltimateShown, PlayerLocalData.PirateBonusSpin, PlayerLocalData.PirateBonusShown,
        PlayerLocalData.IsBankrupt, PlayerLocalData.FirstMachineUltimateSpin, PlayerLocalData.FirstMachineUltimateShown);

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
        (PlayerLocalData.FirstUltimate, PlayerLocalData.SecondUltimate, PlayerLocalData.ThirdUltimate, PlayerLocalData.UltimateShown,
            PlayerLocalData.PirateBonusSpin, PlayerLocalData.PirateBonusShown, PlayerLocalData.IsBankrupt, PlayerLocalData.FirstMachineUltimateSpin,
            PlayerLocalData.FirstMachineUltimateShown) = scripted;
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
        WaitUntil(() => Find("FreeSpinEntryTitle") != null, 30);
        // No mode to choose on these machines: the spins won, and on.
        WaitFor("FreeSpinContinueButton");
        Assert.Equal("10", Text("FreeSpinCountLabel"));
        Tap("FreeSpinContinueButton");
        Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates);
    }

    [Fact]
    public void FreeSpinsPayWithTheirMultiplierRetriggerAndEndWithTheTotalCredited()
    {
        Player();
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
        Assert.Equal(SlotMachineBase.freeSpinCount, wins.Count);
        Assert.All(wins, w => Assert.InRange(w.multiplier, (int)multipliers.First(), (int)multipliers.Last()));
        long total = wins.Sum(w => w.won * w.multiplier);
        Assert.Equal(total, SlotMachineBase.FreeSpinWinnedCoins);
        Assert.Equal(total.ToString(), Text("WinningAmountLabel"));
        Assert.Equal(SlotMachineBase.freeSpinCount.ToString(), Text("FreeSpinNoLabel"));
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
        Player();
        Open(11);
        Tap("BetMinusButton");
        long bet = BetHandler.betPerLine;
        WinFreeSpins();
        // Three spins played (their scatters may have won more).
        Assert.True(PlayUntil(() => SlotMachineBase.freeSpinCount - SlotMachineBase.CurrentFreeSpins == 3 && Machine.spinStates == SpinStatesTypes.Idle, 60));
        AssertMiddleReelWild();
        long won = SlotMachineBase.FreeSpinWinnedCoins;
        double coins = EconomyManager.totalCoins;

        // The game is closed and started again: the machine opens straight into the rest of its free spins.
        PlayerLoop.Reset();
        wins.Clear();
        Open(11);
        Assert.Equal(GameStatesTypes.FreeSpin, Machine.GameStates);
        // At the bet they were won at.
        Assert.Equal(bet, BetHandler.betPerLine);
        Assert.Equal(bet.ToString(), Text("BetLabel"));
        WaitFor("OutroReturnButton", 300);
        // The seven left of ten (more if the machine's scatters won more).
        Assert.Equal(SlotMachineBase.freeSpinCount - 3, wins.Count);
        AssertMiddleReelWild();
        Assert.Equal((won + wins.Sum(w => w.won)).ToString(), Text("WinningAmountLabel"));
        Assert.Equal(SlotMachineBase.freeSpinCount.ToString(), Text("FreeSpinNoLabel"));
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
        Player();
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        PlayerLoop.Frame();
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
            Assert.Equal((2 - spin).ToString(), Text("FreeSpinLabel"));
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
        Player();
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
                WaitUntil(() => Machine.spinStates == SpinStatesTypes.Idle && !CommandQueue.isRunning, 120);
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
    public void GemsFreeSpinsKeepReelsTwoAndFourWildThroughTheirDropsAndClearThemAtTheEnd()
    {
        // An unfinished Gems free-spin session, three spins left, resumed as the machine opens.
        Player();
        PlayerPrefs.SetString("Data_currentFreeSpins", "3");
        PlayerPrefs.SetString("Data_totalFreeSpins", "8");
        PlayerPrefs.SetString("Data_freeSpinMathModel", "1");
        PlayerPrefs.SetString("Data_freeSpinMultiplier", "1");
        PlayerPrefs.SetString("Data_machine", "Gems");
        var grids = new List<int[,]>();
        EventManager.SpinMathProcessEvent += Grid;
        void Grid() { grids.Add((int[,])SlotMachineBase.spinOutcomeSymbols.Clone()); }
        try
        {
            Open(17);
            // Wild overlays cover reels 2 and 4 between the spins, and are gone when the session ends.
            WaitUntil(() => Find("Reel/ExpandingWildAdditions/ColumnWild2") != null && Find("Reel/ExpandingWildAdditions/ColumnWild4") != null, 300);
            WaitFor("OutroReturnButton", 600);
            Assert.Null(Find("Reel/ExpandingWildAdditions/ColumnWild2"));
            Assert.Null(Find("Reel/ExpandingWildAdditions/ColumnWild4"));
        }
        finally { EventManager.SpinMathProcessEvent -= Grid; }
        Assert.True(grids.Count >= 3);
        foreach (int[,] grid in grids)
            foreach (int column in new[] { 1, 3 })
                Assert.All(Enumerable.Range(0, 3), row => Assert.Equal(0, grid[row, column] % SlotMachineBase.removedSymbolsId));
        Assert.Equal(wins.Sum(w => w.won).ToString(), Text("WinningAmountLabel"));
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

    /// <summary>Spins and lets the queued dialogs come up.</summary>
    static void SpinAndSettle()
    {
        Ready();
        Spin();
        PlayerLoop.Run(3);
    }

    [Fact]
    public void TheHouseGiftComesOncePastLevelThreeAndLowCoinsAreWarnedOfOnce()
    {
        // The warning's flag lives for the run (a purchase clears it); this player has not been warned.
        PlayerLocalData.IsBankrupt = false;
        PlayerPrefs.SetString("Data_level", "4");
        Player();
        Open(9);
        SpinAndSettle();
        WaitFor("HouseGiftCollectButton");
        Assert.Equal("500000", Text("GiftAmountLabel"));
        double coins = EconomyManager.totalCoins;
        Tap("HouseGiftCollectButton");
        Assert.Equal(coins + 500000, EconomyManager.totalCoins);
        SpinAndSettle();
        Assert.Null(Find("HouseGiftCollectButton"));

        // Started again with three bets left: the spin that leaves less than ten bets warns, later ones don't.
        long bet = BetHandler.totalBet;
        PlayerLoop.Reset();
        PlayerPrefs.SetString("Data_totalCoins", (3 * bet).ToString());
        Open(9);
        do SpinAndSettle(); while (EconomyManager.totalCoins >= 10 * bet && Find("OutOfCoinsCloseButton") == null);
        Assert.Null(Find("HouseGiftCollectButton"));
        WaitFor("OutOfCoinsCloseButton");
        Assert.Equal("ALMOST OUT OF COINS!", Text("MessageLabel"));
        Tap("OutOfCoinsCloseButton");
        PlayerLoop.Run(1);
        SpinAndSettle();
        Assert.Null(Find("OutOfCoinsCloseButton"));
    }

    [Fact]
    public void SoundAndMusicFollowTheirMuteSettings()
    {
        Player();
        Open(12);
        Tap("MusicButton");
        Spin();
        Audiomanager audio = Audiomanager.Audio;
        Assert.NotNull(audio._musicAudioSource.clip);
        Assert.True(audio._musicAudioSource.mute);
        Assert.False(audio._sfxAudioSource.mute || audio._sfxLoudVolAudioSource.mute);
        Tap("SoundButton");
        Assert.True(audio._sfxAudioSource.mute && audio._sfxLoudVolAudioSource.mute);
        Assert.Equal("False", PlayerPrefs.GetString("10"));
        Assert.Equal("False", PlayerPrefs.GetString("7"));

        // Started again, the game keeps them; turned on, they play again.
        PlayerLoop.Reset();
        Open(12);
        audio = Audiomanager.Audio;
        Assert.True(audio._musicAudioSource.mute && audio._sfxAudioSource.mute && audio._sfxLoudVolAudioSource.mute);
        Tap("MusicButton");
        Tap("SoundButton");
        Assert.False(audio._musicAudioSource.mute || audio._sfxAudioSource.mute || audio._sfxLoudVolAudioSource.mute);
    }

    [Fact]
    public void NewPlayersScriptedWinsComeAtTheirSpinCounts()
    {
        // The spin counts a new player's scripted wins come at are drawn once, at the first start; this player's.
        PlayerLocalData.FirstMachineUltimateSpin = 0;
        PlayerLocalData.FirstMachineUltimateShown = false;
        PlayerLocalData.FirstUltimate = 2;
        PlayerLocalData.SecondUltimate = 80;
        PlayerLocalData.ThirdUltimate = 230;
        PlayerLocalData.UltimateShown = false;
        PlayerLocalData.PirateBonusSpin = 3;
        PlayerLocalData.PirateBonusShown = false;
        Player();

        // The first spin on the first machine: its ultimate layout.
        Open();
        Tap("SpinButton");
        WaitFor("UltimateWinCollectButton");
        Assert.True(PlayerLocalData.FirstMachineUltimateShown);
        Tap("UltimateWinCollectButton");
        PlayerLoop.Reset();
        Open(9);
        Spin();

        // The player's third spin, the first ultimate's: Pirate's ultimate layout, its middle reel all wild.
        Ready();
        Tap("SpinButton");
        WaitFor("UltimateWinCollectButton");
        Assert.Equal(WinCelebration.UltimateWin, SlotMachineBase.winCelebration);
        Assert.All(Enumerable.Range(0, 3), row => Assert.Equal(0, SlotMachineBase.spinOutcomeSymbols[row, 2]));
        Tap("UltimateWinCollectButton");
        Ready();
        Spin();

        // The machine's fourth spin: scatters on reels 1, 3 and 5 win its free spins, once.
        Ready();
        Tap("SpinButton");
        WaitUntil(() => Find("FreeSpinEntryTitle") != null, 30);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 0, 2, 4 }.Select(column => Enumerable.Range(0, 3).Count(row => SlotMachineBase.spinOutcomeSymbols[row, column] == SlotMachineBase.scatterId)));
        Assert.Equal(10, SlotMachineBase.CurrentFreeSpins);
        Assert.True(PlayerLocalData.PirateBonusShown);
        Assert.Equal("True", PlayerPrefs.GetString("55"));
        // The next start (the game's code loaded anew) reads the flag back: those free spins don't come again.
        AssemblyLoadContext next = new AssemblyLoadContext("next start", true);
        Type data = next.LoadFromAssemblyPath(typeof(PlayerLocalData).Assembly.Location).GetType(typeof(PlayerLocalData).FullName);
        Assert.True((bool)data.GetProperty("PirateBonusShown").GetValue(null));
        next.Unload();
    }

    /// <summary>
    /// Taps spin and follows the win's celebration: its dialog, its collectible on the side bar and, the tenth of
    /// its kind, the reward saved for it paid by the reward dialog. Gives the kind of win.
    /// </summary>
    static WinCelebration SpinAndCelebrate(long[] savedRewards)
    {
        WaitUntil(() =>
        {
            if (Machine.spinStates == SpinStatesTypes.DisplayingPaylines) Tap("SpinButton");
            return Machine.spinStates == SpinStatesTypes.Idle && Machine.GameStates == GameStatesTypes.NormalSpin && !CommandQueue.isRunning;
        }, 300);
        Tap("SpinButton");
        Assert.True(PlayerLoop.RunUntil(() => !Spinning, 10));
        WinCelebration kind = SlotMachineBase.winCelebration;
        int k = (int)kind;
        if (kind >= WinCelebration.NormalWin) return kind;
        int count = EconomyManager.celebrationCount[k];
        long reward = savedRewards[k] + (long)(EconomyManager.data.celebrationRewardConstant[k] * BetHandler.totalBet);
        if (kind <= WinCelebration.BigWin)
            Answer(kind.ToString() + "CollectButton");
        else
        {
            FourFiveKindAnim banner = UnityEngine.Object.FindObjectsOfType<FourFiveKindAnim>().Single();
            Assert.True(PlayerLoop.RunUntil(() => banner.gameObject.activeSelf, 5));
            Assert.Same(kind == WinCelebration.FourOfaKind ? banner.FourOfKind : banner.FiveOfKind, Find("KindOfTexture").GetComponent<UITexture>().mainTexture);
        }
        Assert.True(PlayerLoop.RunUntil(() => Find("CountLabel") != null, 10));
        Assert.Equal("[00e6ff]" + count + "[-]/10", Text("CountLabel"));
        if (count == 10)
        {
            WaitFor("CelebrationCollectButton");
            Assert.Equal(reward.ToString(), Text("RewardAmountLabel"));
            double coins = EconomyManager.totalCoins;
            Tap("CelebrationCollectButton");
            Assert.Equal(coins + reward, EconomyManager.totalCoins);
            Assert.Equal(0, EconomyManager.celebrationCount[k]);
            savedRewards[k] = 0;
        }
        else savedRewards[k] = reward;
        return kind;
    }

    [Fact]
    public void WinCelebrationsShowTheirDialogsCountAsCollectiblesAndTheTenthPaysItsReward()
    {
        // Nine of each kind collected, with their rewards saved; Pirate's scripted ultimate on the first spin.
        long[] rewards = { 1000, 2000, 3000, 4000, 5000 };
        PlayerPrefs.SetString("Data_celebrationCount", "9,9,9,9,9,");
        PlayerPrefs.SetString("Data_celebrationReward", string.Join(",", rewards) + ",");
        PlayerLocalData.FirstUltimate = 0;
        PlayerLocalData.SecondUltimate = 80;
        PlayerLocalData.UltimateShown = false;
        // A level-3 player (the scripted wins are for the first levels) with room for a hundred spins in it.
        Player();
        PlayerPrefs.SetString("Data_level", "3");
        PlayerPrefs.SetString("Data_totalXp", "1000000");
        Open(9);
        // Free spins the reels win on the way celebrate too: their wins add to the saved rewards, a tenth is collected.
        _EventHandler freeSpin = () =>
        {
            int k = (int)SlotMachineBase.winCelebration;
            if (Machine.GameStates == GameStatesTypes.FreeSpin && k < (int)WinCelebration.NormalWin)
                rewards[k] = EconomyManager.celebrationCount[k] == 10 ? 0 : rewards[k] + (long)(EconomyManager.data.celebrationRewardConstant[k] * BetHandler.totalBet);
        };
        EventManager.SpinMathProcessEvent += freeSpin;
        try
        {
            var seen = new HashSet<WinCelebration> { SpinAndCelebrate(rewards) };
            Assert.Contains(WinCelebration.UltimateWin, seen);
            Assert.Equal("0,9,9,9,9,", PlayerPrefs.GetString("Data_celebrationCount"));
            Tap("CollectiblesButton");
            Assert.Equal("[00e6ff]0[-]/10", Text("UltimateWinCount"));
            Tap("CollectiblesCloseButton");

            // Pirate's many long lines bring four and five of a kind (five about one spin in twelve).
            for (int spin = 0; spin < 150 && !(seen.Contains(WinCelebration.FourOfaKind) && seen.Contains(WinCelebration.FiveOfaKind)); spin++)
                seen.Add(SpinAndCelebrate(rewards));
            Assert.Contains(WinCelebration.FourOfaKind, seen);
            Assert.Contains(WinCelebration.FiveOfaKind, seen);
        }
        finally { EventManager.SpinMathProcessEvent -= freeSpin; }
    }
}
