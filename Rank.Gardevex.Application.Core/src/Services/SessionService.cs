using System;
using System.Threading;
using System.Threading.Tasks;
using Rank.API.Client.Security;

namespace Rank.Gardevex.Application.Core.Services
{
    /// <summary>
    ///     Session service implementation.
    /// </summary>
    public class SessionService : ISessionService
    {
        /// <summary>
        ///     Token source to be used for stopping the polling task
        ///     if the user logsout.
        /// </summary>
        private CancellationTokenSource _cts;

        /// <summary>
        ///     Start time
        /// </summary>
        private DateTime _start;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name = "federationProvider"></param>
        public SessionService(FederationProviderBase federationProvider)
        {
            // Hook login status
            federationProvider.LoggedIn += (sender, args) =>
            {
                // A new token source is created on every login, so the loop below stops only on
                // the logout that follows that login.
                var cts = _cts = new CancellationTokenSource();
                Task.Run(async () =>
                {
                    while (true)
                    {
                        if (cts.Token.IsCancellationRequested)
                        {
                            // User has logged out, end the task
                            break;
                        }
                        // Idle time is measured from the last NotifyActivity call, so every UI
                        // interaction must report itself or the member is signed out while still
                        // active.
                        if ((DateTime.Now - _start) > ApplicationSettings.SessionTimeoutSeconds)
                        {
                            // Session timeout, logout and alert user
                            federationProvider.Logout();
                            // The handler is copied to a local so that a subscriber detaching
                            // between the null check and the call cannot cause a null invocation.
                            var handle = SessionTimeout;
                            if (handle != null)
                            {
                                handle(this, new EventArgs());
                            }
                            // The loop ends once the timeout fires, so at most one SessionTimeout
                            // is raised per login.
                            break;
                        }
                        // Polling once a second means a timeout is noticed up to about one second
                        // after it is due.
                        await Task.Delay(1000);
                    }
                }, cts.Token);
            };

            // Hook logout event, stop the polling task when the user logs out.
            federationProvider.LoggedOut += (sender, args) =>
            {
                // Cancelling stops the polling loop at its next check. Clearing the field lets the
                // next login install a fresh source; a logout with no login before has none.
                _cts?.Cancel();
                _cts = null;
            };
        }

        #region ISessionService

        /// <summary>
        ///     Session timeout event (in UX).
        /// </summary>
        public event EventHandler SessionTimeout;

        /// <summary>
        ///     Notification of some user activity detected in UX.
        /// </summary>
        public void NotifyActivity()
        {
            // Each activity resets the idle clock that the polling loop compares against
            // SessionTimeoutSeconds.
            _start = DateTime.Now;
        }

        #endregion
    }
}
