/*
 * Extends GeneralItem with a list of child GeneralItem entries, so items can nest into a tree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Rank.API.Contracts.Data
{
    [DataContract(Namespace = "http://TalnoLix/API/Rank/General")]
    public class ContainerItem : GeneralItem
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        [DataMember]
        public List<GeneralItem> Items { get; set; }
    }
}
