/*
 * Decides whether a cache entry, given its creation time in ticks, has expired under an optional
 * cut-off date and an optional lifetime. Either condition alone marks it expired, and with neither
 * set every entry counts as expired.
 */
using System;

namespace Rank.Gardevex.Application.Core.Caching.Policies
{
    public class CombinedCachePolicy : CachePolicyBase
    {
        public CombinedCachePolicy(DateTime? dateTime, TimeSpan? duration)
        {
            DateTime = dateTime;
            Duration = duration;
        }

        public TimeSpan? Duration { get; private set; }
        public DateTime? DateTime { get; set; }

        public override bool IsExpired(long timeStamp)
        {
            if(!Duration.HasValue && !DateTime.HasValue)
                return true;

            var expiredByDate = false;
            if(DateTime.HasValue)
                expiredByDate = DateTime.HasValue && new System.DateTime(timeStamp) < DateTime;

            var expiredByDuration = false;
            if(Duration.HasValue)
                expiredByDuration = timeStamp + Duration.Value.Ticks <= System.DateTime.Now.Ticks;

            return expiredByDate || expiredByDuration;
        }
    }
}
