using System;
using System.Linq;
using Game.SlotGame.Server;
using Model.Machine;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchM2b : MachineTest
{
    readonly ITestOutputHelper output;
    public ScratchM2b(ITestOutputHelper o) { output = o; }

    void Log(string s) { output.WriteLine(Time.time.ToString("F2") + " " + s); }
    string State() { return Machine.GameStates + "/" + Machine.spinStates + " cur=" + SlotMachineBase.CurrentFreeSpins + " tot=" + SlotMachineBase.freeSpinCount + " mult=" + SlotMachineBase.Multiplier + " fsw=" + SlotMachineBase.FreeSpinWinnedCoins + " coins=" + EconomyManager.totalCoins + " q=" + CommandQueue.queue.Count + "/" + CommandQueue.isRunning + " btns=" + string.Join(",", UnityEngine.Object.FindObjectsOfType<UIButton>().Where(b => b.gameObject.activeInHierarchy && !b.name.StartsWith("Bet") && !b.name.Contains("Shop") && !b.name.Contains("Lobby") && !b.name.Contains("FreeCoins")).Select(b => b.name)); }

    [Theory]
    [InlineData(8)] [InlineData(11)]
    public void FreeSpins(int m)
    {
        int errors = 0;
        Application.LogCallback h = (t, s, type) => { if (type == LogType.Exception || type == LogType.Error) { if (errors++ < 3) Log(type + ": " + t + "\n" + s); } };
        Application.logMessageReceived += h;
        try
        {
            Open(m);
            API.instance.IsFreeSpinCheatActive = true;
            Ready();
            Log("start " + State());
            Tap("SpinButton");
            string last = "";
            for (int i = 0; i < 400; i++)
            {
                PlayerLoop.Run(0.5f);
                string st = State();
                if (st != last) Log(st + " sticky=" + (SlotMachineBase.stickyWildColumn == null ? "-" : string.Join("", SlotMachineBase.stickyWildColumn.Select(b => b ? "1" : "0"))) + " won=" + SlotMachineBase.winnedCoins);
                last = st;
                foreach (var n in new[] { "FreeSpinContinueButton", "OutroReturnButton", "RetriggerContinueButton", "BigWinCollectButton", "MegaWinCollectButton", "UltimateWinCollectButton" })
                    if (Find(n) != null) { Log("tap " + n + (n == "OutroReturnButton" ? " label=" + Text("WinningAmountLabel") + " n=" + Text("FreeSpinNoLabel") : "")); Tap(n); }
                if (Machine.GameStates == GameStatesTypes.NormalSpin && Machine.spinStates == SpinStatesTypes.Idle && i > 20 && !CommandQueue.isRunning) break;
            }
        }
        finally { Application.logMessageReceived -= h; }
    }
}
