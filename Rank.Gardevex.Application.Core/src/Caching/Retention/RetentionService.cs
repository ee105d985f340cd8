/*
 * Serves cached data through a cache service, refreshing it with a caller-supplied update delegate
 * when the cache asks for one, and falling back first to expired cached data and then to a
 * fallback delegate when the refresh fails. The key-based GetData overload turns a data source key
 * into a cache policy from CurrentPolicy and hands off to the policy-based overload. Initialize
 * loads CurrentPolicy itself through that same path, with the default policy as fallback. Only
 * after that does a failed refresh raise a network warning, once per page type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Newtonsoft.Json;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Caching.Retention
{
    public partial class RetentionService : IRetentionService
    {
        /// <summary>
        /// Stays false until Initialize has stored a policy, so a failed policy download never
        /// shows a warning box.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Null until Initialize finishes, and CurrentPolicy reads through to
        /// RetentionPolicy.Default until then.
        /// </summary>
        private RetentionPolicy _currentPolicy;

        public RetentionService()
        {
        }

        public RetentionPolicy CurrentPolicy
        {
            get { return _currentPolicy ?? RetentionPolicy.Default; }
            private set { _currentPolicy = value; }
        }

        [Unity.Dependency]
        public ICacheService Cache { get; set; }

        [Unity.Dependency]
        public IConnectivityService ConnectivityService { get; set; }

        public Task ClearKey<T>(string key) where T : class
        {
            return Cache.Remove<T>(key);
        }

        /// <summary>
        /// The refresh delegate runs only when the cache calls it; if it never does, prefix stays
        /// null and later becomes "C_". Otherwise the prefix records where the data came from: an
        /// empty string for a fresh update, "E_" for expired cache and "P_" for the fallback. The
        /// fallback is reached only when acceptExpired is true. When neither expired data nor a
        /// fallback value is available, the update's exception comes out of this call.
        /// </summary>
        public async Task<T> GetData<T>(CachePolicyBase cachePolicy, Func<Task<T>> update, string cacheKey = null,
            Func<T> fallBack = null, bool acceptExpired = true) where T : class
        {
            string prefix = null;
            string warningMessage = null;

            var data =
                await
                    Cache.Get<T>(cacheKey,
                        async changeOriginalPolicy =>
                        {
                            Exception exception;

                            try
                            {
                                // Being offline is treated as a failed update, so it takes the
                                // same fallback path.
                                if (!ConnectivityService.IsConnected)
                                    throw new Exception("Not connected to the internet.");

                                var freshData = await update();

                                if (prefix == null)
                                    prefix = String.Empty;

                                if (warningMessage == null)
                                    warningMessage = String.Empty;

                                return freshData;
                            }
                            catch (Exception ex)
                            {
                                exception = ex;
                            }

                            // By this point, we have failed to get fresh data.
                            // If we're configured to serve expired data where we can, we'll try to retrieve it from the cache

                            changeOriginalPolicy(new AbsoluteCachePolicy(DateTime.Today.AddHours(24)));

                            // The policy change above sets the original entry to expire at the
                            // start of tomorrow: a call at 15:00 on any day gives 00:00 of the
                            // next day. The expired copy is then read under the same key with a
                            // DateTime.MaxValue expiry.
                            if (acceptExpired)
                            {
                                var policy = new AbsoluteCachePolicy(DateTime.MaxValue);
                                var expiredData = await Cache.Get<T>(cacheKey,
                                    changeExpiredPolicy =>
                                    {
                                        // When we can't get new data nor can we expire
                                        if (fallBack != null)
                                        {
                                            var fallbackData = fallBack();

                                            if (prefix == null)
                                                prefix = "P_";

                                            if (warningMessage == null)
                                                warningMessage = "You see local data, which is likely outdated.";

                                            return fallbackData;
                                        }

                                        return null;
                                    },
                                    policy);

                                if (expiredData != null)
                                {
                                    if (prefix == null)
                                        prefix = "E_";

                                    if (warningMessage == null)
                                        warningMessage = "You see cached data, which might be outdated.";

                                    return expiredData;
                                }
                            }

                            // Reached when acceptExpired is false, or when the expired read
                            // produced null.
                            throw exception;
                        }, cachePolicy);

            if (prefix == null)
                prefix = "C_";

            // A fresh update sets an empty message, so only expired or fallback results can warn.
            if (_initialized && !string.IsNullOrEmpty(warningMessage))
            {
                // ServerErrorPresented keeps every page type already warned, so each page type
                // sees the box at most once, shown on the main thread.
                if (NavigationManager.CurrentPage != null &&
                    !Pages.PageBase.ServerErrorPresented.Contains(NavigationManager.CurrentPage.GetType()))
                {
                    Pages.PageBase.ServerErrorPresented.Add(NavigationManager.CurrentPage.GetType());
                    Device.BeginInvokeOnMainThread(
                        () =>
                        {
                            NavigationManager.Current.ShowMessageBox("Network connectivity problem", warningMessage,
                                "OK");
                        });
                }
            }

            // Transform returns the data unchanged, so prefix does not alter the result.
            return Transform(data, prefix);
        }

        public Task<T> GetData<T>(RetentionDataSourceKey retentionDataSourceKey, Func<Task<T>> update,
            Func<T> fallBack = null,
            string cacheKey = null, bool acceptExpired = true) where T : class
        {
            // An unknown key resolves through the built-in defaults.
            var policyItem = CurrentPolicy.GetByDataSourceKey(retentionDataSourceKey);
            var cachePolicy = policyItem.ToCachePolicy();

            // Without an explicit cacheKey the key's ToString text is used, so calls with the same
            // data source key share one entry.
            if (string.IsNullOrEmpty(cacheKey))
                cacheKey = retentionDataSourceKey.ToString();

            return GetData(cachePolicy, update, cacheKey, fallBack, acceptExpired);
        }

        private static T Transform<T>(T data, string prefix) where T : class
        {
            return data;
        }

        public async Task Initialize()
        {
            var cacheKey = GetType().Name;
            var cachePolicy = new AbsoluteCachePolicy(DateTime.MinValue);

            // With RetentionPolicy.Default as the fallback, a failed download with no cached
            // policy still leaves a usable policy.
            CurrentPolicy = await GetData(cachePolicy, GetPolicyAsync, cacheKey, () => RetentionPolicy.Default);
            _initialized = true;
        }

        private async Task<RetentionPolicy> GetPolicyAsync()
        {
            // Json.NET turns the downloaded text into the policy; a parse exception counts as a
            // failed update in GetData.
            var json = await DownloadPolicy();
            return JsonConvert.DeserializeObject<RetentionPolicy>(json);
        }
    }
}
