/*
 * Adapts a Xamarin.Forms navigation page to the app's INavigationPage interface, so services can
 * push pages and show dialogs without depending on Xamarin types. Each member is an explicit
 * interface implementation that forwards straight to the inherited NavigationPage member.
 */
namespace Rank.Gardevex.Application.Core
{
    using System.Threading.Tasks;

    using Rank.Gardevex.Application.Core.Services;

    using Xamarin.Forms;

    /// <summary>
    /// The explicit implementations are reachable only through an INavigationPage reference, so the
    /// class's public surface stays that of NavigationPage.
    /// </summary>
    public class GardevexNavigationPage : NavigationPage, INavigationPage
    {
        public GardevexNavigationPage(Page rootPage)
            : base(rootPage)
        {
        }

        /// <summary>
        /// Uses base.Navigation, the navigation stack of this page, which has rootPage at its
        /// bottom.
        /// </summary>
        INavigation INavigationPage.Navigation
        {
            get
            {
                return base.Navigation;
            }
        }
        Task<string> INavigationPage.DisplayActionSheet(string title, string cancel, string destruction, string[] buttons)
        {
            return base.DisplayActionSheet(title, cancel, destruction, buttons);
        }

        Task INavigationPage.DisplayAlert(string title, string message, string accept)
        {
            return base.DisplayAlert(title, message, accept);
        }

        Task<bool> INavigationPage.DisplayAlert(string title, string message, string accept, string cancel)
        {
            return base.DisplayAlert(title, message, accept, cancel);
        }

        /// <summary>
        /// Returns the page on top of this page's stack, not any modal page shown above it.
        /// </summary>
        Page INavigationPage.CurrentPage
        {
            get
            {
                return base.CurrentPage;
            }
        }


    }
}
