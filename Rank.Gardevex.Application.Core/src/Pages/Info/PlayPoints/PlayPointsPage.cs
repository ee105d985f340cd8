/*
 * Two PlayPoints tabbed pages, one built on the shared base and one on the iOS base. Both bind
 * PlayPointsViewModel and keep the PlaypointPageParameters they are built with as
 * NavigationParameter.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints
{
    [ViewModelType(typeof(PlayPointsViewModel))]
    public class PlayPointsPage : TabbedPageBase
    {
        /// <summary>
        /// The parameter is stored after the base constructor has run.
        /// </summary>
        public PlayPointsPage(PlaypointPageParameters navigationParameter) : base()
        {
            NavigationParameter = navigationParameter;
        }
    }

    [ViewModelType(typeof(PlayPointsViewModel))]
    public class PlayPointsPageiOS : TabbedPageBaseiOS
    {
        /// <summary>
        /// Same as the shared page, but built on the iOS tabbed base.
        /// </summary>
        public PlayPointsPageiOS(PlaypointPageParameters navigationParameter)
            : base()
        {
            NavigationParameter = navigationParameter;
        }
    }
}
