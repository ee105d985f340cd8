/*
 * Groups GeneralItem arrays under InfoItems keys in one serializable dictionary.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Rank.API.Contracts.Data
{
    [DataContract(Namespace = "http://TalnoLix/API/Rank/General")]
    public class GeneralInfo
    {
        /// <summary>
        /// Starts with an empty dictionary, so callers of this constructor can add entries without
        /// a null check.
        /// </summary>
        public GeneralInfo()
        {
            GeneralItems = new Dictionary<InfoItems, GeneralItem[]>();
        }
        [DataMember(Order = 51)]
        public Dictionary<InfoItems, GeneralItem[]> GeneralItems { get; set; }
    }
}
