/*
 * Checks what the app does at launch when the API server offers an update: the main menu sections,
 * the update alert on launch and again on resume, and that a critical update has no Later button.
 * It also checks that a signed-in session times out. Signing in goes through the resolved
 * federation provider, and the timeout is brought forward by moving the session service's private
 * start time back, the same way the account tests do.
 */
using System;
using System.Reflection;
using System.Threading;
using Rank.API.Client.Security;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Tests.Support;
using Unity;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    [Collection(ApiServerCollection.Name)]
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMenuAndAsksForTheUpdateOnLaunchAndOnResume()
        {
            // The harness is built without WithoutUpdate, so the update alert appears.
            using var app = new AppHarness();

            var screen = app.WaitFor("[alert] Update Required");

            Assert.StartsWith("== MainMenuPage ==", screen);
            foreach (var section in new[] { "CASINOS", "POKER SCHEDULE", "HELP", "PLAY POINTS", "LEGAL" })
                Assert.Contains("label " + section + "\n", screen + "\n");
            Assert.DoesNotContain("label PLAY\n", screen);
            Assert.DoesNotContain("OTHER APPS", screen);
            Assert.Contains("button LOGIN", screen);
            Assert.Contains("image pushNotification.png", screen);
            Assert.EndsWith("A new version of the app is ready, with the Winter Series schedule.\n1 button Update\n2 button Later", screen);

            Assert.DoesNotContain("Update Required", app.Run("tap Later"));
            app.Run("pause");
            Assert.Contains("[alert] Update Required", app.Run("resume"));
        }

        [Fact]
        public void CriticalUpdateCannotBePutOff()
        {
            // Marks the Android update as critical in the server data before the app starts.
            using var app = new AppHarness(AppHarness.DataWith(data => data["Update"]["Android"]["IsCritical"] = true));

            // A critical update offers only the Update button.
            Assert.EndsWith("\n1 button Update", app.WaitFor("[alert] Update Required"));
        }

        [Fact]
        public void SignedInSessionTimesOutAfterTwentyIdleMinutes()
        {
            using var app = new AppHarness();
            app.WaitFor("[alert] Update Required");
            app.Run("tap Later");
            var container = GardevexApplication.Current.Container;
            var session = container.Resolve<ISessionService>();
            // Records activity before signing in, so the idle time is counted from this point.
            session.NotifyActivity();
            container.Resolve<IActiveFederationProvider>().Login(ApiServerFixture.UserName, ApiServerFixture.Password);

            Thread.Sleep(1500);
            // After a short wait the session is still open, so it is not ended as soon as it
            // starts.
            Assert.DoesNotContain("Session timeout", app.Phone.WaitForIdle());

            // Moves the session start to one second before the timeout, so the next check ends the
            // session.
            typeof(SessionService).GetField("_start", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(session, DateTime.Now - ApplicationSettings.SessionTimeoutSeconds - TimeSpan.FromSeconds(1));
            Assert.Contains("[alert] Session timeout\nDue to inactivity your session has been timed out. Please log in again.", app.WaitFor("Session timeout"));
            Assert.Null(container.Resolve<FederationProviderBase>().Token);
        }
    }
}
