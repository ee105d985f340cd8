/*
 * Builds the social networking page from its navigation parameter and makes the Social control's
 * login command re-run that control's initialization.
 */
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.SocialNetworking
{
    [ViewModelType(typeof(SocialNetworkingViewModel))]
    public partial class SocialNetworkingPage : PageBase
    {
        public SocialNetworkingPage(SocialNetworkingPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
            // Social exists only after InitializeComponent, so the login command must be assigned
            // after this call.
            InitializeComponent();

            // A finished sign-in probes the authentication again, which shows the feed.
            Social.LoginCommand = new CancellableCommand<string>(url => Social.Initialize());
        }
    }
}
