/*
 * Holds an analytics report name that can be passed when the web promotion inbox page is opened.
 */
namespace Rank.Gardevex.Application.Core.Pages.WebPromotion
{
    public class WebPromotionInboxPageParameter
    {
        public WebPromotionInboxPageParameter()
        {
            
        }

        public string AnalyticsReport
        {
            get;
            set;
        }
    }
}
