/*
 * Calls every client proxy against the local API server that ApiServerFixture starts, and checks
 * the data it serves. UserName, Password and CardNumber come from that fixture. Calls that need a
 * signed-in customer take a provider from SignIn; the rest use a new provider that never logs in.
 * Several tests change server state (the mobile number, the balance, the password), and the
 * password test puts the old password back in a finally block so that later sign-ins still work.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Rank.API.Client.Proxies;
using Rank.API.Client.Security;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Transfer;
using Rank.Gardevex.Tests.Support;
using Xunit;
using static Rank.Gardevex.Tests.Support.ApiServerFixture;

namespace Rank.Gardevex.Tests.Api
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time and share its fixture, so these calls never
    /// overlap with other tests that use the same server.
    /// </summary>
    [Collection(ApiServerCollection.Name)]
    public class ApiCallTests
    {
        /// <summary>
        /// Login throws WebException when the server refuses, so a test that uses this helper fails
        /// right here if the credentials are wrong.
        /// </summary>
        private static ActiveFederationProvider SignIn()
        {
            var provider = new ActiveFederationProvider();
            provider.Login(UserName, Password);
            return provider;
        }

        /// <summary>
        /// A property, not a field: every use builds a new proxy around a new provider that is not
        /// signed in.
        /// </summary>
        private static CasinoProxy Casinos => new CasinoProxy(new ActiveFederationProvider());

        private static PokerScheduleProxy Poker => new PokerScheduleProxy(new ActiveFederationProvider());

        [Fact]
        public async Task UpdateCheckOffersTheNoticeToAnOlderVersionOnly()
        {
            var proxy = new UpdateVersionProxy(new ActiveFederationProvider());

            // The server offers version 2.0.0 for Android and nothing for iOS, so a client on
            // 1.0.0 gets an Android notice, and a client already on 2.0.0 gets none.
            var older = await proxy.CheckForUpdate("1.0.0");

            Assert.Null(older.iOS);
            Assert.Equal("2.0.0", older.Android.Version);
            Assert.Null((await proxy.CheckForUpdate("2.0.0")).Android);
        }

        [Fact]
        public async Task CasinosAndTheDetailsOfOne()
        {
            var casinos = (await Casinos.GetCasinos()).Result;
            // The details call takes the Id of the first casino listed, and the assertions compare
            // its Number with that list entry.
            var details = (await Casinos.GetCasinoDetails(casinos[0].Id)).Result;

            Assert.Equal(new[] { "Leeds", "Bristol", "Glasgow" }, casinos.Select(c => c.Town));
            Assert.Equal(casinos[0].Number, details.Number);
            Assert.Equal(TimeSpan.FromHours(12), details.OpeningTimes[DayOfWeek.Monday].StartTime);
            Assert.True(details.Games.ContainsKey(GameTypes.PokerRoom));
        }

        [Fact]
        public async Task MediaAndEventsOfACasino()
        {
            // Casino 21 is expected to have a high-resolution gallery image and the events 301 and
            // 302.
            var media = (await Casinos.GetMediaLinks(21)).Result;
            var events = (await Casinos.GetCasinoEvents(21)).Result;

            Assert.Contains(media, m => m.ImageType == ImageTypes.GalleryImage && m.Resolution == ImageResolutions.High);
            Assert.Equal(new[] { 301, 302 }, events.Select(e => e.Id));
        }

        [Fact]
        public async Task EventCategoriesAndTheEventsOfACategory()
        {
            // The boolean changes the result: true returns three categories and false returns two,
            // and the Live Music category is picked from the shorter list.
            var categories = (await Casinos.GetEventCategories(false)).Result;
            var music = categories.Single(c => c.CategoryName == "Live Music");

            Assert.Equal(3, (await Casinos.GetEventCategories(true)).Result.Length);
            Assert.Equal(2, categories.Length);
            // Live Music events are served at casinos 21 and 34, in that order.
            Assert.Equal(new[] { 21, 34 }, (await Casinos.GetEventsByCategory(music.CategoryId)).Result.Select(e => e.CasinoNumber));
        }

        [Fact]
        public async Task PromotionsAllAndOfAContentType()
        {
            // With no argument, both promotions come back; filtering by WelcomeBonus leaves the
            // single one titled "Welcome bonus".
            Assert.Equal(2, (await Casinos.GetPromotions()).Result.Length);
            Assert.Equal("Welcome bonus", Assert.Single((await Casinos.GetPromotions(ContentTypes.WelcomeBonus)).Result).Title);
        }

        [Fact]
        public async Task HelpLegalAndPlayPointsArriveAsTheirItemKinds()
        {
            var info = new InfoProxy(new ActiveFederationProvider());

            // Each GeneralItems is keyed by InfoItems, and each entry holds an array whose
            // elements come back as their concrete item subclasses.
            var help = (await info.GetHelpInfo()).Result.GeneralItems;
            var legal = (await info.GetLegalInfo()).Result.GeneralItems;
            var playpoints = (await info.GetPlaypointsInfo()).Result.GeneralItems;

            Assert.IsType<LongTextItem>(help[InfoItems.FirstVisit][0]);
            Assert.Equal("https://www.youtube.com/embed/gdvxTour26a", Assert.IsType<VideoItem>(help[InfoItems.FirstVisit][1]).VideoData.VideoUrl);
            // A container's own Items list is typed the same way, so a ShortTextItem can sit one
            // level down inside a ContainerItem.
            Assert.IsType<ShortTextItem>(Assert.IsType<ContainerItem>(help[InfoItems.TopFaqs][0]).Items[0]);
            // The assertions compare the key sequences in order, so they also fix the order in
            // which the server sends the sections.
            Assert.Equal(new[] { InfoItems.About, InfoItems.Legal }, legal.Keys);
            Assert.Equal(new[] { InfoItems.HowItWorks, InfoItems.PlaypointsFaq, InfoItems.TermsAnsConditions }, playpoints.Keys);
        }

        [Fact]
        public async Task SignInGivesAUserTokenThatCustomerCallsAccept()
        {
            var provider = new ActiveFederationProvider();
            var loggedIn = false;
            // The handler only records that the event fired.
            provider.LoggedIn += (s, e) => loggedIn = true;

            provider.Login(UserName, Password);
            var details = (await new CustomerProxy(provider).GetDetails()).Result;

            Assert.True(loggedIn);
            // After Login, the provider's token is expected to carry user level, which customer
            // calls need.
            Assert.True(provider.Token.UserLevel);
            Assert.Equal(UserName, details.Customer.UserName);
            Assert.Equal(new DateTime(1980, 3, 7), details.Person.DateOfBirth);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            // A refused login comes back as a WebException with ProtocolError status, and its
            // response carries HTTP 401.
            var ex = Assert.Throws<WebException>(() => new ActiveFederationProvider().Login(UserName, "wrong"));

            Assert.Equal(WebExceptionStatus.ProtocolError, ex.Status);
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)ex.Response).StatusCode);
        }

        [Fact]
        public async Task SignedOutTokenIsRefused()
        {
            var customers = new CustomerProxy(SignIn());

            // Logout uses the same provider, so the token it ends is the one that GetDetails would
            // then send.
            await customers.Logout();

            await Assert.ThrowsAsync<WebException>(() => customers.GetDetails());
        }

        [Fact]
        public async Task CustomerDetailsChange()
        {
            var customers = new CustomerProxy(SignIn());
            var person = (await customers.GetDetails()).Result.Person;
            // The person object that was read is changed and sent back whole, and the new mobile
            // number is expected on the next read.
            person.Mobile = "07700 900999";

            await customers.ChangePersonalDetails(person);

            Assert.Equal("07700 900999", (await customers.GetDetails()).Result.Person.Mobile);
        }

        [Fact]
        public async Task PasswordChangeTakesEffectAtTheNextSignIn()
        {
            var customers = new CustomerProxy(SignIn());

            await customers.ChangePassword("Changed&2027");
            try
            {
                // SignIn still uses the old Password, which must now be refused, while the new
                // password must succeed.
                Assert.Throws<WebException>(() => SignIn());
                new ActiveFederationProvider().Login(UserName, "Changed&2027");
            }
            finally
            {
                // Runs even when an assertion fails, so that the shared account is always left
                // with the password the fixture gives.
                await customers.ChangePassword(Password);
            }
        }

        [Fact]
        public async Task DepositRaisesTheBalance()
        {
            var accounts = new AccountProxy(SignIn());
            var before = (await accounts.GetAccount()).Result.Balance;

            // The balance is expected to rise by exactly the 10 deposited, and the account has one
            // stored card ending 4242.
            await accounts.Deposit(new MoneyTransferRequest { Amount = 10m, ClientIPAddress = "127.0.0.1" });

            Assert.Equal(before + 10m, (await accounts.GetAccount()).Result.Balance);
            Assert.Equal("4242", Assert.Single((await accounts.GetPaymentMethods()).Result).LastFourDigits);
        }

        [Fact]
        public async Task PlayPointsBalanceByCardNumberAndDateOfBirth()
        {
            // The OAuth flow gets a token first, looks up the membership number from the card
            // number and date of birth, and then reads the balance for that number.
            var oauth = new OAuthProxy(new ActiveFederationProvider());
            var token = await oauth.GetToken();

            var membership = await oauth.GetMembershipNumber(token, CardNumber, "1980-3-7");

            Assert.Equal(420, (await oauth.GetPlaypointBalance(token, membership.MembershipNo)).pointsBalance);
            // A date of birth that does not match gives a null membership number, not an
            // exception.
            Assert.Null((await oauth.GetMembershipNumber(token, CardNumber, "1981-3-7")).MembershipNo);
        }

        [Fact]
        public async Task PokerSitesAndTheTournamentsOfASite()
        {
            // The server serves one poker site, and its siteId is used for both tournament
            // lookups.
            var site = Assert.Single((await Poker.GetAllSites()).data.listOfSite);
            var tournaments = (await Poker.GetAllTournamentsBySiteId(site.siteId)).data.listOfTournament;
            var main = Assert.Single((await Poker.GetTournamentForId(site.siteId, 502)).data.listOfTournament);

            // Only the first of the three tournaments counts as previous.
            Assert.Equal(new[] { true, false, false }, tournaments.Select(t => t.IsPrevious()));
            Assert.True(main.multiFlight);
            Assert.Equal(3, main.listOfTournamentStage.Count);
        }

        [Fact]
        public async Task EntriesOfATournamentAndOfAStage()
        {
            // Site 7 is the poker site that casino 21 maps to in the bundled club mapping.
            var main = Assert.Single((await Poker.GetTournamentForId(7, 502)).data.listOfTournament);

            // Entrants for the whole tournament take the tournament object, while flight entrants
            // take the site, tournament and stage ids; here the first stage is used.
            var entries = (await Poker.GetTournamentEntrants(7, main)).data.listOfTournamentEntry;
            var flightA = (await Poker.GetTournamentFlightEntrants(7, 502, main.listOfTournamentStage[0].stageId)).data.listOfTournamentEntry;

            Assert.Equal(3, entries.Count);
            Assert.Equal(new[] { "L. Okafor", "M. Byrne" }, flightA.Select(e => e.playerName));
        }

        [Fact]
        public async Task CashGamesWithActiveAndWaitingPlayers()
        {
            // Site 7 has one cash game, with two active players and one waiting player.
            var game = Assert.Single((await Poker.GetAllCashGamesBySiteId(7)).data.listOfCashGame);

            Assert.Equal(2, game.listOfCashGameActivePlayer.Count);
            Assert.Equal("P. Singh", Assert.Single(game.listOfCashGameWaitingPlayer).displayName);
        }

        [Fact]
        public async Task PackagesOfAClub()
        {
            var proxy = new PackageExperienceProxy(new ActiveFederationProvider());

            // The packages of every club are fetched once, and the synchronous call then picks one
            // club's packages from that result; club 34 has none.
            var all = await proxy.GetAllPackagesForAllClubs();

            Assert.Equal(new[] { "Dinner and chips", "Poker night" }, proxy.GetPackagesForAllClubs(all, 21).Select(p => p.packname));
            Assert.Empty(proxy.GetPackagesForAllClubs(all, 34));
        }
    }
}
