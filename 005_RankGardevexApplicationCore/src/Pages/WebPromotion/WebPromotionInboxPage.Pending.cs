namespace Rank.Gardevex.Application.Core.Pages.WebPromotion
{
    /// <summary>
    /// Stands in for WebPromotionInboxPage (WebPromotionInboxPage.xaml.cs), which every page header's
    /// promotions icon opens, while the promotion pages are out of the build; delete this file when
    /// they come in.
    /// </summary>
    public class WebPromotionInboxPage : PageBase
    {
    }
}
