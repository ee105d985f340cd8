/*
 * Checks how promotions and simple pushes reach the member, using harness commands that deliver a
 * push with a title and HTML body joined by a bar. A promotion opens its page at once when it
 * arrives and is marked read in the messaging library's store. While the app is paused, a push
 * raises a local notification instead, and opening that notification runs the launch path again.
 * The inbox lists, opens and deletes promotions, and a link in a promotion loads in place. The
 * last test delivers messages straight to the messaging library and checks which of them
 * PromotionService keeps, and in what order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Donky.Core;
using Donky.Core.Notifications;
using Donky.Messaging.Rich.Logic;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Tests.Support;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    [Collection(ApiServerCollection.Name)]
    public class PromotionsTests
    {
        /// <summary>
        /// Delivers a promotion titled "Tonight" whose body is the HTML after the bar.
        /// </summary>
        private const string Promotion = "push Tonight|<p>Free chips</p>";

        private static AppHarness Start()
        {
            return AppHarness.WithoutUpdate();
        }

        [Fact]
        public async Task PushedPromotionOpensAndIsMarkedRead()
        {
            using var app = Start();

            var screen = app.Run(Promotion);

            Assert.StartsWith("== WebPromotionPage ==\n1 web Free chips\n2 label Tonight\n3 button Close", screen);
            var stored = await DonkyCore.Instance.GetService<IRichMessagingManager>().GetAllAsync();
            // Opening the promotion sets the read time on the single stored message.
            Assert.NotNull(stored.Single().ReadTimestamp);
        }

        [Fact]
        public void PromotionPushedWhilePausedAlsoRaisesALocalNotification()
        {
            using var app = Start();
            // While paused, an arriving promotion also raises a local notification, and the page
            // appears on resume.
            app.Run("pause");

            var log = AppHarness.Logged(() => app.Run(Promotion));

            Assert.Contains("I/NotificationManager: notify 1: Tonight - Tonight", log);
            Assert.StartsWith("== WebPromotionPage ==", app.Run("resume"));
        }

        [Fact]
        public void OpeningAPromotionsNotificationRunsTheLaunchPathAgainAndClearsIt()
        {
            using var app = Start();
            app.Run("pause");
            app.Run(Promotion);
            Assert.StartsWith("[notifications]\n1 notification Tonight - Tonight\n", app.Run("notifications"));

            string screen = null;
            // The screen is set inside the lambda so that the test keeps both the screen and the
            // launch-tracking log line.
            var log = AppHarness.Logged(() => screen = app.Run("open 1"));

            Assert.Contains("I/AppsFlyer: launch tracked", log);
            Assert.StartsWith("== WebPromotionPage ==\n1 web Free chips", screen);
            // Opening the notification removes it from the list.
            Assert.StartsWith("[notifications] none\n", app.Run("notifications"));
        }

        [Fact]
        public void SimplePushAlertsWhileOpenAndNotifiesWhilePaused()
        {
            using var app = Start();

            // While the app is open, a simple push shows an alert with its title and text instead
            // of a notification.
            Assert.EndsWith("[alert] Gardevex\nDoors open at 7\n1 button OK", app.Run("simplepush Gardevex|Doors open at 7"));
            app.Run("tap OK");
            app.Run("pause");
            var log = AppHarness.Logged(() => app.Run("simplepush Gardevex|Last orders"));

            Assert.Contains("I/NotificationManager: notify 1: Gardevex - Last orders", log);
        }

        [Fact]
        public void InboxListsOpensAndDeletesPromotions()
        {
            using var app = Start();
            app.Run(Promotion);
            // Closing the page leaves the promotion in the inbox for the next steps.
            app.Run("tap Close");

            Assert.EndsWith("== WebPromotionInboxPage ==\n1 label Notifications\n2 button Menu\n3 row [icon] Tonight >\n4 action Delete", app.Run("tap pushNotification.png"));
            Assert.StartsWith("== WebPromotionPage ==\n1 web Free chips", app.Run("tap 3"));
            app.Run("back");
            // The Delete action removes the only row, so the inbox shows its empty text.
            Assert.EndsWith("\n2 button Menu\n3 label No promotions available", app.Run("tap Delete"));
            Assert.StartsWith("== MainMenuPage ==", app.Run("tap Menu"));
            // Reopening the inbox from the menu still shows it as empty, so the deletion was kept.
            Assert.Contains("3 label No promotions available", app.Run("tap pushNotification.png"));
        }

        [Fact]
        public void LinkInAPromotionLoadsInItsWebView()
        {
            using var app = Start();
            app.Run("push Tonight|<p><a href=\"https://club.example/offer\">Book now</a></p>");

            // The web view's client has no command for links, so it loads the address in place.
            Assert.StartsWith("== WebPromotionPage ==\n1 web https://club.example/offer\n", app.Run("tap Book now"));
        }

        [Fact]
        public async Task PromotionsListNewestFirstWithOneAConversationAndTheRestDeleted()
        {
            // Sets up the library's rich message handling before any message is delivered to it.
            DonkyRichLogic.Initialise();
            var conversation = Guid.NewGuid();
            var now = DateTime.UtcNow;
            var older = new RichMessage { ConversationId = conversation, SentTimestamp = now.AddHours(-2) };
            var newer = new RichMessage { ConversationId = conversation, SentTimestamp = now.AddHours(-1) };
            // Expired ten minutes ago and not in any conversation.
            var expired = new RichMessage { SentTimestamp = now.AddMinutes(-20), ExpiryTimeStamp = now.AddMinutes(-10) };
            var latest = new RichMessage { SentTimestamp = now.AddMinutes(-5) };
            foreach (var message in new[] { older, newer, expired, latest })
                DonkyNetwork.Deliver(message);
            var service = new PromotionService();

            // Lists and tidies the store in one call: the messages it drops are the ones checked
            // as deleted below.
            var listed = (await service.GetAllPromotions()).ToList();

            // Only the four messages made here are compared, so other stored messages do not
            // affect the check; the result is latest, then newer, with older dropped because it
            // shares a conversation with newer, and the expired message dropped.
            Assert.Equal(new[] { latest, newer }, listed.Where(m => m == latest || m == newer || m == older || m == expired));
            var stored = await DonkyCore.Instance.GetService<IRichMessagingManager>().GetAllAsync();
            Assert.DoesNotContain(older, stored);
            Assert.DoesNotContain(expired, stored);
            // Removes the two kept messages from the store once the checks are done.
            service.DeletePromotions(new[] { latest.MessageId, newer.MessageId });
        }
    }
}
