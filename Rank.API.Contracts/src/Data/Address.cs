namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// A postal address of a person.
    /// </summary>
    public class Address
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
    }
}
