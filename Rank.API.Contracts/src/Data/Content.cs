using System;

namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// Published content with the period it is valid in.
    /// </summary>
    public class Content : EntityBase
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
