using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Rank.Gardevex.Application.Core.Caching.Retention
{
    public partial class RetentionService
    {
        /// <summary>
        /// Fetches the policy JSON from RetentionPolicyUri; a failure or an error status throws, so
        /// Initialize falls back to the cached or the built-in policy.
        /// </summary>
        private async Task<string> DownloadPolicy()
        {
            using (var client = new HttpClient())
            {
                if (ApplicationSettings.WebRequestTimeout > TimeSpan.Zero)
                    client.Timeout = ApplicationSettings.WebRequestTimeout;

                return await client.GetStringAsync(ApplicationSettings.RetentionPolicyUri);
            }
        }
    }
}
