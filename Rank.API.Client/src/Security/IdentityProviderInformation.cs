using System.Runtime.Serialization;

namespace Rank.API.Client.Security
{
    /// <summary>
    /// Describes an identity provider that can be used for sign-in.
    /// </summary>
    [DataContract]
    public class IdentityProviderInformation
    {

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets the login URL for this sign-in provider.
        /// </summary>
        [DataMember]
        public string LoginUrl { get; set; }

        /// <summary>
        /// Gets the sign-in image for this provider.
        /// </summary>
        [DataMember]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets the e-mail suffixes for this provider.
        /// </summary>
        [DataMember]
        public string[] EmailAddressSuffixes { get; set; }
    }
}
