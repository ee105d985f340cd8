/*
 * Checks the bundled club-to-poker-site lookups, and what they return when the mapping is empty.
 */
using Rank.API.Client.Proxies;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Services;
using Xunit;

namespace Rank.Gardevex.Tests.Core
{
    public class PokerRulesTests
    {
        [Fact]
        public void BundledClubMappingFindsThePokerSiteAndClubName()
        {
            // The proxy gets a null provider because these lookups use bundled data and need no
            // server call.
            var service = new BusinessService { PokerScheduleService = new PokerScheduleProxy(null) };

            Assert.Equal(7, service.GetPokerTournamentSiteIdByCasinoId(21));
            Assert.Equal("Leeds", service.GetCasinoClubNameByCasinoId(21));
            // Casino 34 has no poker site, so the lookup gives 0.
            Assert.Equal(0, service.GetPokerTournamentSiteIdByCasinoId(34));
        }

        [Fact]
        public void AnEmptyMappingMeansNoPokerRatherThanAnError()
        {
            var proxy = new PokerScheduleProxy(null);

            // With an empty ClubMapList the lookups give 0, an empty name and false, not an
            // exception.
            Assert.Equal(0, proxy.GetSiteIdFromCasinoClubId(21, new ClubMapList()));
            Assert.Equal(string.Empty, proxy.GetClubNameFromCasinoClubId(21, new ClubMapList()));
            Assert.False(proxy.IsPokerAvaliable(21, new ClubMapList()));
        }
    }
}
