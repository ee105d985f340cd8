/*
 * Declares an async keyed store for reference-type values, which come back wrapped in CacheItem,
 * with removal by key and full clearing.
 */
using System.Threading.Tasks;

namespace Rank.Gardevex.Application.Core.Caching.Store
{
    public interface ICachingStore
    {
        Task Set<T>(string key, T value) where T : class;

        Task<CacheItem<T>> Get<T>(string key) where T : class;

        Task Remove(string key);

        Task Clear();
    }
}
