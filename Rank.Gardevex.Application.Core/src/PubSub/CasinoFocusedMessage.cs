/*
 * Message type holding one integer casino id and nothing else.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class CasinoFocusedMessage : MessageBase
    {
        public int CasinoId { get; set; }
    }
}
