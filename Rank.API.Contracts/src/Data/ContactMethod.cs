/*
 * Lists the channels a customer can be contacted through.
 */
namespace Rank.API.Contracts.Data
{
    public enum ContactMethod
    {
        Email,
        Post,
        SMS,
        Telephone
    }
}
