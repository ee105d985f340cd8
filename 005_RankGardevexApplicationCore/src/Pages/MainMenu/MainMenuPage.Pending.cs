namespace Rank.Gardevex.Application.Core.Pages.MainMenu
{
    /// <summary>
    /// Stands in for MainMenuPage (MainMenuPage.cs), the start page, while the main menu and the
    /// pages it opens are out of the build; delete this file when MainMenuPage.cs comes in.
    /// </summary>
    public class MainMenuPage : PageBase
    {
    }
}
