/*
 * Holds the Event handed to WhatsOnEventPage's constructor, which stores this object as
 * NavigationParameter.
 */
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
	public class WhatsOnEventParameter
	{
		// Constructor
		public WhatsOnEventParameter()
		{
		}

		// The associated Property
		public Event Event
		{
			get;
			set;
		}
	}
}
