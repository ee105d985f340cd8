/*
 * Holds the bundled settings as plain properties. One call to Initialize copies most of them into
 * two static settings holders and converts each second-count into a TimeSpan. Nothing reaches the
 * static holders before that call. A later call overwrites them with this object's current values,
 * and Initialize returns the same instance so the call can be chained.
 */
using System;
using Rank.API.Client.Configuration;

namespace Rank.Gardevex.Application.Core.Services
{
    /// <summary>
    /// The settings bundled as App.Config (read with XmlSerializer, one element per property).
    /// Initialize hands them to ApplicationSettings and the API client's ApiSettings.
    /// </summary>
    public class Configuration : IApplicationConfiguration
    {
        public string BaseAddress { get; set; }
        public string BaseOAuthTokenUrl { get; set; }
        public string BaseResAddress { get; set; }
        public string PokerBaseAddress { get; set; }
        public string PackageExperienceAddress { get; set; }
        public string CSLBaseAddress { get; set; }
        public string PrecompiledCacheBase { get; set; }
        public string ActiveFederationAddress { get; set; }
        public string Scope { get; set; }
        public string Realm { get; set; }
        public string AcsNamespace { get; set; }
        public bool UseEncryptedToken { get; set; }
        /// <summary>
        /// Passed on as a bare int, with no unit conversion, unlike the two timeout properties.
        /// </summary>
        public int TokenExpirationMargin { get; set; }
        public string WrapAssertionName { get; set; }
        public string WrapAssertionPassword { get; set; }
        public bool IgnoreTokenValidation { get; set; }

        /// <summary>
        /// How long an API request may take before it is aborted; zero would abort every request.
        /// </summary>
        public int TimeoutSeconds { get; set; }

        public string MediaBaseUrl { get; set; }
        public string RetentionPolicyUri { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Seconds for ApplicationSettings.WebRequestTimeout, kept separate from the API client's
        /// TimeoutSeconds.
        /// </summary>
        public int WebRequestTimeoutSeconds { get; set; }
        /// <summary>
        /// ForgottenCredentialsUrl, LivePokerUrl and RegistrationUrl are not copied by Initialize.
        /// Code reads them from this object through DefaultConfiguration, as the poker and
        /// registration pages do.
        /// </summary>
        public string ForgottenCredentialsUrl { get; set; }
        public string LivePokerUrl { get; set; }
        public string RegistrationUrl { get; set; }

        /// <summary>
        /// Copies values at the time of the call. Later changes to these properties do not reach
        /// the static settings until Initialize runs again.
        /// </summary>
        public IApplicationConfiguration Initialize()
        {
            ApplicationSettings.MediaBaseUrl = MediaBaseUrl;
            ApplicationSettings.RetentionPolicyUri = RetentionPolicyUri;
            ApplicationSettings.Version = Version;
            // TimeSpan.FromSeconds takes a double, so the int converts exactly: 90 becomes
            // 00:01:30.
            ApplicationSettings.WebRequestTimeout = TimeSpan.FromSeconds(WebRequestTimeoutSeconds);

            ApiSettings.BaseAddress = BaseAddress;
            ApiSettings.BaseOAuthTokenUrl = BaseOAuthTokenUrl;
            ApiSettings.BaseResAddress = BaseResAddress;
            ApiSettings.PokerBaseAddress = PokerBaseAddress;
            ApiSettings.PackageExperienceAddress = PackageExperienceAddress;
            ApiSettings.CSLBaseAddress = CSLBaseAddress;
            ApiSettings.PrecompiledCacheBase = PrecompiledCacheBase;
            ApiSettings.ActiveFederationAddress = ActiveFederationAddress;
            ApiSettings.Scope = Scope;
            ApiSettings.Realm = Realm;
            ApiSettings.AcsNamespace = AcsNamespace;
            ApiSettings.UseEncryptedToken = UseEncryptedToken;
            ApiSettings.TokenExpirationMargin = TokenExpirationMargin;
            ApiSettings.WrapAssertionName = WrapAssertionName;
            ApiSettings.WrapAssertionPassword = WrapAssertionPassword;
            ApiSettings.IgnoreTokenValidation = IgnoreTokenValidation;
            // Converts the same way as WebRequestTimeoutSeconds, for example 30 gives a 30-second
            // TimeSpan.
            ApiSettings.Timeout = TimeSpan.FromSeconds(TimeoutSeconds);

            return this;
        }
    }
}
