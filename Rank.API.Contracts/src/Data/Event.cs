/*
 * Extends Content with the casino number, category, schedule, Facebook link and a start time held
 * as text.
 */
namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// An event at a casino.
    /// </summary>
    public class Event : Content
    {
        public int CasinoNumber { get; set; }
        public string Category { get; set; }
        public EventSchedule EventSchedule { get; set; }
        public string EventStartTime { get; set; }
        public string EventFacebookUrl { get; set; }
    }
}
