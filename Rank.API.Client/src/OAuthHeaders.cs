/*
 * Builds the Authorization headers for the OAuth flow. The constructor fills a Basic header from
 * the client credentials for the token request, and SetPostTokenHeaders later fills a second
 * collection from a received token for the calls that follow. Both collections live as long as the
 * instance, so the post-token headers stay empty until SetPostTokenHeaders has run.
 */
using System;
using System.Text;
using System.Net;
using Rank.API.Extended.Contracts;

namespace Rank.API.Client
{
    public class OAuthHeaders
    {
        private const string AUTHORIZATION_KEY = "Authorization";
        private string _clientId { get { return "YOUR_CLIENT_ID"; } }
        private string _clientSecret { get { return "YOUR_CLIENT_SECRET"; } }

        WebHeaderCollection tokenHeaders = new WebHeaderCollection();
        WebHeaderCollection postTokenHeaders = new WebHeaderCollection();
       
        public OAuthHeaders()
        {
            // Joins id and secret with a colon, takes the UTF-8 bytes and Base64-encodes them,
            // which is the form Basic authentication expects.
            byte[] plainTextByteArray = System.Text.Encoding.UTF8.GetBytes(_clientId + ":" + _clientSecret);
            string encodedCredentials = Convert.ToBase64String(plainTextByteArray);
            string value = string.Format("{0} {1}", "Basic ", encodedCredentials);
            tokenHeaders[AUTHORIZATION_KEY] = value;
        }

        public WebHeaderCollection GetTokenHeaders()
        {
            if (tokenHeaders != null)
                return tokenHeaders;
            else
                throw new NullReferenceException("No Web Header for OAuth token");
        }

        public WebHeaderCollection GetPostTokenHeaders()
        {
            if (postTokenHeaders != null)
                return postTokenHeaders;
            else
               throw new NullReferenceException("No token for Web Header");
        }

        public void SetPostTokenHeaders(AuthToken token)
        {
            // The value is the token type, a space, then the access token; for a Bearer token it
            // reads Bearer followed by the token, and a null token throws here.
            string value = string.Format("{0} {1}", token.token_type, token.access_token);
            postTokenHeaders[AUTHORIZATION_KEY] = value;
        }
    }
}
