/*
 * Geographic coordinates as two plain doubles, with no change notices.
 */
namespace Rank.API.Contracts.Data
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
