/*
 * End-to-end tests of the poker screens. Each test starts the real app through AppHarness against
 * a local API server whose data can be changed per test, then drives it with device commands and
 * asserts on the printed screen. The flow goes from the main menu through the poker hub, the
 * casino list sorted by location, a casino's schedule tabs, and tournament, flight and cash game
 * pages. The tests join the "Api server" collection so that only one app runs at a time. Numbers
 * in "tap N" commands are the row numbers the screen prints.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Rank.Gardevex.Application.Android.Renderers;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Tests.Support;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using NavigationManager = Rank.Gardevex.Application.Core.Services.NavigationManager;

namespace Rank.Gardevex.Tests.Screens
{
    [Collection(ApiServerCollection.Name)]
    public class PokerTests
    {
        private static AppHarness Start(System.Action<JsonObject> change = null)
        {
            // The data offers no update, so no prompt covers the main menu that WaitFor expects.
            var app = AppHarness.WithoutUpdate(change);
            app.WaitFor("POKER SCHEDULE");
            return app;
        }

        // From the start to the poker casinos near Leeds, then into Leeds' schedule.
        private static string Schedule(AppHarness app)
        {
            // Placing the device near Leeds puts the Leeds casino in the list.
            app.Run("location 53.8 -1.55");
            app.Run("tap POKER SCHEDULE");
            app.Run("tap POKER CASINOS");
            app.WaitFor("Gardevex Leeds");
            // Row 4 is the Leeds casino on the list awaited above.
            app.Run("tap 4");
            return app.WaitFor("FRIDAY FREEZEOUT");
        }

        /// <summary>
        /// Walks the logical tree depth first. Each element is prepended as a SegmentedControl, or
        /// as null if it is not one, and the nulls are then filtered out.
        /// </summary>
        private static IEnumerable<SegmentedControl> SegmentedControls(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(SegmentedControls).Prepend(element as SegmentedControl).Where(c => c != null);

        [Fact]
        public void PokerScheduleLeadsThroughTheHubToThePokerCasinos()
        {
            using var app = Start();
            app.Run("location 53.8 -1.55");

            var hub = app.Run("tap POKER SCHEDULE");
            Assert.StartsWith("== PokerAppsPage ==", hub);
            Assert.Contains("button LIVE POKER", hub);

            app.Run("tap POKER CASINOS");
            var casinos = app.WaitFor("Gardevex Leeds");
            Assert.StartsWith("== MapTabPage ==\n1 label POKER", casinos);
            Assert.DoesNotContain("Glasgow", casinos);
            // The indicator must be off once the casino list has loaded.
            Assert.False(NavigationManager.CurrentPage.ViewModel.ActivityIndicatorVisible);
        }

        [Fact]
        public void PokerCasinosComeNearestFirstAndOneWithoutPokerSaysSo()
        {
            // The change gives the second casino in the data a PokerRoom game. That puts it on the
            // poker list, although it has no poker schedule.
            using var app = Start(data => data["Casinos"][1]["Games"]["PokerRoom"] = new JsonObject { ["Label"] = "Poker" });
            app.Run("location 51.45 -2.6");
            app.Run("tap POKER SCHEDULE");
            app.Run("tap POKER CASINOS");

            var casinos = app.WaitFor("Gardevex Leeds");
            Assert.Contains("4 row [icon] Delete Gardevex Bristol", casinos);
            Assert.Contains("5 row [icon] Delete Gardevex Leeds", casinos);

            // Tapping it shows an alert instead of a schedule.
            Assert.Contains("[alert] No poker here!", app.Run("tap 4"));
        }

        [Fact]
        public void ScheduleShowsCurrentAndPreviousTournamentsAndCashGames()
        {
            using var app = Start();

            var current = Schedule(app);
            Assert.Contains("label LEEDS\n6 label January 2027\n7 row FRIDAY FREEZEOUT", current);
            Assert.Contains("8 row WINTER SERIES MAIN EVENT", current);
            // The current tab holds the January 2027 tournaments only. The November one appears
            // under PREVIOUS.
            Assert.DoesNotContain("DEEPSTACK", current);
            var segments = SegmentedControls(NavigationManager.CurrentPage).First();
            // The native renderer's control holds one button per segment: three here.
            var buttons = ((SegmentedControlRenderer)Platform.GetRenderer(segments)).Control;
            Assert.Equal(3, buttons.ChildCount);
            // The test expects the control's TextSize to be applied to each native button.
            Assert.Equal(segments.TextSize, ((global::Android.Widget.Button)buttons.GetChildAt(0)).TextSize);

            var previous = app.Run("tap PREVIOUS");
            Assert.Contains("label November 2026\n7 row NOVEMBER DEEPSTACK", previous);

            Assert.Contains("label Todays Games\n7 row NO LIMIT HOLD'EM NL Hold'em £1/£2 TABLE 3", app.Run("tap CASH GAMES"));
        }

        [Fact]
        public void PreviousSingleStageTournamentShowsDetailsEntrantsAndPlacings()
        {
            using var app = Start();
            Schedule(app);
            app.Run("tap PREVIOUS");

            var details = app.Run("tap 7");
            Assert.StartsWith("== TournamentDetailsPage ==", details);
            Assert.Contains("label November Deepstack", details);
            // The guarantee is £1000.
            Assert.Contains("label Game\n10 label NL Hold'em Deepstack £50 + £5\n11 label Guarantee\n12 label £1000", details);

            // Each entry row shows the player, two numbers, and a chip count of 60000 for the
            // winner and 0 for the others.
            Assert.Contains("row C. HUGHES 2 1 60000\n13 row R. PATEL 2 5 0\n14 row T. WALKER 2 8 0", app.Run("tap ENTRIES"));

            var results = app.Run("tap RESULTS");
            // The prize total is £600 + £400 = £1000.
            Assert.Contains("row 1st £600 C. Hughes\n9 row 2nd £400 R. Patel\n10 label Total Prizes: £1000", results);

            app.Run("back");
            // Going back and reopening the same tournament has to show its details again.
            Assert.StartsWith("== TournamentDetailsPage ==", app.Run("tap 7"));

            // A refresh that cannot reach the server leaves the details up and stops the activity indicator.
            app.StopServer();
            Assert.StartsWith("== TournamentDetailsPage ==", app.Run("tap refresh.png"));
            Assert.False(NavigationManager.CurrentPage.ViewModel.ActivityIndicatorVisible);
        }

        [Fact]
        public void MultiFlightTournamentListsItsFlightsAndAFlightsEntrants()
        {
            using var app = Start();
            Schedule(app);
            Assert.Contains("label Game\n10 label NL Hold'em Main Event £150 + £9\n", app.Run("tap 8"));

            var flights = app.Run("tap FLIGHTS");
            // The All row adds up the flights: 2 + 1 + 0 = 3 entries.
            Assert.Contains("row 1A 2 Entries Open\n11 row 1B 1 Entries Open\n12 row  2 0 Entries Closed\n13 row All 3 Entries Open", flights);

            // Row 10 is flight 1A. Its page lists only that flight's entrants, so a player from
            // another flight is absent.
            var entrants = app.Run("tap 10");
            Assert.StartsWith("== FlightEntrantPage ==\n1 label 1A Entries", entrants);
            Assert.Contains("row L. OKAFOR 1 3 30000\n10 row M. BYRNE 1 7 30000", entrants);
            Assert.DoesNotContain("NOVAK", entrants);
            Assert.StartsWith("== TournamentFlightsPage", app.Run("tap Back"));
        }

        [Fact]
        public void ReopenedMultiFlightTournamentKeepsOneAllFlight()
        {
            using var app = Start();
            Schedule(app);
            app.Run("tap 8");
            app.Run("back");
            app.Run("tap 7");
            app.Run("back");
            // Reopening the multi-flight tournament after another one must not add a second All
            // row.
            app.Run("tap 8");

            var flights = app.Run("tap FLIGHTS");
            // If an All row were added again, it would appear after row 13 and this assert would
            // fail.
            Assert.EndsWith("13 row All 3 Entries Open", flights.TrimEnd());
        }

        [Fact]
        public void CashGameListsItsActiveAndWaitingPlayers()
        {
            using var app = Start();
            Schedule(app);
            app.Run("tap CASH GAMES");

            var active = app.Run("tap 7");
            Assert.StartsWith("== ActivePlayersPage ==", active);
            Assert.Contains("label Table 3", active);
            Assert.Contains("row A. Kerr\n10 row D. Lowe", active);

            Assert.Contains("row P. Singh", app.Run("tap WAITING PLAYERS"));
        }

        [Fact]
        public void CashGameWithoutPlayersSaysSo()
        {
            using var app = Start(data =>
            {
                // Emptying both player lists of the first cash game leads to the alert instead of
                // a players page.
                data["CashGames"][0]["listOfCashGameActivePlayer"] = new JsonArray();
                data["CashGames"][0]["listOfCashGameWaitingPlayer"] = new JsonArray();
            });
            Schedule(app);
            app.Run("tap CASH GAMES");

            Assert.Contains("[alert] No Players", app.Run("tap 7"));
        }

        [Fact]
        public void LivePokerPageOpensItsAddress()
        {
            using var app = Start();
            app.Run("tap POKER SCHEDULE");

            var page = app.Run("tap LIVE POKER");
            // The web view shows the address from App.Config, not the harness port. The harness
            // routes those requests by proxy rather than by rewriting addresses.
            Assert.StartsWith("== PokerPage ==\n1 web http://127.0.0.1:5080/poker/live", page);
            Assert.Contains("label LIVE POKER", page);
            Assert.DoesNotContain("Loading", page);
            Assert.StartsWith("== WebPromotionInboxPage", app.Run("tap pushNotification.png"));
            app.Run("back");
            // Back from the live page returns to the poker hub.
            Assert.StartsWith("== PokerAppsPage", app.Run("tap Back"));
        }
    }
}
