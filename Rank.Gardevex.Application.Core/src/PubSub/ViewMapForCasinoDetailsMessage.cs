/*
 * Message holding one casino id; it derives directly from MessageBase.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class ViewMapForCasinoDetailsMessage : MessageBase
    {
        public int CasinoId { get; set; }
    }
}
