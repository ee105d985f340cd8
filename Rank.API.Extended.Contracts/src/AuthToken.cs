/*
 * Holds the access_token, expires_in and token_type values that IOAuthProxy.GetToken returns and
 * that its other calls take back as input.
 */
using Newtonsoft.Json;

namespace Rank.API.Extended.Contracts
{
    public class AuthToken
    {
        
        public AuthToken()
        {
        }

        public string access_token {
            get;
            set;
        }

        public int expires_in{
            get;
            set;
        }

        public string token_type
        {
            get;
            set;
        }
    }
}
