/*
 * Carries the selected event to the event detail page as its navigation parameter.
 */
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
    public class WhatsOnEventParameter
    {
        public WhatsOnEventParameter ()
        {
        }

        public Event Event { get; set; }
    }
}
