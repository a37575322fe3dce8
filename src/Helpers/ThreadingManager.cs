using System;
using System.Threading.Tasks;

namespace Helpers
{
    /// <summary>
    /// Runs work on a pool thread. The caller learns about completion through its own flag, which
    /// it polls from a coroutine.
    /// </summary>
    public static class ThreadingManager
    {
        public static void RunAsync(Action action)
        {
            Task.Run(action);
        }
    }
}
