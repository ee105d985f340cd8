/*
 * Walks the help and legal sections from the main menu by tapping their icons, checks the items on
 * each tab, and checks that expanding an item shows its text and that longer text opens a page of
 * its own. It checks the video page's embedded source and the screen-view event it logs. It also
 * swaps the connectivity service's provider for one that always reports no connection, and checks
 * that the video then shows a message instead. The legal test checks the footer, the version
 * label, and that both GamCare links open an outside app.
 */
using System;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Tests.Support;
using Unity;
using Xamarin.Forms;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    [Collection(ApiServerCollection.Name)]
    public class HelpAndLegalTests
    {
        /// <summary>
        /// Starts without the update alert, so taps reach the menu directly.
        /// </summary>
        private static AppHarness Start()
        {
            return AppHarness.WithoutUpdate();
        }

        /// <summary>
        /// Reports no connection on every check, for the offline video test.
        /// </summary>
        private sealed class NoNetwork : IConnectivityProvider
        {
            public bool IsConnected => false;
        }

        [Fact]
        public void HelpListsTheItemsOfEachTab()
        {
            using var app = Start();

            // The ring icon opens help on its first-visit tab.
            var screen = app.Run("tap ring.png");
            Assert.StartsWith("== FirstVisitTabPage ==\n1 button Your first visit\n2 button Take a tour", screen);
            Assert.Contains("button FIRST VISIT\n", screen);
            Assert.Contains("button Top questions\n", app.Run("tap TOP FAQS"));
            Assert.Contains("button Games\n", app.Run("tap HOW TO PLAY"));
            Assert.StartsWith("== FirstVisitTabPage ==", app.Run("tap FIRST VISIT"));
        }

        [Fact]
        public void ExpandingAnItemShowsItsText()
        {
            using var app = Start();
            app.Run("tap ring.png");
            app.Run("tap TOP FAQS");

            Assert.Contains("button Is there a dress code?", app.Run("tap Top questions"));
            // Expanding the question inserts its text as item 11, after the question's icon at
            // item 10.
            Assert.Contains("button Is there a dress code?\n10 button [icon]\n11 label Smart casual.", app.Run("tap Is there a dress code?"));
            // Tapping the section heading again collapses it, so its questions leave the screen.
            Assert.DoesNotContain("Is there a dress code?", app.Run("tap Top questions"));
        }

        [Fact]
        public void LongTextOpensItsOwnPage()
        {
            using var app = Start();
            app.Run("tap ring.png");
            app.Run("tap HOW TO PLAY");
            app.Run("tap Games");

            var screen = app.Run("tap Roulette");

            // Compares the whole trimmed screen, so the page may hold no items beyond its text,
            // its title and the icon that goes back.
            Assert.Equal("== SimpleTextPage ==\n1 label Place your chips on a number, a colour or a group of numbers.\n2 label ROULETTE\n3 button [icon]", screen.TrimEnd());
            Assert.StartsWith("== HowToPlayTabPage ==", app.Run("tap 3"));
        }

        [Fact]
        public void VideoOpensItsPageAndItsPlayIsReported()
        {
            using var app = Start();
            app.Run("tap ring.png");
            var video = app.Run("tap Take a tour");
            Assert.Contains("label A short walk round the club.\n5 web https://www.youtube.com/embed/gdvxTour26a?", video);
            Assert.Contains("label Filmed at Gardevex Leeds.", video);

            string screen = null;
            // The screen is assigned inside the lambda so that the test keeps both the screen and
            // the log written while it is drawn.
            var log = AppHarness.Logged(() => screen = app.Run("tap 5"));

            Assert.StartsWith("== VideoPage ==", screen);
            // The page's web view is given HTML that embeds the player by video id, not by the
            // page's address.
            Assert.Contains("videoId: 'gdvxTour26a'", ((HtmlWebViewSource)NavigationManager.CurrentPage.FindByName<WebView>("VideoWebView").Source).Html);
            Assert.Contains("VideoPage.Take a tour: &t=screenview", log);
            // Item 1 of the video page leads back to the first-visit tab.
            Assert.StartsWith("== FirstVisitTabPage ==", app.Run("tap 1"));
        }

        [Fact]
        public void WithoutAConnectionTheVideoSaysSo()
        {
            using var app = Start();
            app.Run("tap ring.png");
            // Goes back to the menu so that the help page is opened again after the provider is
            // swapped.
            app.Run("tap Menu");
            ((ConnectivityService)GardevexApplication.Current.Container.Resolve<IConnectivityService>()).ConnectivityProvider = new NoNetwork();
            app.Run("tap ring.png");

            var screen = app.Run("tap Take a tour");

            Assert.Contains("button The video can't load because there's no internet connection. Please connect to the internet and try again.", screen);
        }

        [Fact]
        public void LegalShowsAboutWithTheVersionAndLegalWithItsFooter()
        {
            using var app = Start();

            var legal = app.Run("tap script.png");
            Assert.StartsWith("== LegalTabPage ==", legal);
            Assert.Contains("button Terms of use\n", legal);
            Assert.Contains("web Gambling can be addictive.", legal);
            var about = app.Run("tap ABOUT");
            Assert.StartsWith("== AboutTabPage ==", about);
            Assert.Contains("button About us\n", about);
            // The About tab ends with the version taken from the application settings.
            Assert.EndsWith("label Version " + ApplicationSettings.Version, about.TrimEnd());

            var log = AppHarness.Logged(() => app.Run("tap gamcare.png"));
            var linkLog = AppHarness.Logged(() => app.Run("tap GamCare"));

            // The icon and the footer's text link must each start the same view intent in another
            // app.
            Assert.Contains("I/ActivityManager: START android.intent.action.VIEW http://www.gamcare.org.uk/ (another app)", log);
            // The footer's link goes through its web view's client to the footer's UrlLoadingCommand.
            Assert.Contains("I/ActivityManager: START android.intent.action.VIEW http://www.gamcare.org.uk/ (another app)", linkLog);
        }
    }
}
