/*
 * Declares a class with only an empty parameterless constructor and no members.
 */
namespace Rank.Gardevex.Application.Core
{
    public class PromotionWebViewPage
    {
        public PromotionWebViewPage()
        {
            
        }
    }
}
