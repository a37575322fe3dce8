using System;
using System.Linq;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchM2Tests : MachineTest
{
    readonly ITestOutputHelper output;
    public ScratchM2Tests(ITestOutputHelper o) { output = o; }

    [Theory]
    [InlineData(3)] [InlineData(5)] [InlineData(8)] [InlineData(9)] [InlineData(10)] [InlineData(11)]
    [InlineData(12)] [InlineData(15)] [InlineData(16)] [InlineData(17)] [InlineData(18)]
    public void Explore(int m)
    {
        int errors = 0;
        var log = new System.Collections.Generic.List<string>();
        Application.LogCallback h = (t, s, type) => { if (type == LogType.Exception || type == LogType.Error) { if (errors++ < 3) log.Add(type + ": " + t + "\n" + s + "\nfresh=" + SlotMachineBase.freshSpin + " grid=" + string.Join(",", SlotMachineBase.spinOutcomeSymbols.Cast<int>())); } };
        Application.logMessageReceived += h;
        try { Run(m); } finally { Application.logMessageReceived -= h; foreach (var l in log) output.WriteLine(l); }
        Assert.Equal(0, errors);
    }
    [Fact]
    public void Order()
    {
        Run(3, false);
        PlayerLoop.Reset();
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        Tap("Machine15");
        for (int i = 0; i < 80; i++) { PlayerLoop.Run(0.1f); output.WriteLine(Time.time + " cols=" + SlotMachineBase.columnCount + " scene=" + Application.loadedLevelName + " rc=" + (UnityEngine.Object.FindObjectOfType<ReelCollider>() != null)); if (Application.loadedLevelName == "GamePlay") break; }
    }
    void Run(int m, bool open = true)
    {
        Open(m);
        output.WriteLine("opened " + Machine.GetType().Name + " " + Application.loadedLevelName + " bet=" + BetHandler.totalBet + " lines=" + SlotMachineBase.paylineCount);
        for (int i = 0; i < 8; i++)
        {
            Ready();
            double c = EconomyManager.totalCoins;
            Spin();
            output.WriteLine("spin " + i + " won=" + SlotMachineBase.winnedCoins + " coins " + c + "->" + EconomyManager.totalCoins + " fs=" + SlotMachineBase.freeSpinWinnedCount);
        }
    }
}

public class ScratchM2Rtp : MachineTest
{
    readonly ITestOutputHelper output;
    public ScratchM2Rtp(ITestOutputHelper o) { output = o; }

    [Theory]
    [InlineData(3)] [InlineData(5)] [InlineData(8)] [InlineData(9)] [InlineData(10)] [InlineData(11)]
    [InlineData(12)] [InlineData(15)] [InlineData(16)] [InlineData(17)] [InlineData(18)] [InlineData(1)]
    public void Rtp(int m)
    {
        Open(m);
        int n = int.Parse(Environment.GetEnvironmentVariable("RTP_SPINS") ?? "20000");
        for (int model = 0; model < 2; model++)
        {
            Machine.currentMachine.Setup(Machine.mathData, model);
            Machine.GameStates = model == 0 ? GameStatesTypes.Disabled : GameStatesTypes.FreeSpin;
            double won = 0; int fs = 0, hits = 0; long fsSpins = 0;
            for (int i = 0; i < n; i++)
            {
                SlotMachineBase.freshSpin = true;
                SlotMachineBase.FreeSpinWinnedCoins = 0;
                SlotMachineBase.CurrentFreeSpins = model == 1 ? 5 : 0;
                Machine.currentMachine.Spin(false);
                long w = SlotMachineBase.winnedCoins * (model == 1 ? SlotMachineBase.Multiplier : 1) + SlotMachineBase.FreeSpinWinnedCoins;
                if (SlotMachineBase.freeSpinWinnedCount > 0) { fs++; fsSpins += SlotMachineBase.freeSpinWinnedCount; }
                fsSpins += SlotMachineBase.CurrentFreeSpins;
                int guard = 0;
                while (SlotMachineBase.isCascading && SlotMachineBase.winnedCoins > 0 && guard++ < 50)
                {
                    SlotMachineBase.freshSpin = false;
                    Machine.currentMachine.Spin(false);
                    w += SlotMachineBase.winnedCoins;
                }
                if (w > 0) hits++;
                won += w;
                foreach (var t in Machine.animatedTexts.Values) UnityEngine.Object.Destroy(t.gameObject);
                Machine.animatedTexts.Clear();
                if (i % 500 == 0) PlayerLoop.Frame();
            }
            output.WriteLine("machine " + m + " model " + model + " rtp=" + (won / n / BetHandler.totalBet).ToString("F3") + " hit=" + ((double)hits / n).ToString("F3") + " fsRate=1/" + (fs > 0 ? (n / fs).ToString() : "inf") + " fsPerTrig=" + (fs > 0 ? ((double)fsSpins / fs).ToString("F1") : "-"));
        }
    }
}
public class ScratchM2Reels : MachineTest
{
    readonly ITestOutputHelper output;
    public ScratchM2Reels(ITestOutputHelper o) { output = o; }
    [Fact]
    public void Reels()
    {
        Open(5);
        for (int model = 0; model < 2; model++)
        {
            Machine.currentMachine.Setup(Machine.mathData, model);
            Machine.GameStates = GameStatesTypes.Disabled;
            Machine.currentMachine.Spin(false);
            foreach (var r in SlotMachineBase.reelConfiguration) output.WriteLine(model + ": " + string.Join(" ", r));
            output.WriteLine(string.Join(",", SlotMachineBase.spinOutcomeSymbols.Cast<int>()) + " won=" + SlotMachineBase.winnedCoins + " nsym=" + SlotMachineBase.nSymbols);
        }
    }
}
