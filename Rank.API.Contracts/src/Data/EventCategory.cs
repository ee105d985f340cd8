namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// A category of events.
    /// </summary>
    public class EventCategory
    {
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
    }
}
