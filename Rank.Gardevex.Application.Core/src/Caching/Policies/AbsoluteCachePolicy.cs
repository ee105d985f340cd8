using System;

namespace Rank.Gardevex.Application.Core.Caching.Policies
{
    /// <summary>
    ///  cache policy for defining explicit dates when key expire
    /// </summary>
    public class AbsoluteCachePolicy : CachePolicyBase
    {
        /// <summary>
        /// instanise the instance with the datetime the key is meant to expire
        /// </summary>
        /// <param name="dateTime"></param>
        public AbsoluteCachePolicy(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        /// <summary>
        /// the absolute date that the key is not valid after
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// determine if the key is expired in the cache
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public override bool IsExpired(long timeStamp)
        {
            // The stored timestamp is ignored; expiry depends only on the current local time
            // passing the fixed date.
            return DateTime.Now > DateTime;
        }
    }
}
