using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using System.Globalization;
using Rank.API.Client.Configuration;

namespace Rank.API.Client.Security
{
    /// <summary>
    /// The base class for federation providers that us the passive sign-in method.
    /// </summary>
    public class PassiveFederationProvider:FederationProviderBase
    {
        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the FederationProviderBase class
        /// </summary>
        public PassiveFederationProvider()
        {
            // The realm is escaped because it is placed inside a query string.
            _identityProviderListServiceEndpoint =
                string.Format("{0}/v2/metadata/IdentityProviders.js?protocol=wsfederation&realm={1}&version=1.0",
                              ApiSettings.AcsNamespace,
                              Uri.EscapeDataString(ApiSettings.Realm));
        }

        /// <summary>
        /// This method returns the token from the passive response HTML.
        /// </summary>
        /// <param name="passiveFederationResponse"></param>
        /// <returns></returns>
        public Token ParseResponseHtml(string passiveFederationResponse)
        {
            // parse the html response to find the "RequestSecurityTokenResponse"
            Regex binarySecurityTokenTag = new Regex(string.Format(@"<[^:]*:?{0}[ ]?[^>]*>(.*?)</[^:]*:?{0}>", "BinarySecurityToken"));
            // If no BinarySecurityToken element is found, the group value is empty and decoding
            // yields an empty token value.
            var securityTokenMatch = binarySecurityTokenTag.Match(passiveFederationResponse);
            var securityToken = securityTokenMatch.Groups[1].Value;

            // "Decode" the RequestSecurityTokenResponse
            byte[] buffer = Convert.FromBase64String(securityToken);
            // The token is decoded from Base64 and kept as UTF-8 text, and that text becomes the
            // Value sent in the request header.
            string encodedToken = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

            // The response token is xml-encoded
            // Parse out the expiration and type and do so in a culture-aware manner.
            Regex expiresNode = new Regex(string.Format(@"<[^:]*:?{0}[ ]?[^>]*>(.*?)</[^:]*:?{0}>", "Expires"));
            // Expires and TokenType are read from the outer response rather than the decoded
            // token, and the expiry is parsed with the device culture, so its format must match
            // that culture or Parse throws.
            var expires =
                DateTime.Parse(expiresNode.Match(passiveFederationResponse).Groups[1].Value,
                               CultureInfo.CurrentCulture);
            Regex tokenTypeNode = new Regex(string.Format(@"<[^:]*:?{0}[ ]?[^>]*>(.*?)</[^:]*:?{0}>", "TokenType"));
            string type = tokenTypeNode.Match(passiveFederationResponse).Groups[1].Value;

            // Tokens parsed here are always user-level, so GetRequestHeader uses OAuth or Bearer
            // for them, never WRAP.
            return new Token { Type = type, Value = encodedToken, Expires = expires, UserLevel = true };
        }

        private readonly string _identityProviderListServiceEndpoint;
        #endregion


        /// <summary>
        /// Fires when a user has logged in.
        /// </summary>
        public override event EventHandler LoggedIn;

    }
}
