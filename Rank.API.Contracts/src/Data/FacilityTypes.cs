/*
 * Types of facility a venue can offer, each with a Description attribute holding its label.
 */
using Rank.API.Contracts.Infrastructure;

namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// Numeric values follow declaration order from 0, so inserting a member shifts every value
    /// after it; names and labels differ in places, e.g. DisabledFacilities carries "Disabled
    /// Access".
    /// </summary>
    public enum FacilityTypes
    {
        [Description("ATMs")]
        Atms,

        [Description("Bars")]
        Bars,

        [Description("Disabled Access")]
        DisabledFacilities,

        [Description("Live Sports")]
        LiveSports,

        [Description("Lounge")]
        Longue,

        [Description("Parking")]
        Parking,

        [Description("Play Points")]
        Playpoints,

        [Description("Restaurants")]
        Restaurants,

        [Description("Smoking Area")]
        SmokingArea,

        [Description("WIFI")]
        Wifi,

        [Description("Conference")]
        Conference,

        [Description("Stage Area")]
        StageArea,

        [Description("Sports Betting")]
        SportsBetting
    }
}
