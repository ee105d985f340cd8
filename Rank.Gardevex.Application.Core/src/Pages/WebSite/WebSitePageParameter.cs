/*
 * Holds an Html object and an AnalyticsReport name, passed to a website page.
 */
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.WebSite
{
	public class WebSitePageParameter
	{
		public WebSitePageParameter()
		{
		}

		public object Html { get; set; }

		public string AnalyticsReport { get; set; }
	}
}
