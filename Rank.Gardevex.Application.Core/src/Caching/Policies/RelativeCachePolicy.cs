using System;

namespace Rank.Gardevex.Application.Core.Caching.Policies
{
    /// <summary>
    /// cache policy for defining relative dates when keys expire
    /// </summary>
    public class RelativeCachePolicy : CachePolicyBase
    {
        /// <summary>
        /// dummy time for an infinite duration
        /// </summary>
        public static TimeSpan InfiniteDuration = TimeSpan.MaxValue;

        /// <summary>
        /// Cache duration for infinite lifetime
        /// </summary>
        public static readonly RelativeCachePolicy Infinite = new RelativeCachePolicy(InfiniteDuration);

        /// <summary>
        /// Cache duration for default 24 hours lifetime
        /// </summary>
        public static readonly RelativeCachePolicy Default = new RelativeCachePolicy(TimeSpan.FromHours(24));

        /// <summary>
        /// instanise the instance with the relative time the key is meant to expire
        /// </summary>
        /// <param name="duration"></param>
        public RelativeCachePolicy(TimeSpan duration)
        {
            Duration = duration;
        }

        /// <summary>
        /// the relative time for the cached duration that the key is valid for
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// determine if the key is expired in the cache
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public override bool IsExpired(long timeStamp)
        {
            // TimeSpan.MaxValue.Ticks is long.MaxValue, so adding it to a timestamp would
            // overflow; this check returns early to avoid that.
            if (Duration == InfiniteDuration)
            {
                return false;
            }

            // Example: stored at tick 1,000 with a 500-tick duration, the entry counts as expired
            // from tick 1,500 inclusive. Any duration near MaxValue other than InfiniteDuration
            // can still overflow here.
            return timeStamp + Duration.Ticks <= DateTime.Now.Ticks;
        }
    }
}
