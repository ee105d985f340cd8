/*
 * Holds the channel and restaurant identifiers as a data contract; both are required, so
 * deserializing a message without either fails.
 */
using System.Runtime.Serialization;

namespace Rank.API.Contracts.Data
{
    [DataContract(Namespace = "http://TalnoLix/API/Rank/General")]
    public class BookATableConnectionDetails
    {
        [DataMember( IsRequired =true)]
        public string ChannelId { get; set; }
        [DataMember(IsRequired = true)]
        public string RestaurantId { get; set; }
    }
}
