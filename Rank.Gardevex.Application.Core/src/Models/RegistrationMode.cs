/*
 * Distinguishes registering a new member from registering an existing casino member.
 */
namespace Rank.Gardevex.Application.Core.Models
{
    public enum RegistrationMode
    {
        NewMember,
        CasinoMember
    }
}
