namespace Rank.Gardevex.Application.Core.Pages.Login
{
    /// <summary>
    /// Stands in for LoginPage, which the main menu's login button opens, while the login pages
    /// are out of the build; delete this file when they come in.
    /// </summary>
    public class LoginPage : PageBase
    {
    }
}
