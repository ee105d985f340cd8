/*
 * Lists route modes: driving, optionally avoiding highways or tolls, public transport, walking or
 * bike.
 */
namespace Rank.Gardevex.Application.Core.Models
{
    public enum RouteOptions
    {
        Drive,

        DriveAvoidHighWays,

        DriveAvoidTolls,

        PublicTransport,
        
        Walking,
        
        Bike
    }
}
