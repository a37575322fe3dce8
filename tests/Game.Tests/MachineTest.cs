using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests that play a machine from the example's scenes as a player does: open it from its lobby tile, tap,
/// run the game, answer the dialogs that come up between spins.
/// </summary>
public abstract class MachineTest : GameTest
{
    protected static ControllerAbstract Machine { get { return GameController.ControllerInstance; } }

    /// <summary>The open machine's handlers sit on static events; they go with the test, as they go when a machine is left for another.</summary>
    public override void Dispose()
    {
        if (Machine != null) typeof(GameController).GetMethod("DeRegisterEvents", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        GameController.ControllerInstance = null;
        base.Dispose();
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

    protected static void Tap(string name) { Program.Tap(Find(name)); }

    /// <summary>The lobby, for a player who has reached the level that unlocks the machine (LevelHandler unlocks it so).</summary>
    protected static void LobbyWith(int machine)
    {
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        PlayerLoop.Frame();
        EconomyManager.UnLockMachine((MachineType)machine);
    }

    /// <summary>The lobby, a tap on the machine's tile, and the seconds the machine takes to load.</summary>
    protected static void Open(int machine = 1)
    {
        LobbyWith(machine);
        Tap("Machine" + machine);
        PlayerLoop.Run(8);
    }

    /// <summary>Buttons a player taps to go on when a celebration or a free-spin dialog comes up between spins.</summary>
    protected static readonly string[] answers =
    {
        "BigWinCollectButton", "MegaWinCollectButton", "UltimateWinCollectButton",
        "FreeSpinContinueButton", "RetriggerContinueButton", "OutroReturnButton",
    };

    /// <summary>Runs the game until the condition holds, answering celebrations and free-spin dialogs.</summary>
    protected static bool PlayUntil(Func<bool> done, float seconds)
    {
        return PlayerLoop.RunUntil(() =>
        {
            foreach (string answer in answers)
            {
                GameObject button = Find(answer);
                if (button == null) continue;
                Program.Tap(button);
                PlayerLoop.RunUntil(() => !button.activeInHierarchy, 5);
            }
            return done();
        }, seconds);
    }

    protected static bool Spinning { get { return Machine.spinningManager.manager.spinning; } }

    /// <summary>Taps spin and waits for the reels to stop.</summary>
    protected static void Spin()
    {
        Tap("SpinButton");
        Assert.True(PlayUntil(() => !Spinning, 10));
    }

    /// <summary>Dismisses the paylines on show and waits until a tap on spin starts the reels at once.</summary>
    protected static void Ready()
    {
        Assert.True(PlayUntil(() =>
        {
            if (Machine.spinStates == SpinStatesTypes.DisplayingPaylines) Tap("SpinButton");
            return Machine.spinStates == SpinStatesTypes.Idle && Machine.GameStates == GameStatesTypes.NormalSpin && !CommandQueue.isRunning;
        }, 120));
    }
}
