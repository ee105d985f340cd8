/*
 * Card registration request holding two URLs, one for errors and one for success.
 */
using Rank.API.Contracts.Data;

namespace Rank.API.Contracts.Transfer
{
    public class CardRegistrationRequest : Request
    {
        public string ErrorUrl { get; set; }
        public string SuccessUrl { get; set; }
    }
}
