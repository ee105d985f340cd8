namespace Rank.Gardevex.Application.Core.Pages.OtherApps
{
    /// <summary>
    /// The iOS menu's other apps page: nothing more than a page yet.
    /// </summary>
    public class OtherAppsPage : PageBase
    {
    }
}
