namespace Rank.API.Client.Proxies
{
    /// <summary>
    /// Marks the proxies of the API client.
    /// </summary>
    public interface IProxy
    {
    }
}
