/*
 * Tests of the What's On screens, each starting the app through AppHarness from the seeded data
 * without an update prompt, setting a location and opening the globe menu. Tests then tap through
 * WhatsOnTabPage, WhatsOnPage and WhatsOnEventPage and compare the printed screen text. Some tests
 * first edit the data file through the change callback. Joining the Api server collection keeps
 * the tests from running at once.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Tests.Support;
using Unity;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    [Collection(ApiServerCollection.Name)]
    public class WhatsOnTests
    {
        /// <summary>
        /// The change callback edits the data before the app starts. Waiting for the main menu
        /// first means the location and the globe tap land on that menu rather than on a screen
        /// still loading.
        /// </summary>
        private static AppHarness WhatsOn(System.Action<JsonObject> change = null)
        {
            var app = AppHarness.WithoutUpdate(change);
            app.WaitFor("== MainMenuPage");
            app.Run("location 53.80 -1.54");
            app.Run("tap globe.png");
            return app;
        }

        [Fact]
        public void WhatsOnListsTheCategoriesThatHaveEvents()
        {
            using var app = WhatsOn();

            var screen = app.Run("tap WHAT'S ON");

            Assert.StartsWith("== WhatsOnTabPage", screen);
            Assert.Contains("button Live Music\n", screen);
            Assert.EndsWith("button Poker", screen);
            // Comedy must not appear, so the tab lists only some categories, not all of them.
            Assert.DoesNotContain("Comedy", screen);
            Assert.DoesNotContain("Currently no events", screen);
        }

        [Fact]
        public void ACategoryListsItsCasinosNearestFirstEachWithItsEvents()
        {
            using var app = WhatsOn();
            app.Run("tap WHAT'S ON");

            var screen = app.Run("tap Live Music");

            Assert.StartsWith("== WhatsOnPage ==\n1 label LIVE MUSIC", screen);
            Assert.DoesNotContain("Glasgow", screen);
            // Leeds at 0.3 mi comes before Bristol at 168 mi, so casinos are ordered by distance
            // from the location set in WhatsOn.
            Assert.EndsWith("3 button Gardevex Leeds\n4 label 0.3 mi\n5 button Gardevex Bristol\n6 label 168 mi", screen);
            // Tapping a casino opens its events beneath it and shifts later numbers, so Gardevex
            // Bristol moves from 5 to 7.
            Assert.Contains("4 label 0.3 mi\n5 button Friday Soul Night\n6 label 4th Dec 2026 to 26th Feb 2027\n7 button Gardevex Bristol", app.Run("tap Gardevex Leeds"));
            Assert.EndsWith("8 label 168 mi\n9 button Jazz on the Harbour\n10 label 5th Dec 2026 to 27th Mar 2027", app.Run("tap Gardevex Bristol"));
        }

        [Fact]
        public void AnEventShowsItsDetailsAndSharesItsFacebookPageThroughThePlatform()
        {
            using var app = WhatsOn();
            app.Run("tap WHAT'S ON");
            app.Run("tap Live Music");
            app.Run("tap Gardevex Leeds");
            var provider = GardevexApplication.Current.Container.Resolve<IPlatformSpecificProvider>();
            var share = provider.ShareOnSocialNetwork;
            SocialNetworkSharingInfo shared = null;
            // Wrapping the platform's share action records the info it receives and still calls
            // the original, so the app behaves as before.
            provider.ShareOnSocialNetwork = info => share(shared = info);

            var screen = app.Run("tap Friday Soul Night");

            Assert.Equal(string.Join("\n", "== WhatsOnEventPage ==", "1 button [icon]", "2 label FRIDAY SOUL NIGHT",
                "3 label Gardevex Leeds", "4 label Friday Soul Night", "5 label When", "6 label 4th Dec 2026 to 26th Feb 2027",
                "7 label Day", "8 label Every Friday", "9 label Starts at", "10 label 9:00pm",
                "11 label A live soul band in the main bar.", "12 button [icon]"), screen);
            // Button 12 is the second icon on the event page; the shared URL is checked after the
            // tap.
            screen = app.Run("tap 12");
            Assert.Equal("https://facebook.example/events/301", shared.Url);
            Assert.EndsWith("[alert] Facebook\nPlease download Facebook app to be able to share!\n1 button Ok", screen);
        }

        [Fact]
        public void WithNoCategoriesTheSegmentSaysSo()
        {
            using var app = WhatsOn(data => data["Events"] = new JsonArray());

            Assert.Contains("label Currently no events,\n", app.Run("tap WHAT'S ON"));
        }

        [Fact]
        public void ACategoryWhoseEventsAreAtNoListedCasinoSaysSo()
        {
            // Moving event 302 to casino number 99 leaves Poker with an event at no listed casino.
            using var app = WhatsOn(data => data["Events"].AsArray().Single(e => (int)e["Id"] == 302)["CasinoNumber"] = 99);
            app.Run("tap WHAT'S ON");

            Assert.EndsWith("== WhatsOnPage ==\n1 label POKER\n2 button [icon]\n3 label Currently no events in this category,\n4 label please try again later.", app.Run("tap Poker"));
        }
    }
}
