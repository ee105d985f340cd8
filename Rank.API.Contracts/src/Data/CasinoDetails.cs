using System;
using System.Collections.Generic;

namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// The details of one casino.
    /// </summary>
    public class CasinoDetails : EntityBase
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string AboutCasino { get; set; }
        public string Address { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Location { get; set; }
        public string RegionName { get; set; }
        public string PanoramaUrl { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public CasinoManager CasinoManager { get; set; }
        public SocialNetworkLinks SocialNetworkLinks { get; set; }
        public BookATableConnectionDetails BookATableConnectionDetails { get; set; }
        public Dictionary<DayOfWeek, OpeningTime> OpeningTimes { get; set; }
        public Dictionary<FacilityTypes, Facility> Facilities { get; set; }
        public Dictionary<GameTypes, Game> Games { get; set; }
    }
}
