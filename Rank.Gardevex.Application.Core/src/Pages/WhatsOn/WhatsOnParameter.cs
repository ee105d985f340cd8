/*
 * Navigation input for the events screen: the category to load and the casinos keyed by casino
 * number.
 */
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
    public class WhatsOnParameter
    {
        public WhatsOnParameter ()
        {
        }

        public EventCategory EventCategory { get; set; }

        public Dictionary<int, Casino> Casinos { get; set; }
    }
}
