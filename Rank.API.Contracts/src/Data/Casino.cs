/*
 * Carries one casino's listing data; it inherits change notification from EntityBase, but these
 * auto-properties never raise it themselves.
 */
namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// A casino as listed by the casino finder.
    /// </summary>
    public class Casino : EntityBase
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A plain string, not the Address class, held apart from Town and Postcode.
        /// </summary>
        public string Address { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public string Email { get; set; }
        public string Location { get; set; }
        public string RegionName { get; set; }
        public Position Position { get; set; }
        public MediaLink[] ListImageUrl { get; set; }
    }
}
