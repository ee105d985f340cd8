using System.Linq;
using System.Threading.Tasks;

namespace Rank.API.Client.Security
{
    /// <summary>
    /// The base interface for federation providers that use the identity 
    /// provider credentials form.  This method requires the consuming application
    /// to request the user's credentials.
    /// </summary>
    public interface IActiveFederationProvider: IFederationProviderBase
    {
        /// <summary>
        /// Requests a token from the identity provider server.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        Task<Token> GetToken(string userName, string password, bool encrypted);

        /// <summary>
        /// Requests a log in from the given provider.  
        /// </summary>
        /// <remarks>
        /// The provider will failover to anonymous if the credentials are null or empty.
        /// </remarks>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        void Login(string userName, string password);
    }
}
