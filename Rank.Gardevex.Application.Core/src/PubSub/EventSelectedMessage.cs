/*
 * Message carrying one Event object from the what's-on page model.
 */
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;

namespace Rank.Gardevex.Application.Core.PubSub
{
    public class EventSelectedMessage : MessageBase
    {
        public Event Event {get; set;}
    }
}
