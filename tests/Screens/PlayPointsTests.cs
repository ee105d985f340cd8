/*
 * Checks the play points lookup, which takes a card number and a date of birth and shows the
 * balance, and the tabs that explain the scheme. Start opens the lookup from the menu's card icon,
 * and Submit fills its fields by item number before submitting. A successful lookup must keep the
 * balance on refresh and when the page is reopened, and must register the member's id with the
 * messaging library. Unknown or empty cards must get the not-found alert.
 */
using Donky.Core;
using Rank.Gardevex.Tests.Support;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    [Collection(ApiServerCollection.Name)]
    public class PlayPointsTests
    {
        /// <summary>
        /// The alert text shared by both failing cases in the second test.
        /// </summary>
        private const string NotFound = "[alert] Customer not found!";

        private static AppHarness Start()
        {
            var app = AppHarness.WithoutUpdate();
            app.Run("tap card.png");
            return app;
        }

        private static string Submit(AppHarness app, string cardNumber, string dateOfBirth)
        {
            // Items 3 and 5 of the lookup page are the card number and date of birth fields.
            app.Run("type 3 " + cardNumber);
            app.Run("type 5 " + dateOfBirth);
            return app.Run("tap SUBMIT");
        }

        [Fact]
        public void CardNumberAndDateOfBirthShowTheBalanceWhichIsKeptForNextTime()
        {
            using var app = Start();

            var screen = Submit(app, "6335001234567890", "1980-03-07");

            Assert.StartsWith("== HowItWorksTabPage ==\n1 label Your PLAY POINTS balance\n2 label 420\n3 image refresh.png", screen);
            // A successful lookup also sets the user id in the messaging library's registration
            // details.
            Assert.Equal("12345678", DonkyCore.Instance.RegistrationController.GetRegistrationDetailsAsync().Result.UserDetails.UserId);
            Assert.StartsWith("== HowItWorksTabPage ==\n1 label Your PLAY POINTS balance\n2 label 420", app.Run("tap refresh.png"));
            app.Run("tap Menu");
            // Reopening from the menu shows the balance again without another submit, so it is
            // kept for next time.
            Assert.StartsWith("== HowItWorksTabPage ==\n1 label Your PLAY POINTS balance\n2 label 420", app.Run("tap card.png"));
        }

        [Fact]
        public void UnknownCardOrEmptyCardIsNotFound()
        {
            using var app = Start();

            Assert.Contains(NotFound, Submit(app, "1111222233334444", "1980-03-07"));
            // Dismissing the alert empties the card field at item 3, so the next submit sends an
            // empty card.
            Assert.Contains("3 entry \n", app.Run("tap OK"));
            Assert.Contains(NotFound, app.Run("tap SUBMIT"));
        }

        [Fact]
        public void HowItWorksFaqsAndTermsListTheirItems()
        {
            using var app = AppHarness.WithoutUpdate();

            var screen = app.Run("tap card.png");

            Assert.Contains("button How it works\n", screen);
            Assert.Contains("button Play points questions\n", app.Run("tap FAQS"));
            Assert.Contains("button Do points expire?\n", app.Run("tap Play points questions"));
            Assert.EndsWith("button Terms and conditions", app.Run("tap T&C'S").TrimEnd());
            Assert.StartsWith("== HowItWorksTabPage ==", app.Run("tap HOW IT WORKS"));
        }
    }
}
