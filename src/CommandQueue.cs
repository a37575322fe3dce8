using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ordered flow steps (spins, dialogs, celebrations, bonus games). Each step gets a done-callback;
/// the next step starts only after that callback has been called. Higher priority runs first and
/// steps of equal priority run in the order they were added.
/// </summary>
public static class CommandQueue
{
    /// <summary>
    /// Named priorities. SHOW_FOOTER is the free-spin choice that follows a bonus, the same place
    /// ControllerAbstract gives that dialog.
    /// </summary>
    public enum CommandQueueActions
    {
        SHOW_FOOTER = 57,
    }

    public class Command
    {
        public Action<Action> action;
        public float delay;
        public int priority;
    }

    public static List<Command> queue = new List<Command>();
    public static bool isRunning;
    // The runner that owns the queue. ResetStatics can drop a run while its step is still open, and
    // a new run may start; the old one then stops at its next check.
    private static object runner;

    /// <summary>
    /// delay is waited before the step runs. flag: every caller passes false and nothing in the
    /// game gives true a meaning, so it changes neither the order nor the waiting.
    /// </summary>
    public static void AddAction(Action<Action> action, float delay = 0f, int priority = 0, bool flag = false)
    {
        int index = queue.Count;
        while (index > 0 && queue[index - 1].priority < priority)
        {
            index--;
        }
        queue.Insert(index, new Command { action = action, delay = delay, priority = priority });
    }

    /// <summary>
    /// Runs the queued steps one after another until the queue is empty. A call while a run is going
    /// on returns at once; the running one picks up the steps added meanwhile.
    /// </summary>
    public static IEnumerator StartExecution()
    {
        if (isRunning)
        {
            yield break;
        }
        isRunning = true;
        object self = new object();
        runner = self;

        while (queue.Count > 0)
        {
            Command command = queue[0];
            queue.RemoveAt(0);
            if (command.delay > 0f)
            {
                yield return new WaitForSeconds(command.delay);
                if (!isRunning || runner != self)
                {
                    yield break;
                }
            }

            bool done = false;
            command.action(() => done = true);
            while (!done)
            {
                yield return null;
                if (!isRunning || runner != self)
                {
                    yield break;
                }
            }
        }
        isRunning = false;
    }
}
