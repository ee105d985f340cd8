/*
 * Drives the app through its sign-in flow against the shared API server and checks the member's
 * account screens. Each screen test starts the app without the update prompt, opens the login page
 * from the main menu, and then types and taps by the item numbers and labels the harness prints.
 * The timeout test reaches into the resolved session service to move its start time back, then
 * checks that the token is cleared and that a member call is refused. The last test builds a
 * provider and session service outside the app and only checks that signing out twice does not
 * throw.
 */
using System;
using System.Reflection;
using Rank.API.Client.Security;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Pages.AccountPromotion;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Tests.Support;
using Unity;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    /// <summary>
    /// Sign in and the member's account, from the main menu's login button (items 3 and 4 of the login
    /// page are the user name and password; its login button, once offered, is item 5).
    /// </summary>
    [Collection(ApiServerCollection.Name)]
    public class AccountTests
    {
        /// <summary>
        /// Waits for the menu's LOGIN button before tapping it, since the menu may not be drawn
        /// when the harness first returns.
        /// </summary>
        private static AppHarness Start()
        {
            var app = AppHarness.WithoutUpdate();
            app.WaitFor("button LOGIN");
            app.Run("tap LOGIN");
            return app;
        }

        /// <summary>
        /// Returns the screen shown after the login tap, which is the account page on success or
        /// the login page with an alert on failure.
        /// </summary>
        private static string SignIn(AppHarness app, string password)
        {
            app.Run("type 3 " + ApiServerFixture.UserName);
            app.Run("type 4 " + password);
            return app.Run("tap 5");
        }

        [Fact]
        public void SignInShowsMyAccountWithTheMembersDetails()
        {
            using var app = Start();

            // With only the user name typed, the login button must not be offered yet, which is
            // why SignIn types both fields before tapping item 5.
            Assert.DoesNotContain("button LOGIN", app.Run("type 3 " + ApiServerFixture.UserName));
            var screen = SignIn(app, ApiServerFixture.Password);

            Assert.StartsWith("== MyAccountPage ==", screen);
            foreach (var line in new[] { "label Ms Jane Member", "label Telephone: 0113 496 0123", "label Balance: £150.00", "label Play Points: 420" })
                Assert.Contains(line, screen);
        }

        [Fact]
        public void WrongPasswordShowsInvalidCredentialsAndClearsTheFields()
        {
            using var app = Start();

            // The alert's title and message are joined by a newline in the harness's screen text.
            Assert.Contains("[alert] Login failed\nInvalid credentials.", SignIn(app, "wrong"));
            var screen = app.Run("tap OK");

            Assert.StartsWith("== LoginPage ==", screen);
            // The user name entry ends right after its bracketed label, so its text is empty; the
            // login button stays hidden, as it does for empty fields.
            Assert.Contains("entry [Username] \n", screen);
            Assert.DoesNotContain("button LOGIN", screen);
        }

        [Fact]
        public void ChangedPhoneNumberIsSavedAndShownAfterReopening()
        {
            using var app = Start();
            SignIn(app, ApiServerFixture.Password);

            Assert.StartsWith("== EditContactDetailsPage ==", app.Run("tap EDIT CONTACT DETAILS"));
            // Item 4 of the edit page is the telephone field the test overwrites.
            app.Run("type 4 0113 000 0000");
            Assert.Contains("label Telephone: 0113 000 0000", app.Run("tap SAVE"));
            // After going back, item 5 is tapped and the account page must still show the new
            // number, so the saved value outlives leaving the page.
            app.Run("back");
            var screen = app.Run("tap 5");

            Assert.StartsWith("== MyAccountPage ==", screen);
            Assert.Contains("label Telephone: 0113 000 0000", screen);
        }

        [Fact]
        public void ForgottenCredentialsAndCreateAccountOpenTheirWebPages()
        {
            using var app = Start();

            Assert.Contains("web http://127.0.0.1:5080/account/forgotten-credentials", app.Run("tap Forgotten password?"));
            app.Run("back");
            Assert.Contains("web http://127.0.0.1:5080/account/register?step=NewMember", app.Run("tap CREATE ACCOUNT"));
        }

        [Fact]
        public void AccountPromotionOffersLoginAndCreateAccount()
        {
            using var app = Start();
            app.Run("back");
            // The promotion page is opened through the container's navigation manager rather than
            // by taps, so WaitFor holds until its header is drawn.
            GardevexApplication.Current.Container.Resolve<INavigationManager>().Show<AccountPromotionPage>();
            app.WaitFor("== AccountPromotionPage");

            Assert.StartsWith("== LoginPage ==", app.Run("tap LOGIN"));
            app.Run("back");
            Assert.Contains("web http://127.0.0.1:5080/account/register?step=CasinoMember", app.Run("tap CREATE CASINO MEMBER ACCOUNT"));
        }

        [Fact]
        public void SessionTimeoutSignsOutAndMemberCallsAreRefusedAgain()
        {
            using var app = Start();
            SignIn(app, ApiServerFixture.Password);
            var container = GardevexApplication.Current.Container;
            var session = container.Resolve<ISessionService>();

            // Moves the private session start to one second before the timeout, so the session
            // counts as expired on its next check; with a 20-minute timeout it would be 20 minutes
            // and 1 second ago.
            typeof(SessionService).GetField("_start", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(session, DateTime.Now - ApplicationSettings.SessionTimeoutSeconds - TimeSpan.FromSeconds(1));
            app.WaitFor("[alert] Session timeout");

            // Signing out through the timeout clears the federation provider's token.
            Assert.Null(container.Resolve<FederationProviderBase>().Token);
            // Wait wraps the task's failure in an AggregateException, whose text carries the
            // server's 401 reply.
            var refused = Assert.ThrowsAny<AggregateException>(() => container.Resolve<IBusinessService>().GetCustomerDetails().Wait());
            Assert.Contains("(401) Unauthorized", refused.ToString());
        }

        /// <summary>
        /// A bare provider lets a session service be built without starting the app.
        /// </summary>
        private class Provider : FederationProviderBase
        {
            public override event EventHandler LoggedIn;
        }

        [Fact]
        public void LogoutWithoutASignInIsHarmless()
        {
            var provider = new Provider();
            // The session service is constructed around the provider and not kept; the test passes
            // as long as neither Logout call throws on a provider that never signed in.
            new SessionService(provider);

            provider.Logout();
            provider.Logout();
        }
    }
}
