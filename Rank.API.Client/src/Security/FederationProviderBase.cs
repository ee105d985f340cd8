using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Rank.API.Client.Configuration;

namespace Rank.API.Client.Security
{
    /// <summary>
    /// A base class for all federation providers.
    /// </summary>
    public abstract partial class FederationProviderBase: IFederationProviderBase 
    {
        protected FederationProviderBase()
        {
        }

        /// <summary>
        /// Returns a request header
        /// </summary>
        /// <remarks>
        /// This implementation is very specific to the ACS implementation because it adds WRAP to the header.
        /// </remarks>
        /// <param name="token"></param>
        /// <returns></returns>
        public KeyValuePair<string, string> GetRequestHeader(Token token)
        {
            // Application-level tokens are sent with the WRAP scheme; user-level tokens switch to
            // OAuth for the SWT token type and to Bearer for any other type.
            string format = "WRAP {0}";

            if (token.UserLevel)
                format = token.Type == "http://schemas.xmlsoap.org/ws/2009/11/swt-token-profile-1.0"
                             ? "OAuth {0}"
                             : "Bearer {0}";

            // The header value is the scheme followed by one space and the raw token value, with
            // no further encoding.
            return new KeyValuePair<string, string>(
                "Authorization", string.Format(format, token.Value));
        }

        /// <summary>
        /// Logs out the current user by clearing the token and firing the LoggedOut event.
        /// </summary>
        public virtual void Logout()
        {
            // The token is cleared before LoggedOut fires, so handlers already see the provider as
            // signed out.
            Token = null;
            if (LoggedOut != null) 
                LoggedOut(this, new EventArgs());
        }

        /// <summary>
        /// Fires when a user has logged out.
        /// </summary>
        public event EventHandler LoggedOut;

        /// <summary>
        /// Initializes the provider by trying to load an existing token from the service descriptor. 
        /// </summary>
        public virtual void Initialize()
        {
            // When validation is ignored, no token is fetched and Token keeps whatever value it
            // had, possibly null.
            if (ApiSettings.IgnoreTokenValidation)
                return;

            // An existing token is kept only while its expiry lies beyond now plus the margin;
            // with a margin of 60 seconds, a token expiring in 30 seconds is replaced.
            if (Token != null)
                if (Token.Expires > DateTime.Now.AddSeconds(ApiSettings.TokenExpirationMargin)) 
                    return;

            // This blocks the calling thread until the application token arrives, and a failed
            // task surfaces here as an exception from Wait.
            Task<Token> task = GetApplicationToken();
            task.Wait();
            Token = task.Result;
        }

        /// <summary>
        /// Gets an application-level token from the ACS WRAP endpoint.
        /// </summary>
        protected async Task<Token> GetApplicationToken()
        {
            var body = string.Format("wrap_name={0}&wrap_password={1}&wrap_scope={2}",
                Uri.EscapeDataString(ApiSettings.WrapAssertionName ?? string.Empty),
                Uri.EscapeDataString(ApiSettings.WrapAssertionPassword ?? string.Empty),
                Uri.EscapeDataString(ApiSettings.Realm ?? string.Empty));
            var result = await Post(ApiSettings.AcsNamespace + "WRAPv0.9/", "application/x-www-form-urlencoded", body).ConfigureAwait(false);
            var values = ExtractWrapTokenValues(result);
            return new Token
            {
                UserLevel = false,
                Value = Uri.UnescapeDataString(values["wrap_access_token"]),
                Expires = DateTime.Now.AddSeconds(int.Parse(values["wrap_access_token_expires_in"]))
            };
        }

        /// <summary>
        /// Posts a body to the address and returns the text of the reply; an error status surfaces as
        /// the WebException of the request.
        /// </summary>
        protected static async Task<string> Post(string address, string contentType, string body)
        {
            var request = WebRequest.Create(address);
            request.Method = "POST";
            request.ContentType = contentType;
            var bytes = Encoding.UTF8.GetBytes(body);
            using (var stream = await request.GetRequestStreamAsync().ConfigureAwait(false))
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            using (var response = await request.GetResponseAsync().ConfigureAwait(false))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Parses the wrap token result from the ACS server.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private Dictionary<string, string> ExtractWrapTokenValues(string result)
        {
            // Each pair is split on every '=', so only the text between the first and second '='
            // becomes the value; a pair with no '=' throws, and a repeated key throws in
            // ToDictionary.
            Func<string, string[]> keyValuePairSplitter = s => s.Split('=');
            return result
                .Split('&')
                .ToDictionary(s => keyValuePairSplitter(s)[0], s => keyValuePairSplitter(s)[1]);
        }

        /// <summary>
        /// Gets the Token
        /// </summary>
        public Token Token { get; protected set; }

        /// <summary>
        /// Fires when the a user has logged in.
        /// </summary>
        public abstract event EventHandler LoggedIn;


    }
}
