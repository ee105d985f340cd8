/*
 * Holds the settings for token-based sign-in: base and federation addresses, scope, realm, a
 * namespace, a wrap assertion name and password, an encrypted-token flag and an integer expiration
 * margin. Every member is read-write.
 */
namespace Rank.Gardevex.Application.Core.Services
{
    public interface IApplicationConfiguration
    {
        string WrapAssertionName { get; set; }
        string BaseAddress { get; set; }
        string ActiveFederationAddress { get; set; }
        string Scope { get; set; }
        string Realm { get; set; }
        string AcsNamespace { get; set; }
        bool UseEncryptedToken { get; set; }
        int TokenExpirationMargin { get; set; }
        string WrapAssertionPassword { get; set; }
    }
}
