/*
 * Tests for the caching layer. CacheService reads through to a loader until its policy expires.
 * RetentionService adds fallbacks: when the source fails it serves the expired cached copy, then a
 * fallback value, and when offline it serves the cached copy without calling the source. Each test
 * instance gets its own SQLite file and a counter. The counter numbers every value the source
 * returns, so the "fresh N" results show how many times the source was really called.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Caching.Retention;
using Rank.Gardevex.Application.Core.Caching.Store;
using Rank.Gardevex.Application.Core.Services;
using Xunit;

namespace Rank.Gardevex.Tests.Core
{
    public class CacheTests
    {
        /// <summary>Runs the store's work at once, as the main thread would.</summary>
        public class InlineRunner : IMainThreadRunner
        {
            /// <summary>
            /// The store hands its work to this runner. Running the work inline finishes it on the
            /// test's own thread, so no UI loop is needed.
            /// </summary>
            public void Run(Action action) => action();
            public Task Run(Func<Task> action) => action();
            public Task<T> Run<T>(Func<Task<T>> action) => action();
        }

        private class Connectivity : IConnectivityProvider
        {
            /// <summary>
            /// Connected by default. A test sets this to false to simulate being offline.
            /// </summary>
            public bool IsConnected { get; set; } = true;
        }

        /// <summary>
        /// A new temp file per store keeps cached rows from leaking between tests, since xUnit
        /// builds a new class instance for each test.
        /// </summary>
        public static SQLiteStore NewStore() =>
            new SQLiteStore(new InlineRunner(), Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));

        private readonly CacheService _cache = new CacheService(NewStore());
        private readonly Connectivity _connectivity = new Connectivity();
        /// <summary>
        /// Counts calls to Source. Its value becomes part of the returned string.
        /// </summary>
        private int _calls;

        private RetentionService NewRetention() =>
            new RetentionService { Cache = _cache, ConnectivityService = new ConnectivityService { ConnectivityProvider = _connectivity } };

        private Task<string> Source()
        {
            _calls++;
            return Task.FromResult("fresh " + _calls);
        }

        /// <summary>
        /// This throws as soon as it is called instead of returning a faulted task, so the
        /// retention service has to handle a throwing delegate.
        /// </summary>
        private static Task<string> Failing() => throw new Exception("server down");

        [Fact]
        public async Task ValueComesFromTheCacheUntilItsPolicyExpires()
        {
            // The policy lasts 2 s. The second Get falls within it and returns the cached "fresh
            // 1". After the 2.5 s delay the entry has expired, so the third Get reaches the source
            // and returns "fresh 2".
            var policy = new RelativeCachePolicy(TimeSpan.FromSeconds(2));

            Assert.Equal("fresh 1", await _cache.Get("key", _ => Source(), policy));
            Assert.Equal("fresh 1", await _cache.Get("key", _ => Source(), policy));
            await Task.Delay(2500);
            Assert.Equal("fresh 2", await _cache.Get("key", _ => Source(), policy));

            // A synchronous loader may set the policy too.
            Assert.Equal("loaded", await _cache.Get<string>("other", setPolicy => { setPolicy(policy); return "loaded"; }));
        }

        [Fact]
        public async Task FailedSourceFallsBackToTheExpiredCopyThenToTheFallback()
        {
            var retention = NewRetention();
            // An absolute expiry at DateTime.MinValue has expired from the start, so every GetData
            // asks the source first.
            var expired = new AbsoluteCachePolicy(DateTime.MinValue);

            // No copy of "other" is cached, so the failing source falls through to the fallback.
            Assert.Equal("bundled", await retention.GetData(expired, Failing, "other", () => "bundled"));
            Assert.Equal("fresh 1", await retention.GetData(expired, Source, "key"));
            // Here the expired copy from the previous line wins over the fallback.
            Assert.Equal("fresh 1", await retention.GetData(expired, Failing, "key", () => "bundled"));
            // With no cached copy and no fallback, the source's exception reaches the caller.
            await Assert.ThrowsAsync<Exception>(() => retention.GetData(expired, Failing, "none"));
        }

        [Fact]
        public async Task OfflineServesTheCachedCopyWithoutAskingTheSource()
        {
            var retention = NewRetention();
            var expired = new AbsoluteCachePolicy(DateTime.MinValue);
            await retention.GetData(expired, Source, "key");

            _connectivity.IsConnected = false;

            Assert.Equal("fresh 1", await retention.GetData(expired, Source, "key"));
            Assert.Equal(1, _calls);
        }

        [Fact]
        public async Task DataSourceKeysUseTheirRetentionPolicyAndKey()
        {
            var retention = NewRetention();

            await retention.GetData(RetentionDataSourceKey.CasinoList, Source);
            // CasinoList's own retention policy still holds the first value. An explicit cache key
            // on the next line misses the cache and loads anew.
            Assert.Equal("fresh 1", await retention.GetData(RetentionDataSourceKey.CasinoList, Source));
            Assert.Equal("fresh 2", await retention.GetData(RetentionDataSourceKey.CasinoList, Source, cacheKey: "CasinoList-other"));
        }
    }
}
