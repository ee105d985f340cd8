using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Garlanix.API.Client.Configuration;

namespace Garlanix.API.Client.Security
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
