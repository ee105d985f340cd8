/*
 * Message holding a casino number; the property is CasinoNumber, not CasinoId.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class CasinoUnFavouritedMessage : MessageBase
    {
        public int CasinoNumber { get; set; }
    }
}
