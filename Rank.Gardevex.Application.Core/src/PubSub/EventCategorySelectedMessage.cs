/*
 * Message carrying one EventCategory value from the casino finder model.
 */
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;

namespace Rank.Gardevex.Application.Core.PubSub
{
    public class EventCategorySelectedMessage : MessageBase
    {
        public EventCategory EventCategory { get; set; }
    }
}
