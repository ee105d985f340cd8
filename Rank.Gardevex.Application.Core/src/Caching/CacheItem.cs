/*
 * Pairs a cached value with the timestamp that CacheService checks against a policy for expiry.
 */
namespace Rank.Gardevex.Application.Core.Caching
{
	public class CacheItem<T> where T : class
	{
		public CacheItem(long timeStamp, T value = null)
		{
			TimeStamp = timeStamp;
			Value = value;
		}

		public long TimeStamp { get; set; }
		public T Value { get; set;}
	}
}
