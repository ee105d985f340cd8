namespace Rank.API.Contracts.Transfer
{
    /// <summary>
    /// Empty base type for request payloads.
    /// </summary>
    public class Request
    {
    }
}
