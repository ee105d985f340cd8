using System;
using System.Collections.Generic;

namespace Rank.API.Client.Security
{
    /// <summary>
    /// The interface for federation providers that use the identity provider
    /// unique website.  This implies the user is redirected and some browser
    /// means is used (web view etc.) to actually perform the user sign-in.
    /// </summary>
    public interface IFederationProviderBase
    {

        /// <summary>
        /// Returns a request header for the given token.
        /// </summary>
        /// <param name="token"></param>
        /// <remarks>
        /// This is here becase different federation provider require different header information 
        /// when sent to the service beyond that specified in the token type.  This is an extension point,
        /// not something that should be implemented by developers.
        /// </remarks>
        /// <returns></returns>
        KeyValuePair<string, string> GetRequestHeader(Token token);

        /// <summary>
        /// Initializes the federation provider.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets the security token for the authenticated user.
        /// </summary>
        Token Token { get; }

        /// <summary>
        /// Logs out the user by discarding the token.
        /// </summary>
        void Logout();

        /// <summary>
        /// Fires when the user has been successfully logged in.
        /// </summary>
        event EventHandler LoggedIn;

        /// <summary>
        /// Fires when the user has logged out.
        /// </summary>
        event EventHandler LoggedOut;

    }
}
