// Stand-in for the Unity engine's coroutines: an IEnumerator run a step a frame, waiting on null, WaitForSeconds,
// WaitForEndOfFrame, a nested Coroutine or IEnumerator, and anything asynchronous until it is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal bool done;
        Func<bool> ready;
        bool atEndOfFrame;
        int steppedFrame = -1;

        Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in PlayerLoop.coroutines.Where(c => c.owner == owner && which(c)).ToArray())
            {
                c.done = true;
                PlayerLoop.coroutines.Remove(c);
            }
        }

        /// <summary>Resumes the coroutines whose wait is over: those waiting for the end of the frame, or all others.</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in PlayerLoop.coroutines.ToArray())
            {
                if (c.done || c.atEndOfFrame != endOfFrame || (!endOfFrame && c.steppedFrame == Time.frameCount)) continue;
                if (c.ready != null && !c.ready()) continue;
                c.Step();
            }
        }

        void Step()
        {
            steppedFrame = Time.frameCount;
            ready = null;
            atEndOfFrame = false;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object current = top.Current;
                switch (current)
                {
                    case WaitForSeconds w:
                        float due = Time.time + w.seconds;
                        ready = () => Time.time >= due - 1e-4f;
                        return;
                    case WaitForSecondsRealtime w:
                        float realDue = Time.unscaledTime + w.seconds;
                        ready = () => Time.unscaledTime >= realDue - 1e-4f;
                        return;
                    case WaitForEndOfFrame _:
                        atEndOfFrame = true;
                        return;
                    case Coroutine nested:
                        ready = () => nested.done;
                        return;
                    case AsyncOperation op:
                        ready = () => op.isDone;
                        return;
                    case CustomYieldInstruction custom:
                        ready = () => !custom.keepWaiting;
                        return;
                    case IEnumerator inner:
                        stack.Push(inner);
                        continue;
                    default:
                        return;
                }
            }
        }

        void Finish()
        {
            done = true;
            PlayerLoop.coroutines.Remove(this);
        }
    }
}
