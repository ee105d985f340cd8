using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rank.API.Extended.Contracts;

namespace Rank.API.Extended.Contracts
{
    /// <summary>
    /// Class to get the OAuth2 token and the 8 digit membership number if 16 was sent in
    /// </summary>
    public interface IOAuthProxy
    {  
        Task<AuthToken> GetToken();
        /// <summary>
        /// The card number may be 16 digits; the result holds the 8-digit membership number.
        /// </summary>
        Task<MembershipNumber> GetMembershipNumber(AuthToken token, string cardNo, string dateOfBirth);
        /// <summary>
        /// Needs a token from GetToken.
        /// </summary>
        Task<PlaypointBalance> GetPlaypointBalance(AuthToken token, string membershipNumber);
       
    }
}
