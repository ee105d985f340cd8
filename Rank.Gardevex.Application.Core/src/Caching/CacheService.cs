/*
 * Caches objects in an ICachingStore under keys of the form "TypeName-key" and keeps one expiry
 * policy per type. Get reads the store and returns the value when it is non-null and the type's
 * policy says it is not expired. Otherwise Get calls the loader, writes its result, even null,
 * back to the store and returns it. The two other Get overloads wrap their loader or value into
 * the asynchronous form. Set and Remove use the same composite keys.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Caching.Store;

namespace Rank.Gardevex.Application.Core.Caching
{
	public class CacheService : ICacheService
	{
		private readonly Dictionary<Type, CachePolicyBase> _policies;
		private readonly ICachingStore _store;

		public CacheService(ICachingStore store)
		{
			_store = store;
			_policies = new Dictionary<Type, CachePolicyBase> ();
		}

		public async Task<T> Get<T>(string key, Func<Action<CachePolicyBase>, Task<T>> onMissCache, CachePolicyBase policyBase = null) where T : class
		{
			var type = typeof (T);
			var typeName = type.Name;
			InsertOrUpdatePolicy<T>(policyBase);
			
			var currentPolicy = _policies[type];
			// Only the type's short Name is used, so Get<User>("1") reads "User-1", and types of
			// the same name in different namespaces share entries.
			var compositeKey = string.Format ("{0}-{1}", typeName, key);
			var cacheObj = await _store.Get<T>(compositeKey);
			// A stored null value counts as a miss, and so does a timestamp the policy rejects.
			if (cacheObj != null && cacheObj.Value != null && !currentPolicy.IsExpired(cacheObj.TimeStamp))
				return cacheObj.Value;

			// The loader receives InsertOrUpdatePolicy<T> so it can replace T's policy. With no
			// loader, null is stored and returned.
			var value = onMissCache != null ? await onMissCache (InsertOrUpdatePolicy<T>) : null;
			await _store.Set(compositeKey, value);
			return value;
		}

		public Task<T> Get<T>(string key, Func<Action<CachePolicyBase>, T> onCacheMiss = null, CachePolicyBase policyBase = null) where T : class
		{
			// The loader is handed the policy setter, as the asynchronous loader is.
			return Get(key, p=> onCacheMiss != null? Task.FromResult(onCacheMiss(p)) : Task.FromResult((T)null), policyBase);
		}

		/// <summary>
		/// valueObj counts as the loaded value, so it is written and returned only on a miss, and a
		/// fresh cached value wins over it.
		/// </summary>
		public Task<T> Get<T>(string key, T valueObj, CachePolicyBase policyBase = null) where T : class
		{
			return Get(key, p=> valueObj, policyBase);
		}

		public Task Set<T> (string key, T valueObj, CachePolicyBase policyBase = null) where T : class
		{
			var type = typeof(T);
			var typeName = type.Name;
			InsertOrUpdatePolicy<T>(policyBase);
			var compositeKey = string.Format ("{0}-{1}", typeName, key);
			return _store.Set(compositeKey, valueObj);
		}

		/// <summary>
		/// The first call for a type fixes its policy, either the one passed or
		/// RelativeCachePolicy.Default. Later calls replace it only when a non-null policy is
		/// passed, so leaving it out keeps the current one.
		/// </summary>
		private void InsertOrUpdatePolicy<T>(CachePolicyBase policyBase) where T : class
		{
			var type = typeof (T);
			if (!_policies.ContainsKey (type))
			{
				_policies.Add(type, policyBase ?? RelativeCachePolicy.Default);
			}
			else if (policyBase != null)
			{
				_policies[type] = policyBase;
			}
		}

		/// <summary>
		/// Removes an item from the cache via unique item key
		/// </summary>
		public Task Remove<T>(string key) where T : class
		{
			var type = typeof(T);
			var typeName = type.Name;
			var compositeKey = string.Format ("{0}-{1}", typeName, key);
			return _store.Remove (compositeKey);
		}

		public void Clear()
		{
			_store.Clear ();
		}
	}
}
