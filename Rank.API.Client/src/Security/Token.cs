using System;

namespace Rank.API.Client.Security
{
    /// <summary>
    /// Describes a security token.
    /// </summary>
    public class Token
    {

        /// <summary>
        /// Gets a value that indicates whether this is a user or application level token.
        /// </summary>
        public bool UserLevel { get; set; }

        /// <summary>
        /// Gets the type of token.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets the token value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets the expiration of the token.
        /// </summary>
        public DateTime Expires { get; set; }
    }
}
