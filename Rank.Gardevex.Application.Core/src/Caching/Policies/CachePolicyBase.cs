namespace Rank.Gardevex.Application.Core.Caching.Policies
{
    /// <summary>
    /// Base caching policy class
    /// </summary>
    public abstract class CachePolicyBase
    {
        /// <summary>
        ///  determine if key is expired in the cache
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public abstract bool IsExpired(long timeStamp);
    }
}
