namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder
{
    /// <summary>
    /// Passed when the casino finder opens; the finder takes nothing from it yet.
    /// </summary>
    public class CasinoFinderPageParameter
    {
    }
}
