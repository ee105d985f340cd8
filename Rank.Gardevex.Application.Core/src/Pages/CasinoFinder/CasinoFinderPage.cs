/*
 * Declares two casino finder pages that differ only in their base class, one deriving from
 * TabbedPageBase and the other from TabbedPageBaseiOS. Both carry the ViewModelType attribute
 * naming CasinoFinderViewModel, and both keep the CasinoFinderPageParameter they are built with in
 * NavigationParameter.
 */
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms.Maps;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Pages.CasinoGallery;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder
{
    [ViewModelType(typeof(CasinoFinderViewModel))]
    public class CasinoFinderPage : TabbedPageBase
    {
        public CasinoFinderPage(CasinoFinderPageParameter navigationParameter)
        {
            // The parameter is stored as given, so a null argument leaves NavigationParameter
            // null.
            NavigationParameter = navigationParameter;
        }
    }

    [ViewModelType(typeof(CasinoFinderViewModel))]
    public class CasinoFinderPageiOS : TabbedPageBaseiOS
    {
        public CasinoFinderPageiOS(CasinoFinderPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
