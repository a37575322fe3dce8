using System;
using System.Diagnostics;
using System.Linq;
using Model.Machine;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchM2c : MachineTest
{
    readonly ITestOutputHelper output;
    public ScratchM2c(ITestOutputHelper o) { output = o; }
    [Fact]
    public void Gems()
    {
        Open(17);
        EventManager.SpinMathProcessEvent += Step;
        void Step() { output.WriteLine(Time.time.ToString("F2") + " math fresh=" + SlotMachineBase.freshSpin + " won=" + SlotMachineBase.winnedCoins); }
        Application.LogCallback h = (t, st, type) => { if (type == LogType.Exception || type == LogType.Error) output.WriteLine(type + ": " + t + "\n" + st); };
        Application.logMessageReceived += h;
        try {
        string last = "";
        for (int spin = 0; spin < 40; spin++)
        {
            Tap("SpinButton");
            output.WriteLine(Time.time.ToString("F2") + " tap");
            for (int i = 0; i < 400; i++)
            {
                PlayerLoop.Run(0.1f);
                string st = Machine.GameStates + "/" + Machine.spinStates + " q=" + CommandQueue.queue.Count + "/" + CommandQueue.isRunning + " spinning=" + Machine.spinningManager.manager.spinning + " coins=" + EconomyManager.totalCoins;
                if (st != last) output.WriteLine(Time.time.ToString("F2") + " " + st);
                last = st;
                foreach (string celebration in answers.Take(3).Concat(new[]{"LevelUpCollectButton","UnlockContinueButton"})) if (Find(celebration) != null) Tap(celebration);
                if (Machine.spinStates == SpinStatesTypes.Idle && !CommandQueue.isRunning) break;
            }
        }
        } finally { EventManager.SpinMathProcessEvent -= Step; Application.logMessageReceived -= h; }
    }
}
