/*
 * Lets only one action run at a time: a flag taken atomically admits an action and is released a
 * set delay after it ends. Both overloads share the flag, and Current exposes one shared instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Rank.Gardevex.Application.Core.Services
{
    public class ActionSynchronizer
    {
        private static readonly ActionSynchronizer _actionSynchronizer = new ActionSynchronizer();
        /// <summary>
        /// 0 is free, 1 is taken.
        /// </summary>
        private int _exclusive;

        public ActionSynchronizer()
        {
        }

        public static ActionSynchronizer Current {
            get { return _actionSynchronizer; }
        }

        public bool ActionInProgress
        {
            get { return _exclusive != 0; }
        }

        public void Sync(Action action, int separationDelay = 200)
        {
            // Atomically swaps 0 to 1; when the flag is already taken, the action is silently
            // skipped.
            if (Interlocked.CompareExchange(ref _exclusive, 1, 0) != 0) return;

            try
            {
                action.Invoke();
            }
            finally
            {
                // Release comes separationDelay ms after the action, 200 by default, even when
                // it throws, so quick repeat taps are ignored.
                Task.Delay(separationDelay).ContinueWith(d =>
                {
                    _exclusive = 0;
                });
            }
        }

        public async Task<bool> Sync(Func<Task> action, int separationDelay = 200)
        {
            if (Interlocked.CompareExchange(ref _exclusive, 1, 0) == 0)
            {
                try
                {
                    await action();
                }
                finally
                {
                    // Awaited, so the caller resumes only after the delay; an exception from the
                    // action is rethrown after release.
                    await Task.Delay(separationDelay).ContinueWith(d =>
                    {
                        _exclusive = 0;
                    });
                }

                return true;
            }

            // Busy, so the action was not run.
            return false;
        }
    }
}
