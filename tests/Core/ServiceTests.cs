/*
 * Tests for app services. They cover subscribe, publish and unsubscribe in PubSub; the flag that
 * navigation messages set on the shared application object; ActionSynchronizer, which rejects
 * actions while one is running and during its pause afterwards; and SessionService timing out an
 * idle signed-in session. The timing tests wait on real delays, so their outcomes depend on the
 * service's time limits staying within the waits used here.
 */
using System;
using System.Threading.Tasks;
using Rank.API.Client.Security;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Xunit;
using PubSub = Rank.Gardevex.Application.Core.Services.PubSub;

namespace Rank.Gardevex.Tests.Core
{
    public class ServiceTests
    {
        private class Tapped : MessageBase
        {
            public int Id { get; set; }
        }

        private class Navigate : NavigationMessage
        {
        }

        [Fact]
        public void PubSubDeliversToSubscribersUntilTheyUnsubscribe()
        {
            // The alias avoids the clash between the PubSub namespace and the PubSub service
            // class.
            var pubSub = new PubSub();
            var subscriber = new object();
            var received = 0;
            pubSub.SubScribe<Tapped>(subscriber, m => received += m.Id);
            // The second subscription by the same subscriber does not add a second delivery:
            // publishing Id 2 adds 2, not 4.
            pubSub.SubScribe<Tapped>(subscriber, m => received += m.Id);

            pubSub.Publish(new Tapped { Id = 2 });
            pubSub.UnSubScribe<Tapped>(subscriber);
            // Nothing is delivered after unsubscribing, so the 5 is never added.
            pubSub.Publish(new Tapped { Id = 5 });

            Assert.Equal(2, received);
        }

        [Fact]
        public void NavigationMessagesMarkNavigationInProgress()
        {
            // NavigationInProgress lives on the shared application object, so it is reset first.
            // That way the assert shows Publish setting it, not an earlier test.
            GardevexApplication.Current.NavigationInProgress = false;

            new PubSub().Publish(new Navigate());

            Assert.True(GardevexApplication.Current.NavigationInProgress);
        }

        [Fact]
        public async Task ActionSynchronizerDropsActionsUntilTheRunningOneAndItsPauseAreOver()
        {
            var synchronizer = new ActionSynchronizer();
            var release = new TaskCompletionSource<bool>();

            // The first action waits on release and then has a 100 ms pause.
            var first = synchronizer.Sync(() => release.Task, 100);
            // A Sync made while the first action runs returns false without running its action.
            Assert.False(await synchronizer.Sync(() => Task.CompletedTask));
            release.SetResult(true);

            Assert.True(await first);
            // This Sync is accepted straight after awaiting first, which shows the awaited result
            // already includes the 100 ms pause.
            Assert.True(await synchronizer.Sync(() => Task.CompletedTask));

            // A failing action frees the synchronizer after its pause as well.
            await Assert.ThrowsAsync<InvalidOperationException>(() => synchronizer.Sync(() => Task.FromException(new InvalidOperationException()), 0));
            // The Action overload throws synchronously, while the Func<Task> overload above fails
            // through its task.
            Assert.Throws<InvalidOperationException>(() => synchronizer.Sync((Action)(() => throw new InvalidOperationException()), 0));
            // Waiting 100 ms outlasts both zero-length pauses, so the synchronizer is free again.
            await Task.Delay(100);
            Assert.True(await synchronizer.Sync(() => Task.CompletedTask));
        }

        private class Provider : FederationProviderBase
        {
            /// <summary>
            /// The override lets the test raise LoggedIn itself through SignIn.
            /// </summary>
            public override event EventHandler LoggedIn;

            public void SignIn() => LoggedIn?.Invoke(this, EventArgs.Empty);
        }

        [Fact]
        public async Task SessionTimesOutAndLogsOutWithoutActivity()
        {
            var provider = new Provider();
            var loggedOut = false;
            provider.LoggedOut += (s, e) => loggedOut = true;
            var session = new SessionService(provider);
            var timedOut = new TaskCompletionSource<bool>();
            session.SessionTimeout += (s, e) => timedOut.TrySetResult(true);

            provider.SignIn();

            // WhenAny bounds the wait at 3 s. Assert.Same checks that the timeout fired before the
            // delay ended.
            Assert.Same(timedOut.Task, await Task.WhenAny(timedOut.Task, Task.Delay(3000)));
            // A timeout also logs out through the provider.
            Assert.True(loggedOut);
        }

        [Fact]
        public async Task RecentActivityKeepsTheSession()
        {
            var provider = new Provider();
            var session = new SessionService(provider);
            var timedOut = false;
            session.SessionTimeout += (s, e) => timedOut = true;

            // Activity is reported before sign-in, and the 1.5 s wait ends before any timeout.
            // Logout then ends the session before the test ends.
            session.NotifyActivity();
            provider.SignIn();
            await Task.Delay(1500);
            provider.Logout();

            Assert.False(timedOut);
        }
    }
}
