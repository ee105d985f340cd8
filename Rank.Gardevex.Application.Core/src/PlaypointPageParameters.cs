/*
 * Empty parameter type with no members, so it carries no data when passed.
 */
namespace Rank.Gardevex.Application.Core
{
    public class PlaypointPageParameters
    {
    }
}
