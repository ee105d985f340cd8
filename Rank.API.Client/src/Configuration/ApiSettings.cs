/*
 * Static, mutable settings that the rest of the client reads directly. ProxyBase reads BaseAddress
 * again on every call, while ActiveFederationProvider copies ActiveFederationAddress, AcsNamespace
 * and Scope in its constructor, so later changes do not reach an existing provider.
 */
using System;

namespace Rank.API.Client.Configuration
{
    public static class ApiSettings
    {
        /// <summary>
        /// Route.Path is appended to this value with no separator, and resources such as "Customer"
        /// have no leading slash, so the value needs a trailing slash.
        /// </summary>
        public static string BaseAddress { get; set; }
        public static string BaseOAuthTokenUrl { get; set; }
        public static string BaseResAddress { get; set; }
        public static string PokerBaseAddress { get; set; }
        public static string PackageExperienceAddress { get; set; }
        public static string CSLBaseAddress { get; set; }
        public static string PrecompiledCacheBase { get; set; }
        public static string ActiveFederationAddress { get; set; }
        public static string Scope { get; set; }
        public static string Realm { get; set; }
        /// <summary>
        /// ActiveFederationProvider appends its endpoint suffix directly to this value, so it also
        /// needs a trailing slash.
        /// </summary>
        public static string AcsNamespace { get; set; }
        public static bool UseEncryptedToken { get; set; }
        public static int TokenExpirationMargin { get; set; }
        public static string WrapAssertionName { get; set; }
        public static string WrapAssertionPassword { get; set; }
        public static TimeSpan Timeout { get; set; }
        public static bool IgnoreTokenValidation { get; set; }
    }
}
