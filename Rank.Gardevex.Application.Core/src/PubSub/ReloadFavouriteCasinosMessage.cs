/*
 * Message with no payload, so its type alone is the signal.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class ReloadFavouriteCasinosMessage : MessageBase
    {
    }
}
