/*
 * Extension helpers for reporting web errors and for watching a task against a time limit.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using Rank.API.Client.Configuration;

namespace Rank.API.Client.Support
{
    public static class Extensions
    {
        public static string GetMessage(this WebException ex)
        {
            // Prefers the server's response body over the exception text, then appends each inner
            // exception's message; an outer A with inners B and C gives A, B, C.
            var message = ex.Response != null
                              ? new StreamReader(ex.Response.GetResponseStream()).ReadToEnd()
                              : ex.Message;

            for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
                message += string.Format(", {0}", inner.Message);

            return message;
        }

        public static Task WithTimeout(this Task task, Action onTimeout, CancellationToken token, TimeSpan? timeout = null)
        {
            // The returned task follows the delay, not the watched task. onTimeout runs only if
            // the delay ends while the task is still incomplete and the token is not cancelled,
            // and the watched task is left running either way.
            return Task.Delay(timeout ?? ApiSettings.Timeout, token).ContinueWith(t =>
            {
                if (token.IsCancellationRequested)
                    return;

                if (!task.IsCompleted)
                    onTimeout();
            }, token);
        }

    }
}
