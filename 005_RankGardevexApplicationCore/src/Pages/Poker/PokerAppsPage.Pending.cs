namespace Rank.Gardevex.Application.Core.Pages.Poker
{
    /// <summary>
    /// Stands in for PokerAppsPage, which the main menu's poker schedule opens, while the poker
    /// pages are out of the build; delete this file when they come in.
    /// </summary>
    public class PokerAppsPage : PageBase
    {
    }
}
