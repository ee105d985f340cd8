/*
 * Builds a RetentionService with a new cache and a connectivity service that always reports
 * online, points ApplicationSettings.RetentionPolicyUri at a URL on the fixture's server, and
 * checks which retention policy Initialize ends up with. One test uses the policy the server
 * serves; the other uses a missing path, so the built-in policy stays in force.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Caching.Retention;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Tests.Support;
using Xunit;

namespace Rank.Gardevex.Tests.Core
{
    [Collection(ApiServerCollection.Name)]
    public class RetentionServiceTests
    {
        private readonly ApiServerFixture _server;

        /// <summary>
        /// xUnit passes in the collection's shared fixture, which holds the server URLs.
        /// </summary>
        public RetentionServiceTests(ApiServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Always online, so Initialize tries to download the policy.
        /// </summary>
        private class Online : IConnectivityProvider
        {
            public bool IsConnected => true;
        }

        private static async Task<RetentionService> Initialized(string policyUri)
        {
            // A static setting, set before Initialize reads it.
            ApplicationSettings.RetentionPolicyUri = policyUri;
            // Each call gets its own CacheService built on a new store from CacheTests.NewStore.
            var service = new RetentionService
            {
                Cache = new CacheService(CacheTests.NewStore()),
                ConnectivityService = new ConnectivityService { ConnectivityProvider = new Online() }
            };
            await service.Initialize();
            return service;
        }

        [Fact]
        public async Task InitializeUsesThePolicyServedAtRetentionPolicyUri()
        {
            var service = await Initialized(_server.RetentionPolicyUri);

            // The served policy gives the casino list one day.
            Assert.Equal(TimeSpan.FromDays(1), service.CurrentPolicy.GetByDataSourceKey(RetentionDataSourceKey.CasinoList).RelativeExpiration);
            // Keys the served policy leaves out keep their built-in lifetime.
            Assert.Equal(TimeSpan.FromHours(5), service.CurrentPolicy.GetByDataSourceKey(RetentionDataSourceKey.Tournaments).RelativeExpiration);
        }

        [Fact]
        public async Task InitializeFallsBackToTheBuiltInPolicyWhenTheDownloadFails()
        {
            // The path does not exist on the server, so the download fails and the built-in
            // policy, version "0.0", remains.
            var service = await Initialized(_server.BaseUrl + "no-such-policy");

            Assert.Equal("0.0", service.CurrentPolicy.Version);
            // The built-in policy gives the casino list ten days, compared with one day in the
            // served policy.
            Assert.Equal(TimeSpan.FromDays(10), service.CurrentPolicy.GetByDataSourceKey(RetentionDataSourceKey.CasinoList).RelativeExpiration);
        }
    }
}
