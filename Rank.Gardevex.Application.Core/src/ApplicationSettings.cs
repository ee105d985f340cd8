using System;

namespace Rank.Gardevex.Application.Core
{
    /// <summary>
    /// simple application setings class.
    /// these settings are set from application initialization methods
    /// once set they can be retrieved throughout the app
    /// </summary>
    public static class ApplicationSettings
    {
        /// <summary>
        /// absolute url for media assets
        /// </summary>
        public static string MediaBaseUrl { get; set; }

        /// <summary>
        /// Absolute Url used for privacy policy management
        /// </summary>
        public static string RetentionPolicyUri { get; set; }

        /// <summary>
        /// the 'marketing' version of the application
        /// e.g. iPhone version 12.3.5 icr
        /// </summary>
        public static string Version { get; set; }

        /// <summary>
        /// the time the session will be inactive for, until it is considered timed out
        /// after this time the session will be cleared and the user will need to login again to access secure resources
        /// </summary>
        public static TimeSpan SessionTimeoutSeconds
        {
            // Always 1200 seconds, whatever the property name suggests; there is no setter, so it
            // cannot be changed at startup.
            get
            {
                return TimeSpan.FromSeconds(1200); // 20 minutes
            }
        }

        /// <summary>
        /// default web request timeout
        /// </summary>
        public static TimeSpan WebRequestTimeout { get; set; }
    }
}
