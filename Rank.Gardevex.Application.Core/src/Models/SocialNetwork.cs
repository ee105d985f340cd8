/*
 * Lists share targets, Facebook or Twitter, plus a Cancel choice.
 */
namespace Rank.Gardevex.Application.Core.Models
{
    public enum SocialNetwork
    {
        Facebook,
        Twitter,
        Cancel
    }
}
