namespace Rank.Gardevex.Application.Core.Pages.WebPromotion
{
    /// <summary>
    /// Stands in for WebPromotionPage (WebPromotionPage.xaml.cs) while the promotion pages are out
    /// of the build; delete this file when they come in.
    /// </summary>
    public class WebPromotionPage : PageBase
    {
        public WebPromotionPage(WebPromotionPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
