/*
 * Defines two casino finder pages with the same shape. One derives from TabbedPageBase and the
 * other from TabbedPageBaseiOS, and both are tagged with CasinoFinderViewModel.
 */
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder
{
    [ViewModelType(typeof (CasinoFinderViewModel))]
    public class CasinoFinderPage : TabbedPageBase
    {
        #region Constructors

        public CasinoFinderPage(CasinoFinderPageParameter navigationParameter)
        {
            // The parameter is stored on the inherited NavigationParameter property; the
            // constructor does nothing else.
            NavigationParameter = navigationParameter;
        }

        #endregion
    }

    [ViewModelType(typeof(CasinoFinderViewModel))]
    public class CasinoFinderPageiOS : TabbedPageBaseiOS
    {
        #region Constructors

        public CasinoFinderPageiOS(CasinoFinderPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }

        #endregion
    }
}
