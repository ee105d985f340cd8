/*
 * Holds the share application names for Facebook and Twitter as string constants.
 */
namespace Rank.Gardevex.Application.Core.Models
{
    public static class ShareApplication
    {
        public const string FacebookApp = "Facebook";

        public const string TwitterApp = "Twitter";
    }
}
