/*
 * Declares the contract for reading, writing and removing typed cache entries by string key, each
 * under an optional policy, along with shared key name constants.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Caching.Store;

namespace Rank.Gardevex.Application.Core.Caching
{
    public interface ICacheService
    {
        /// <summary>
        /// The miss delegate receives an Action&lt;CachePolicyBase&gt; and returns the value; the
        /// class constraint limits every entry to reference types.
        /// </summary>
        Task<T> Get<T>(string key, Func<Action<CachePolicyBase>, Task<T>> onMissCache, CachePolicyBase policyBase = null) where T : class;

        Task<T> Get<T>(string key, Func<Action<CachePolicyBase>, T> onMissCache, CachePolicyBase policyBase = null) where T : class;

        Task<T> Get<T>(string key, T valueObj, CachePolicyBase policyBase = null) where T : class;

        Task Set<T>(string key, T valueObj, CachePolicyBase policyBase = null) where T : class;

        Task Remove<T>(string key) where T : class;
    }

    public static class CacheKeys
    {
        public const string FavouriteCasinos = "FavouriteCasinos";
    }
}
