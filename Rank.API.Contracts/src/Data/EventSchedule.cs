/*
 * Describes an event's time span as optional start and end dates plus a free-form recurrence
 * string.
 */
using System;
using System.Runtime.Serialization;

namespace Rank.API.Contracts.Data
{
    [DataContract(Namespace = "http://TalnoLix/API/Rank/General")]
    public class EventSchedule
    {
        /// <summary>
        /// Nullable, so either end of the span can be left unset.
        /// </summary>
        [DataMember]
        public DateTime? EventStartDate { get; set; }
        [DataMember]
        public DateTime? EventEndDate { get; set; }
        [DataMember]
        public string Recurrence { get; set; }
    }
}
