/*
 * Unit tests that pin the client library's pure rules without a server: route paths and verbs, the
 * OAuth and federation authorization headers, date and year-month formatting, and the display
 * strings that tournament and cash game models derive from their fields. Every case builds its
 * objects inline and asserts on the strings they produce. The class joins a collection that
 * disables parallel runs, because one date case changes the process time zone for a moment and no
 * other test may run while it is changed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rank.API.Client;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Rank.API.Extended.Contracts;
using Xunit;

namespace Rank.Gardevex.Tests.Api
{
    /// <summary>Runs alone: a date case sets the process's time zone for a moment.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class LocalTimeCollection
    {
        /// <summary>
        /// Both the collection definition and the class attribute refer to this name, so changing
        /// it here keeps them matched.
        /// </summary>
        public const string Name = "Local time";
    }

    [Collection(LocalTimeCollection.Name)]
    public class ClientRulesTests
    {
        [Fact]
        public void RoutesPutTheirParametersIntoThePath()
        {
            // The test expects each route parameter to land in the path or in the query string,
            // and a bool parameter to be written as "True".
            Assert.Equal("Casino/7/MediaLink", Routes.MediaLink(7).Path);
            Assert.Equal("Casino/EventCategories?returnEmptyCategories=True", Routes.EventCategories(true).Path);
            Assert.Equal("customers/123/membershipNo?dateOfBirth=1980-3-7", Routes.GetMembershipNumber("123", "1980-3-7").Path);
            // This route is sent as a POST, unlike the GET-style routes above.
            Assert.Equal("POST", Routes.TournamentBySiteID().Verb);
        }

        [Fact]
        public void OAuthHeadersCarryTheClientCredentialsThenTheToken()
        {
            // Before any token is set, the headers carry Basic credentials. Once
            // SetPostTokenHeaders is called, they carry the token's type and value.
            var headers = new OAuthHeaders();
            var basic = headers.GetTokenHeaders()["Authorization"];
            Assert.StartsWith("Basic ", basic);
            // Substring(6) drops the "Basic " scheme. The remaining base64 text decodes to the
            // client id and secret joined by a colon.
            Assert.Equal("YOUR_CLIENT_ID:YOUR_CLIENT_SECRET", Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6).Trim())));

            headers.SetPostTokenHeaders(new AuthToken { token_type = "Bearer", access_token = "abc" });
            Assert.Equal("Bearer abc", headers.GetPostTokenHeaders()["Authorization"]);
        }

        [Fact]
        public void RequestHeaderSchemeFollowsTheTokenLevelAndType()
        {
            // The scheme depends on the token. A token that is not user level gets WRAP. A
            // user-level token with the SWT profile type gets OAuth, and a user-level token of
            // type jwt gets Bearer.
            var provider = new ActiveFederationProvider();
            Assert.Equal("WRAP a", provider.GetRequestHeader(new Token { Value = "a" }).Value);
            Assert.Equal("OAuth b", provider.GetRequestHeader(new Token { UserLevel = true, Value = "b", Type = "http://schemas.xmlsoap.org/ws/2009/11/swt-token-profile-1.0" }).Value);
            Assert.Equal("Bearer c", provider.GetRequestHeader(new Token { UserLevel = true, Value = "c", Type = "jwt" }).Value);
        }

        [Fact]
        public void DateFormattersCountFrom2001AndNameTheMonth()
        {
            var formatter = new DateTimeFormatter();
            // Seconds count from the start of 2001. Two days, 172800 s, lands on 3 January 2001,
            // which the test expects to be a Wednesday.
            formatter.SetDateTime(86400 * 2);
            Assert.Equal("Wed", formatter.Day);
            Assert.Equal(3, formatter.Date);

            // 03:00 UTC on Wednesday 3 January 2001 is Tuesday evening in Los Angeles.
            Environment.SetEnvironmentVariable("TZ", "America/Los_Angeles");
            // The cached local zone is cleared so that TimeZoneInfo.Local reads the TZ variable
            // just set.
            TimeZoneInfo.ClearCachedData();
            try
            {
                // At 172800 + 10800 s, which is 03:00 UTC, Los Angeles is eight hours behind, so
                // the local date is still 2 January.
                formatter.SetDateTime(86400 * 2 + 3 * 3600);
            }
            finally
            {
                // The zone is restored in finally so a failing call cannot leave later tests on
                // Los Angeles time.
                Environment.SetEnvironmentVariable("TZ", null);
                TimeZoneInfo.ClearCachedData();
            }
            // These asserts run after the zone is restored. They therefore rely on SetDateTime
            // having already stored the local day and date.
            Assert.Equal("Tue", formatter.Day);
            Assert.Equal(2, formatter.Date);
            Assert.Equal("Tue, 02 January 2001", formatter.GetFullDateFormat());

            var yearMonth = new YearMonthFormatter();
            // "201703" splits into year 2017 and month 3, giving "March 2017". Null gives an empty
            // string, and a four-character input throws.
            Assert.Equal("March 2017", yearMonth.GetYearAndMonth("201703"));
            Assert.Equal(string.Empty, yearMonth.GetYearAndMonth(null));
            Assert.ThrowsAny<Exception>(() => yearMonth.GetYearAndMonth("2017"));
        }

        [Fact]
        public void TournamentDisplayRules()
        {
            var tournament = new Tournament
            {
                lengthDays = 3, completed = true, status = 5, guarantee = 0f,
                gameNameDisplay = "Main Event",
                gameSummaryDisplay = "NLH £50 + £5 Freezeout",
                listOfTournamentPrize = new List<TournamentPrize> { new TournamentPrize { prizeAmount = 100 }, new TournamentPrize { prizeAmount = 50 } }
            };
            // The expected strings follow from the fields. Three days gives "3 Days", a completed
            // tournament with status 5 reads CLOSED, a zero guarantee shows "-", and prizes 100 +
            // 50 give £150.
            Assert.Equal("3 Days", tournament.LengthDaysFormatted);
            Assert.Equal("Current Status - CLOSED", tournament.CurrentStatus);
            Assert.Equal("-", tournament.GetGuaranteeFormatted);
            Assert.Equal("Total Prizes: £150", tournament.GetTotalPrizeAmount);
            // The summary keeps "NLH £50 + £5" and drops the trailing word. A summary with nothing
            // after its "£" stays unchanged.
            Assert.Equal("NLH £50 + £5", tournament.GetTournamentDetailSummary);
            Assert.Equal("Buy-in £", new Tournament { gameSummaryDisplay = "Buy-in £" }.GetTournamentDetailSummary);
            // A completed tournament counts as previous.
            Assert.True(tournament.IsPrevious());
        }

        [Fact]
        public void CashGameCountsSeatedAndWaitingPlayers()
        {
            var game = new CashGame
            {
                listOfCashGameActivePlayer = new List<CashGamePlayerActive> { new CashGamePlayerActive(), new CashGamePlayerActive() },
                listOfCashGameWaitingPlayer = new List<CashGamePlayerWaiting> { new CashGamePlayerWaiting() }
            };
            // The total counts both lists: 2 active plus 1 waiting gives 3.
            Assert.Equal("Players: 3", game.TotalNumberOfPlayersFormatted);
            Assert.Equal("Waiting: 1", game.WaitingPlayersCountFormatted);
        }
    }
}
