/*
 * Runs work on the Xamarin.Forms main thread and lets callers await it. All three overloads end in
 * the generic Run, which queues the delegate with Device.BeginInvokeOnMainThread. A
 * TaskCompletionSource then passes the delegate's result or exception back to the caller. The
 * returned task is wrapped with WithErrorHandling.
 */
namespace Rank.Gardevex.Application.Core.Services
{
    using System;
    using System.Threading.Tasks;

    using Rank.Gardevex.Application.Core.Exceptions;

    using Xamarin.Forms;

    public class MainThreadRunner : IMainThreadRunner
    {
        
        
        /// <summary>
        /// Because this method is async void, callers cannot await it or catch its exceptions. The
        /// action is only queued to the main thread.
        /// </summary>
        public async void Run(Action action)
        {
            await this.Run(
                () =>
                    {
                        action();

                        return Task.FromResult(true).WithErrorHandling();
                    });
        }

        /// <summary>
        /// Calls the generic overload with a task as the result type, so the returned task
        /// completes after action's task has been awaited on the main thread.
        /// </summary>
        public Task Run(Func<Task> action)
        {
            return
                this.Run<Task<bool>>(
                    async () =>
                        {
                            await action();
                            return Task.FromResult(true).WithErrorHandling();
                        });
        }

        public Task<T> Run<T>(Func<Task<T>> action)
        {
            var tcs = new TaskCompletionSource<T>();
            // The async lambda is passed as an Action. The try/catch is its only way to report a
            // failure, because nothing awaits the lambda itself.
            Device.BeginInvokeOnMainThread(
                async () =>
                    {
                        try
                        {
                            var result = await action();
                            tcs.SetResult(result);
                        }
                        catch (Exception ex)
                        {
                            tcs.SetException(ex);
                        }
                    });

            return tcs.Task.WithErrorHandling();
        }
    }
}
