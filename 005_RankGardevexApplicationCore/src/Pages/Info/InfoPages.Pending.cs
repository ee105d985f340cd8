namespace Rank.Gardevex.Application.Core.Pages.Info.Help
{
    /// <summary>
    /// Stand in for the help, play points and about and legal pages, which the main menu opens,
    /// while the info pages are out of the build; delete this file when they come in.
    /// </summary>
    public class HelpPage : PageBase
    {
    }

    public class HelpPageiOS : PageBase
    {
    }
}

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints
{
    public class PlayPointsPage : PageBase
    {
        public PlayPointsPage(PlaypointPageParameters navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }

    public class PlayPointsPageiOS : PageBase
    {
        public PlayPointsPageiOS(PlaypointPageParameters navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}

namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal
{
    public class AboutLegalPage : PageBase
    {
    }

    public class AboutLegalPageiOS : PageBase
    {
    }
}
