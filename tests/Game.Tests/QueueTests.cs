using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// CommandQueue, the flow of steps (spins, dialogs, celebrations) run one at a time on the player loop.
/// </summary>
public class QueueTests : GameTest
{
    readonly List<string> ran = new List<string>();
    readonly Dictionary<string, Action> done = new Dictionary<string, Action>();

    public QueueTests()
    {
        CommandQueue.queue.Clear();
        CommandQueue.isRunning = false;
    }

    Action<Action> Step(string name)
    {
        return callBack =>
        {
            ran.Add(name);
            done[name] = callBack;
        };
    }

    static void Start()
    {
        CoroutineStarter.RunStaticCoroutine(CommandQueue.StartExecution());
    }

    [Fact]
    public void StepsRunHighestPriorityFirstEachAfterThePreviousIsDoneAndItsDelay()
    {
        CommandQueue.AddAction(Step("last"));
        CommandQueue.AddAction(Step("first"), 0f, 5);
        CommandQueue.AddAction(Step("second"), 0f, 5);
        CommandQueue.AddAction(Step("delayed"), 1f, 1);
        Start();
        PlayerLoop.Run(0.5f);
        Assert.Equal(new[] { "first" }, ran);

        done["first"]();
        PlayerLoop.Run(0.02f);
        Assert.Equal(new[] { "first", "second" }, ran);

        done["second"]();
        PlayerLoop.Run(0.9f);
        Assert.Equal(2, ran.Count);
        PlayerLoop.Run(0.2f);
        Assert.Equal(new[] { "first", "second", "delayed" }, ran);

        done["delayed"]();
        PlayerLoop.Run(0.02f);
        Assert.Equal("last", ran[3]);
        done["last"]();
        PlayerLoop.Run(0.02f);
        Assert.False(CommandQueue.isRunning);
    }

    [Fact]
    public void StartingWhileRunningDoesNotRunStepsTwiceAndStepsAddedMeanwhileRun()
    {
        CommandQueue.AddAction(Step("a"));
        CommandQueue.AddAction(Step("b"));
        Start();
        Start();
        PlayerLoop.Run(0.1f);
        Assert.Equal(new[] { "a" }, ran);

        done["a"]();
        CommandQueue.AddAction(Step("c"));
        PlayerLoop.Run(0.1f);
        Assert.Equal(new[] { "a", "b" }, ran);
        done["b"]();
        PlayerLoop.Run(0.1f);
        Assert.Equal(new[] { "a", "b", "c" }, ran);
        done["c"]();
        PlayerLoop.Run(0.1f);
        Assert.False(CommandQueue.isRunning);

        CommandQueue.AddAction(Step("d"));
        Start();
        Assert.Equal("d", ran[3]);
    }
}
