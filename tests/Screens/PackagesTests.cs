/*
 * Checks the experience packages and social links on a casino's details page. OpenDetails reaches
 * the details page from the finder's list with the device located, and each test then reads or
 * taps what that page offers. Leeds has packages and a Facebook link whose page is shown in a web
 * view; Bristol has Facebook but no packages and no Twitter link.
 */
using System.Linq;
using Rank.Gardevex.Tests.Support;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    [Collection(ApiServerCollection.Name)]
    public class PackagesTests
    {
        [Fact]
        public void LeedsShowsItsPackagesAndAPackagesTextOpens()
        {
            using var app = AppHarness.WithoutUpdate();
            // Opens the Leeds details page, which is the only one of the two checked here that
            // offers packages.
            OpenDetails(app, "Gardevex Leeds");

            var packages = app.Run("tap Experience Packages");
            Assert.StartsWith("== PackageExperiencePage", packages);
            Assert.Contains("label Gardevex Leeds", packages);
            Assert.Contains("button Poker night", packages);

            var opened = app.Run("tap Dinner and chips").Split('\n');
            // Expanding a package adds another button with its name; the last such line on the
            // screen is the one that opens its text.
            var textRow = opened.Where(line => line.EndsWith(" button Dinner and chips")).Last().Split(' ')[0];
            var text = app.Run("tap " + textRow);
            Assert.StartsWith("== SimpleTextPage", text);
            Assert.Contains("label DINNER AND CHIPS", text);
            Assert.Contains("label Two courses and £10 of chips each.", text);
        }

        [Fact]
        public void BristolHasNoPackagesAndNoTwitterLink()
        {
            using var app = AppHarness.WithoutUpdate();
            var details = OpenDetails(app, "Gardevex Bristol");

            Assert.Contains("button Facebook", details);
            Assert.DoesNotContain("Experience Packages", details);
            Assert.DoesNotContain("Twitter", details);
        }

        [Fact]
        public void FacebookLinkOpensTheSocialPageWithTheCasinosPage()
        {
            using var app = AppHarness.WithoutUpdate();
            OpenDetails(app, "Gardevex Leeds");

            // The social page opens in the app, headed by the network's name, instead of leaving
            // for another app.
            var login = app.Run("tap Facebook");
            Assert.StartsWith("== SocialNetworkingPage", login);
            Assert.Contains("label FACEBOOK", login);
            // The hidden probe lands on the casino's page without a redirect: signed in, so the feed shows it.
            Assert.EndsWith(" web https://facebook.example/gardevexleeds", login);

            // Item 1 on the social page leads back to the casino's details.
            Assert.StartsWith("== CasinoDetailsPage", app.Run("tap 1"));
        }

        /// <summary>
        /// Taps the casino in the finder's list, where the phone has a location.
        /// </summary>
        private static string OpenDetails(AppHarness app, string casino)
        {
            // Waits for the main menu before setting the location, so the finder opens with it.
            app.WaitFor("CASINOS");
            app.Run("location 53.80 -1.54");
            app.Run("tap globe.png");
            app.Run("tap List");
            // Waits for the casino's row to load, then takes its leading item number to tap.
            var row = app.WaitFor("row " + casino).Split('\n').First(line => line.Contains(" row " + casino)).Split(' ')[0];
            app.Run("tap " + row);
            // The details page counts as loaded once its View on map button appears.
            return app.WaitFor("button View on map");
        }
    }
}
