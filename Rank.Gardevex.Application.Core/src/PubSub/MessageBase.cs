/*
 * Empty abstract base type for messages; it adds no members.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public abstract class MessageBase
    {
    }
}
