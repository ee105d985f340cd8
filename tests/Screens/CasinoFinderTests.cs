/*
 * Exercises the casino finder with the device placed near the seeded Leeds casino: map pins, the
 * nearby list ordered by distance, town search, directions, favourites that survive a restart,
 * casino details and the picture gallery with sharing. Every test starts from StartNearLeeds,
 * which sets the location and opens the finder, then waits for distances to appear. Number turns a
 * line of the printed screen into the item number that tap needs, so taps stay valid when item
 * positions shift. Some checks reach past the screen text into the current page's view model to
 * run commands or read state that the printed screen does not show.
 */
using System;
using System.Linq;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Tests.Support;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    /// <summary>
    /// The casino finder, a casino's details and its gallery, from the main menu's CASINOS with the device
    /// near the seeded Leeds casino (101, number 21); Bristol is 102 and Glasgow 103.
    /// </summary>
    [Collection(ApiServerCollection.Name)]
    public class CasinoFinderTests
    {
        private static AppHarness StartNearLeeds()
        {
            var app = AppHarness.WithoutUpdate();
            // Sets the device location before opening the finder, so distances and the
            // nearest-first order are worked out from it.
            app.Run("location 53.80 -1.54");
            app.Run("tap CASINOS");
            // Waits for a button with the distance that the list later gives Glasgow, so distances
            // are shown before any test goes on.
            app.WaitFor("button 178.3 mi");
            return app;
        }

        /// <summary>The number the screen gives the first item that reads item.</summary>
        private static string Number(string screen, string item)
        {
            // Takes the first line ending in a space and the item and returns its leading token;
            // for the line "7 pin 102" and the item "pin 102" it returns "7". First throws if no
            // line matches.
            return screen.Split('\n').First(line => line.EndsWith(" " + item)).Split(' ')[0];
        }

        private static string OpenDetailsFromPin(AppHarness app, string pin, string name)
        {
            // Tapping the pin shows the casino's name, and tapping the name opens the action sheet
            // checked on the next line.
            app.Run("tap " + Number(app.Screen, "pin " + pin));
            Assert.Contains("[action sheet] Choose Action", app.Run("tap " + name));
            return app.Run("tap Casino details");
        }

        [Fact]
        public void NearbyMeShowsTheCasinosNearestFirstWithDistancesAndPinsAndASearchForATownLeavesItsCasino()
        {
            using var app = StartNearLeeds();

            var map = app.Screen;
            // The trailing newline stops a check for one pin from matching a longer line that
            // begins with the same text.
            Assert.Contains("pin 101\n", map);
            Assert.Contains("pin 102\n", map);
            Assert.Contains("pin 103\n", map);
            var list = app.Run("tap List");
            Assert.Contains("row Gardevex Leeds 12 Wharf Street, LS2 7EQ 0.3 mi\n", list);
            // Compares positions in the printed list to check the order: Leeds at 0.3 mi before
            // Bristol, and Bristol at 168.3 mi before Glasgow at 178.3 mi.
            Assert.True(list.IndexOf("row Gardevex Leeds") < list.IndexOf("row Gardevex Bristol"));
            Assert.True(list.IndexOf("row Gardevex Bristol 3 Harbourside Walk, BS1 5TY 168.3 mi") < list.IndexOf("row Gardevex Glasgow 80 Merchant Lane, G1 5LP 178.3 mi"));

            var search = app.Run("tap [icon]");
            // The search field's line ends in "entry " while it is empty, so Number finds its item
            // to type into.
            app.Run("type " + Number(search, "entry ") + " Glasgow");
            // Search results arrive asynchronously, so the test waits until the Leeds row has gone
            // instead of reading the screen straight away.
            var found = app.Phone.WaitFor(screen => !screen.Contains("row Gardevex Leeds"));

            Assert.Contains("row Gardevex Glasgow", found);
            Assert.DoesNotContain("row Gardevex Bristol", found);
        }

        [Fact]
        public void APinsActionSheetGivesDirectionsFromTheDeviceToTheCasino()
        {
            using var app = StartNearLeeds();
            app.Run("tap " + Number(app.Screen, "pin 102"));
            // The action sheet lists exactly three buttons, with Cancel last.
            Assert.EndsWith("1 button Casino details\n2 button Directions with Google Maps\n3 button Cancel", app.Run("tap Gardevex Bristol"));

            var log = AppHarness.Logged(() => app.Run("tap Directions with Google Maps"));

            // The start address is the device location as set, printed as 53.8 without the
            // trailing zero, and the destination is the coordinates of the Bristol pin.
            Assert.Contains("START android.intent.action.VIEW http://maps.google.com/maps?saddr=53.8,-1.54&daddr=51.4508,-2.5985", log);
        }

        [Fact]
        public void ACasinoMadeAFavouriteStaysOnTheFavouritesTabAfterARestartUntilSwipedAway()
        {
            using var app = StartNearLeeds();
            var details = OpenDetailsFromPin(app, "102", "Gardevex Bristol");
            Assert.StartsWith("== CasinoDetailsPage ==\n1 button [icon]\n2 label Gardevex Bristol\n3 button [icon]", details);
            // Item 3 is the second icon button on the details page; tapping it makes Bristol a
            // favourite, as the checks after the restart show.
            app.Run("tap 3");

            // After the restart the app starts again at the menu, so the location and the finder
            // have to be set up again.
            app.Restart();
            app.Run("location 53.80 -1.54");
            app.Run("tap CASINOS");
            app.WaitFor("button 178.3 mi");
            var nearby = app.Run("tap List");
            // Bristol now comes before Leeds, which is nearer, so the favourite is listed ahead of
            // distance order.
            Assert.True(nearby.IndexOf("row Gardevex Bristol") < nearby.IndexOf("row Gardevex Leeds"));
            var favourites = app.Run("tap FAVOURITES");

            Assert.Contains("row [icon] Delete Gardevex Bristol 3 Harbourside Walk, BS1 5TY 168.3 mi", favourites);
            Assert.DoesNotContain("Gardevex Leeds", favourites);

            // The row's swipe control runs these commands on a swipe to the left, a tap on Delete and a tap on Undo.
            var casino = ((FinderTabViewModelBase)NavigationManager.CurrentPage.ViewModel).ListCasinos.Single();
            // A left swipe opens the row's unfavourite control, which UnFavouriteOpen reports.
            casino.FavouriteSwipeCommand.Execute(new SwipeCommandArgument { SwipeDirection = SwipeDirection.Left });
            Assert.True(casino.UnFavouriteOpen);
            casino.UnFavouritingCommand.Execute(null);
            // Deleting first offers an undo, and undoing takes that offer away.
            Assert.Contains("Undo Deletion", app.Phone.WaitForIdle());
            casino.UndoDeletionCommand.Execute(null);
            Assert.DoesNotContain("Undo Deletion", app.Phone.WaitForIdle());
            casino.UnFavouritingCommand.Execute(null);

            // The second deletion is not undone, so the tab shows its empty text once it
            // completes; the longer ten-second wait allows for that.
            var empty = app.Phone.WaitFor(screen => screen.Contains("You have no favourite casinos yet"), TimeSpan.FromSeconds(10));
            Assert.DoesNotContain("Gardevex Bristol", empty);
        }

        [Fact]
        public void DetailsShowTheOpeningTimesFacilitiesAndGamesAndTheGalleryOpensAPictureEnlarged()
        {
            using var app = StartNearLeeds();
            app.Run("tap List");
            var details = app.Run("tap " + Number(app.Screen, "row Gardevex Leeds 12 Wharf Street, LS2 7EQ 0.3 mi"));

            Assert.Contains("label 12 Wharf Street, Leeds, LS2 7EQ\n6 label 0113 496 0000\n", details);
            // The item numbers are part of the expected text: opening times are day, opening and
            // closing triples from item 11, so seven days fill items 11 to 31, with Monday at 11
            // to 13 and Sunday at 29 to 31.
            Assert.Contains("label Priya Shah\n9 label General Manager\n10 label 2 events\n11 label Mon\n12 label 12pm\n13 label 4am\n", details);
            Assert.Contains("29 label Sun\n30 label 2pm\n31 label 2am\n", details);
            Assert.Contains("row [icon] Bars Two bars\n", details);
            Assert.Contains("row [icon] Poker Twelve tables, tournaments and cash games\n", details);

            var gallery = app.Run("tap Gallery");
            Assert.StartsWith("== CasinoGalleryPage ==\n1 image http://127.0.0.1:5080/media/leeds/poker-room.jpg", gallery);
            Assert.StartsWith("== CasinoGalleryEnlargedPage ==", app.Run("tap 1"));
            // The enlarged page's view model must hold the same picture that the gallery lists
            // first.
            Assert.Equal("http://127.0.0.1:5080/media/leeds/poker-room.jpg", ((CasinoGalleryEnlargedViewModel)NavigationManager.CurrentPage.ViewModel).CurrentPicture.Url);
        }

        [Fact]
        public void WithFacebookAndTwitterInstalledTheGallerySharesThroughTheirApps()
        {
            using var app = StartNearLeeds();
            // Installing both packages makes the gallery share through those apps.
            app.Run("install com.facebook.katana");
            app.Run("install com.twitter.android");
            app.Run("tap List");
            app.Run("tap " + Number(app.Screen, "row Gardevex Leeds 12 Wharf Street, LS2 7EQ 0.3 mi"));
            app.Run("tap Gallery");

            // Item 3 of the gallery opens the sharing choices again before each service is picked.
            app.Run("tap 3");
            var facebook = AppHarness.Logged(() => app.Run("tap Facebook"));
            app.Run("tap 3");
            Assert.Contains("[alert] Twitter\nYou need to be logged into your Twitter account", app.Run("tap Twitter"));
            // Confirming the login prompt starts a send intent aimed at the Twitter package, and
            // the app returns to the gallery afterwards.
            var twitter = AppHarness.Logged(() => app.Run("tap YES"));

            Assert.Contains("I/FacebookDialog: share http://127.0.0.1:5080/media/leeds/poker-room.jpg\n", facebook);
            Assert.Contains("I/ActivityManager: START android.intent.action.SEND android.intent.extra.TEXT= (com.twitter.android)\n", twitter);
            Assert.StartsWith("== CasinoGalleryPage ==\n1 image", app.Screen);
        }
    }
}
