/*
 * Carries the HTML and title that WebPromotionViewModel shows on the promotion page.
 */
namespace Rank.Gardevex.Application.Core.Pages.WebPromotion
{
	public class WebPromotionPageParameter
	{
		public WebPromotionPageParameter ()
		{
		}

		public object Html { get; set; }

		public string TitleText { get; set; }

		public string AnalyticsReport { get; set; }
	}
}
