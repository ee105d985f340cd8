/*
 * Message holding a casino id, built on NavigationMessage rather than MessageBase.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class ViewCasinoDetailsMessage : NavigationMessage
    {
        public int CasinoId { get; set; }
    }
}
