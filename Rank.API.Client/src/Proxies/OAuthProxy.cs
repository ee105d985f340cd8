/*
 * Calls the OAuth endpoints. GetToken requests a token with the client-credential parameters and
 * Basic headers, then stores the result in the shared headers field. The membership and Playpoint
 * calls send a caller-supplied token as their Authorization header. Token and resource calls go to
 * different base addresses taken from ApiSettings.
 */
using System.Threading.Tasks;
using Rank.API.Client.Configuration;
using Rank.API.Client.Security;
using Rank.API.Extended.Contracts;

namespace Rank.API.Client.Proxies
{
    public class OAuthProxy : ProxyBase, IOAuthProxy
    {
        #region Properties
        /// <summary>
        /// Every GetToken call on this proxy shares this field, and each successful call overwrites
        /// its post-token Authorization value.
        /// </summary>
        OAuthHeaders headers = new OAuthHeaders();
        #endregion

        public OAuthProxy(FederationProviderBase federationProvider)
            : base(federationProvider)
        {
        }

        public Task<AuthToken> GetToken()
        {
            OAuthParameters parameters = new OAuthParameters();
            Task<AuthToken> tokenTask = CallAuthApi<AuthToken>(Routes.GetOAuthToken, ApiSettings.BaseOAuthTokenUrl, parameters, null, headers.GetTokenHeaders());
            // Reading Result blocks until the token call completes and throws if it failed.
            headers.SetPostTokenHeaders(tokenTask.Result);
            // The task returned here is already complete, since its Result was read above.
            return tokenTask;
        }

        public Task<MembershipNumber> GetMembershipNumber(AuthToken token, string cardNo, string dateOfBirth)
        {
            // Headers are built per call, so parallel calls with different tokens keep their
            // own Authorization value.
            OAuthHeaders callHeaders = new OAuthHeaders();
            callHeaders.SetPostTokenHeaders(token);
            return CallAuthApi<MembershipNumber>(Routes.GetMembershipNumber(cardNo,dateOfBirth), ApiSettings.BaseResAddress, null, null, callHeaders.GetPostTokenHeaders());
        }

        public Task<PlaypointBalance> GetPlaypointBalance(AuthToken token, string membershipNumber)
        {
            OAuthHeaders callHeaders = new OAuthHeaders();
            callHeaders.SetPostTokenHeaders(token);
            return CallAuthApi<PlaypointBalance>(Routes.GetPlaypointBalance(membershipNumber), ApiSettings.BaseResAddress, null, null, callHeaders.GetPostTokenHeaders());
        }
    }
}
