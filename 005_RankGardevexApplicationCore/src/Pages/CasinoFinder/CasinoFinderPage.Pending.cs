namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder
{
    /// <summary>
    /// Stands in for CasinoFinderPage and CasinoFinderPageiOS (CasinoFinderPage.cs), which the main
    /// menu's casinos item opens, while the casino finder is out of the build; delete this file
    /// when it comes in.
    /// </summary>
    public class CasinoFinderPage : PageBase
    {
        public CasinoFinderPage(CasinoFinderPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }

    public class CasinoFinderPageiOS : PageBase
    {
        public CasinoFinderPageiOS(CasinoFinderPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
        }
    }
}
