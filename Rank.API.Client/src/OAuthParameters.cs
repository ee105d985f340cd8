/*
 * Holds the grant type and scope sent with the OAuth token request; a new instance starts with the
 * client_credentials grant and the default scope, and either can be overwritten.
 */
namespace Rank.API.Client
{
    public class OAuthParameters
    {
        private const string DEFAULT_GRANT_TYPE = "client_credentials";
        private const string DEFAULT_SCOPE = "example-app-res";

        public OAuthParameters()
        {
            grant_type = DEFAULT_GRANT_TYPE;
            scope = DEFAULT_SCOPE;
        }

        public string grant_type { get; set; }
        public string scope { get; set; }
    }
}
