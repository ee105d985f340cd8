/*
 * Message with no data, so only its type carries meaning.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class DismissKeyboardMessage : MessageBase
    {
    }
}
