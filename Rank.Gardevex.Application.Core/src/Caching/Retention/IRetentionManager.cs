/*
 * Defines the names of retention policies and data sources, and the retention service contract
 * that fetches data by cache policy or by data source key. Callers pass an async update delegate,
 * and can also pass a fallback, a cache key and whether expired data is acceptable, which defaults
 * to true.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Rank.Gardevex.Application.Core.Caching.Policies;

namespace Rank.Gardevex.Application.Core.Caching.Retention
{
    /// <summary>
    /// StringEnumConverter makes JSON hold member names rather than numbers, so renaming a member
    /// changes its serialized form, but reordering members does not.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RetentionPolicyKey
    {
        CasinoListPolicy,
        CasinoDetailsPolicy,
        EventsPolicy,
        InfoPolicy,
        TournamentPolicy,
        TournamentEntryPolicy,
        TournamentAllSitesPolicy,
        CashGamesPolicy,
        ExperiencePackagePolicy,
        FlightEntrantPolicy,
        OAuthTokenPolicy,
        MembershipNumberPolicy,
        MembershipNumberExpiredPolicy,
        PlaypointBalancePolicy,
        TournamentDetailsPolicy

    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum RetentionDataSourceKey
    {
        CasinoList,
        CasinoDetails,
        CasinoMedia,
        EventCategories,
        CategoryEvents,
        CasinoEvents,
        HelpInfo,
        LegalInfo,
        PlayPointsInfo,
        Tournaments,
        TournamentEntry,
        TournamentSites,
        PokerIDMapping,
        CashGames,
        FlightEntry,
        PackageExperience,
        OAuthToken,
        MembershipNumber,
        MembershipNumberExpired,
        PlaypointBalance,
        TournamentDetails

    }

    public interface IRetentionService
    {
        Task Initialize();

        RetentionPolicy CurrentPolicy { get; }

        Task<T> GetData<T>(CachePolicyBase cachePolicy, Func<Task<T>> update, string cacheKey = null, Func<T> fallBack = null, bool acceptExpired = true) where T : class;

        /// <summary>
        /// This overload takes fallBack before cacheKey, while the other takes them the other way
        /// round, so positional arguments cannot be swapped between them.
        /// </summary>
        Task<T> GetData<T>(RetentionDataSourceKey retentionDataSourceKey, Func<Task<T>> update, Func<T> fallBack = null, string cacheKey = null, bool acceptExpired=true) where T : class;

        Task ClearKey<T>(string key) where T : class;
    }
}
