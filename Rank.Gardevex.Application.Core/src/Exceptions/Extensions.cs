/*
 * Adds error reporting to tasks: each WithErrorHandling overload attaches a continuation that
 * sends a faulted task's AggregateException to Insights.Report. The returned task completes only
 * after that reporting step has run.
 */
using System;
using System.Threading.Tasks;
using Xamarin;

namespace Rank.Gardevex.Application.Core.Exceptions
{
    public static class Extensions
    {
        public static Task WithErrorHandling(this Task task)
        {
            return task.ContinueWith(HandleError);
        }

        public static Task<T> WithErrorHandling<T>(this Task<T> task)
        {
            return task.ContinueWith(t =>
            {
                HandleError(t);
                // Reading Result on a faulted task rethrows, so after reporting, the returned task
                // faults again instead of yielding a value.
                return t.Result;
            });
        }

        public static void HandleError(Task t)
        {
            if (t.Exception != null)
                HandleError(t.Exception);
        }

        public static void HandleError(this Exception ex)
        {
            Insights.Report(ex);
        }
    }
}
